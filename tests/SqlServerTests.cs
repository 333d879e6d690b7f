/*
 * Tests King.DataBase.SqlServer's static helpers against the server process that SqlStandIn starts
 * on a SQLite database file. The class fixture ConfiguredSqlStandIn starts one server on the port
 * taken from the sqlconnstring app setting, and all tests in SqlServerTests share it. Each test
 * makes its own uniquely named table. Each helper is called through its overloads: the configured
 * connection, an explicit connection string, a SqlConnection or a SqlCommand. Results are checked
 * as rows, counts, keys, JSON and HTML, and the last test stops the server to check the connection
 * error, restarting it in finally.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using King.DataBase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SQL Server stand-in (stubs/SqlServerStandIn) with a new SQLite database, on the given
    /// port (ConfiguredSqlStandIn: on the port of the tests' sqlconnstring).
    /// </summary>
    public class SqlStandIn : IDisposable
    {
        /// <summary>
        /// Read once when the type is initialised; every overload given an explicit connection
        /// string gets this value.
        /// </summary>
        public static readonly string ConnectionString = ConfigurationManager.AppSettings["sqlconnstring"];
        /// <summary>
        /// The database path is passed to the server on each Start, so after Stop and Start the
        /// same file and its tables are used again.
        /// </summary>
        public readonly string Database = Path.Combine(TestSupport.TempDir(), "king.db");
        public readonly int Port;
        Process server;

        public SqlStandIn(int port)
        {
            Port = port;
            Start();
        }

        public void Start()
        {
            // The build configuration is the name of the output folder's parent: a base directory
            // of bin/Debug/net48/ gives Debug, and the server build is looked up under the same
            // configuration.
            string config = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            string exe = Path.Combine(TestSupport.RepoRoot, "stubs", "SqlServerStandIn", "bin", config, "net48", "SqlServerStandIn.exe");
            // Run under mono with the port and the quoted database path as arguments.
            server = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + Port + " \"" + Database + "\"") { UseShellExecute = false });
            // Polls with a TCP connect every 100 ms until the server accepts; at i = 100, the
            // 101st failed attempt after about ten seconds, the SocketException propagates.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("127.0.0.1", Port).Close(); return; }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
            }
        }

        public void Stop()
        {
            // Kill ends the process at once; WaitForExit blocks until it has exited, so Start can
            // follow directly.
            server.Kill();
            server.WaitForExit();
        }

        /// <summary>
        /// xUnit disposes the class fixture after the class's tests have run, which stops the
        /// server.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }
    }

    public sealed class ConfiguredSqlStandIn : SqlStandIn
    {
        /// <summary>
        /// The port is the digits between a comma and a semicolon in the connection string, so
        /// Server=host,14330; gives 14330; with no match the group is empty and int.Parse throws.
        /// </summary>
        public ConfiguredSqlStandIn() : base(int.Parse(Regex.Match(ConnectionString, @",(\d+);").Groups[1].Value))
        {
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit create one ConfiguredSqlStandIn for all tests in this class and
    /// pass it to the constructor.
    /// </summary>
    public class SqlServerTests : IClassFixture<ConfiguredSqlStandIn>
    {
        readonly SqlStandIn standIn;

        public SqlServerTests(ConfiguredSqlStandIn standIn)
        {
            this.standIn = standIn;
        }

        static string Table(string prefix)
        {
            // The prefix plus 8 hex digits of a new GUID gives a fresh table per call, so tests
            // never see each other's rows.
            string name = prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
            // autoincrement is SQLite syntax, accepted because the server runs on SQLite; keys in
            // a new table start at 1 and are not reused.
            SqlServer.GetNonQueryEffectedRow("create table " + name + " (tablekey integer primary key autoincrement, name nvarchar(50), n int)");
            return name;
        }

        static string[] Names(DataTable t, string column)
        {
            string[] list = new string[t.Rows.Count];
            // ToString turns every cell, numbers and DBNull included, into text, with DBNull
            // becoming an empty string.
            for (int i = 0; i < list.Length; i++)
                list[i] = t.Rows[i][column].ToString();
            return list;
        }

        [Fact]
        public void GetDataSetReadsRowsInEachOverload()
        {
            string t = Table("q");
            // Two statements in one command string run as a batch.
            SqlServer.GetNonQueryEffectedRow("insert into " + t + "(name, n) values ('甲', 1); insert into " + t + "(name, n) values ('乙', 2)");
            Assert.Equal(new[] { "甲", "乙" }, Names(SqlServer.GetDataSet("select name from " + t + " order by n").Tables[0], "name"));
            Assert.Equal(new[] { "乙" }, Names(SqlServer.GetDataSet("select name from " + t + " where n = 2", SqlStandIn.ConnectionString).Tables[0], "name"));
            SqlCommand cmd = new SqlCommand("select name, n from " + t + " where name = @name");
            cmd.Parameters.AddWithValue("@name", "甲");
            DataTable one = SqlServer.GetDataSet(cmd).Tables[0];
            Assert.Equal(1, one.Rows.Count);
            // Convert.ToInt32 accepts whichever integer type the server returns for n.
            Assert.Equal(1, Convert.ToInt32(one.Rows[0]["n"]));
            cmd = new SqlCommand("select name from " + t + " where n > @n");
            cmd.Parameters.AddWithValue("@n", 0);
            Assert.Equal(2, SqlServer.GetDataSet(cmd, SqlStandIn.ConnectionString).Tables[0].Rows.Count);
        }

        [Fact]
        public void NonQueriesReturnTheRowsChangedAndInsertsTheirNewId()
        {
            string t = Table("w");
            // The rows changed by both statements of the batch are summed: 1 + 1 = 2.
            Assert.Equal(2, SqlServer.GetNonQueryEffectedRow("insert into " + t + "(name, n) values ('a', 1); insert into " + t + "(name, n) values ('b', 2)"));
            Assert.Equal(2, SqlServer.GetNonQueryEffectedRow("update " + t + " set n = n + 10", SqlStandIn.ConnectionString));
            // The SqlConnection passed here has not been opened by the test.
            Assert.Equal(1, SqlServer.GetNonQueryEffectedRow("delete from " + t + " where name = 'a'", new SqlConnection(SqlStandIn.ConnectionString)));
            SqlCommand cmd = new SqlCommand("update " + t + " set name = @name where n = @n");
            cmd.Parameters.AddWithValue("@name", "c");
            cmd.Parameters.AddWithValue("@n", 12);
            Assert.Equal(1, SqlServer.GetNonQueryEffectedRow(cmd, new SqlConnection(SqlStandIn.ConnectionString)));
            cmd = new SqlCommand("delete from " + t + " where n = @n");
            cmd.Parameters.AddWithValue("@n", 99);
            Assert.Equal(0, SqlServer.GetNonQueryEffectedRow(cmd));

            // Keys continue from the two rows inserted above: a and b took 1 and 2, deleting a
            // does not free its key, so d gets 3, e 4, f 5 and g 6.
            Assert.Equal("3", SqlServer.InsertAndGetLatestId("insert into " + t + "(name, n) values ('d', 4)"));
            Assert.Equal("4", SqlServer.InsertAndGetLatestId("insert into " + t + "(name, n) values ('e', 5)", SqlStandIn.ConnectionString));
            cmd = new SqlCommand("insert into " + t + "(name, n) values (@name, 6)");
            cmd.Parameters.AddWithValue("@name", "f");
            Assert.Equal("5", SqlServer.InsertAndGetLatestId(cmd));
            cmd = new SqlCommand("insert into " + t + "(name, n) values (@name, 7)");
            cmd.Parameters.AddWithValue("@name", "g");
            SqlConnection own = new SqlConnection(SqlStandIn.ConnectionString);
            Assert.Equal("6", SqlServer.InsertAndGetLatestId(cmd, own));
            // The caller's connection stays usable.
            Assert.Equal(1, SqlServer.GetNonQueryEffectedRow(new SqlCommand("delete from " + t + " where n = 7"), own));
        }

        [Fact]
        public void TransactionsCommitAllOrNoneAndLogTheFailure()
        {
            string t = Table("x");
            // Each overload takes a list of statements or commands and runs them in one
            // transaction.
            SqlServer.ExecuteWithTransaction(new ArrayList { "insert into " + t + "(name, n) values ('a', 1)", "insert into " + t + "(name, n) values ('b', 2)" });
            SqlServer.ExecuteWithTransaction(new ArrayList { "update " + t + " set n = 3 where name = 'a'" }, SqlStandIn.ConnectionString);
            SqlCommand c1 = new SqlCommand("insert into " + t + "(name, n) values (@name, 4)");
            c1.Parameters.AddWithValue("@name", "c");
            SqlServer.ExecuteWithTransaction(new[] { c1 });
            SqlCommand c2 = new SqlCommand("insert into " + t + "(name, n) values ('d', 5)");
            SqlServer.ExecuteWithTransactionCmd(new ArrayList { c2 });
            // a (now n = 3), b, c and d all have n of at least 2, so the count is 4.
            Assert.Equal("4", SqlServer.GetDataSet("select count(*) as c from " + t + " where n >= 2").Tables[0].Rows[0][0].ToString());

            // Failures are logged to a text file in the error folder under the base directory,
            // named with today's date as yyyy-MM-dd.
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error", DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            string failing = "insert into no_such_table values (1)";
            // The first insert succeeds inside the transaction but the second statement fails, so
            // the insert must be rolled back and the exception must reach the caller.
            Exception e = Assert.ThrowsAny<Exception>(() => SqlServer.ExecuteWithTransaction(new ArrayList { "insert into " + t + "(name, n) values ('e', 6)", failing }));
            Assert.Contains("no such table", e.Message);
            // The log entry holds the failing statement after a fixed prefix.
            Assert.Contains("sql语句为：" + failing, File.ReadAllText(log));
            Assert.ThrowsAny<Exception>(() => SqlServer.ExecuteWithTransaction(new ArrayList { "delete from " + t, failing }, SqlStandIn.ConnectionString));
            Assert.ThrowsAny<Exception>(() => SqlServer.ExecuteWithTransaction(new[] { new SqlCommand("delete from " + t), new SqlCommand(failing) }));
            Assert.ThrowsAny<Exception>(() => SqlServer.ExecuteWithTransactionCmd(new ArrayList { new SqlCommand("delete from " + t), new SqlCommand(failing) }));
            // After four failed transactions, each opening with an insert or a delete of every
            // row, the table still holds exactly the four committed rows.
            Assert.Equal(new[] { "a", "b", "c", "d" }, Names(SqlServer.GetDataSet("select name from " + t + " order by name").Tables[0], "name"));
        }

        [Fact]
        public void PagingProceduresReturnTheAskedPage()
        {
            string t = Table("p");
            for (int i = 1; i <= 7; i++)
                SqlServer.GetNonQueryEffectedRow("insert into " + t + "(name, n) values ('r" + i + "', " + i + ")");
            // The result r4, r5, r6 is the second page of three rows ordered by name, and tablekey
            // comes back as the string 4.
            DataTable page = SqlServer.getPagedDataSet("select tablekey, name from " + t, 3, 2, "", "name").Tables[0];
            Assert.Equal(new[] { "r4", "r5", "r6" }, Names(page, "name"));
            Assert.Equal("4", page.Rows[0]["tablekey"]);
            // With only the query given, the result is the single row r1.
            Assert.Equal(new[] { "r1" }, Names(SqlServer.getPagedDataSet("select tablekey, name from " + t + " where n > 0").Tables[0], "name"));
            // Only the selected key is converted where the query names it again.
            Assert.Equal("2", SqlServer.getPagedDataSet("select tablekey, name from " + t + " where tablekey > 1", 3, 1, "", "name").Tables[0].Rows[0]["tablekey"]);
            // n < 7 leaves keys 1 to 6, which in descending order form pages of two as 6,5 then
            // 4,3 then 2,1, so the third page is r2, r1.
            page = SqlServer.getPagedDataSetUpdate(t, 2, 3, "tablekey, name", "tablekey desc", "n < 7", "tablekey").Tables[0];
            Assert.Equal(new[] { "r2", "r1" }, Names(page, "name"));

            // p_show is run as a stored procedure with two output parameters, and getPagedDataJson
            // puts their values and the page's rows into one JSON object.
            SqlCommand cmd = new SqlCommand("p_show");
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@QueryStr", "select name, n from " + t);
            cmd.Parameters.AddWithValue("@PageSize", 3);
            cmd.Parameters.AddWithValue("@PageCurrent", 3);
            cmd.Parameters.AddWithValue("@FdShow", "name");
            cmd.Parameters.AddWithValue("@FdOrder", "n");
            cmd.Parameters.Add("@pageCount", SqlDbType.Int).Direction = ParameterDirection.Output;
            cmd.Parameters.Add("@counts", SqlDbType.Int).Direction = ParameterDirection.Output;
            // 7 rows in pages of 3 make 3 pages, and the third holds only r7; the page rows are
            // embedded as an escaped JSON string.
            Assert.Equal("{\"pageCount\":\"3\",\"counts\":\"7\",\"CurrentPageJson\":\"[{\\\"name\\\":\\\"r7\\\"}]\"}", SqlServer.getPagedDataJson(cmd));
        }

        [Fact]
        public void CatalogListsTheTablesAndTheirColumns()
        {
            string t = Table("c");
            // getAllTableName lists the table names in a column called name.
            Assert.Contains(t, Names(SqlServer.getAllTableName(), "name"));
            DataTable s = SqlServer.getTableStructure(t);
            Assert.Equal(new[] { "tablekey", "name", "n" }, Names(s, "字段名"));
            // The integer column reports as int with length 4, and nvarchar(50) reports length
            // 100, two bytes per character.
            Assert.Equal(new[] { "int", "nvarchar", "int" }, Names(s, "类型"));
            Assert.Equal(new[] { "4", "100", "4" }, Names(s, "长度"));
            // getDbTablesStructure returns HTML with each table name followed by a br tag, then
            // one table row per column.
            string html = SqlServer.getDbTablesStructure();
            Assert.Contains(t + "<br>", html);
            Assert.Contains("<td width='100' align='center'>nvarchar</td>    <td width='100' align='center'>100</td>", html);
        }

        [Fact]
        public void TablesComeBackAsJson()
        {
            string t = Table("j");
            SqlServer.GetNonQueryEffectedRow("insert into " + t + "(name, n) values ('x\"y', 1)");
            // A double quote inside a value must come out escaped, and the int n is written as a
            // quoted string.
            string json = "[{\"name\":\"x\\\"y\",\"n\":\"1\"}]";
            Assert.Equal(json, SqlServer.getJsonOfDataTable(SqlServer.GetDataSet("select name, n from " + t).Tables[0]));
            Assert.Equal(json, SqlServer.getDataTableJson("select name, n from " + t));
            Assert.Equal(json, SqlServer.getDataTableJson("select name, n from " + t, SqlStandIn.ConnectionString));
            SqlCommand cmd = new SqlCommand("select name, n from " + t + " where n = @n");
            cmd.Parameters.AddWithValue("@n", 1);
            Assert.Equal(json, SqlServer.getDataTableJson(cmd));
        }

        [Fact]
        public void ConnectionFailsWhenNothingListensAndShrinkRuns()
        {
            // shrinkDbLog must run against this server without throwing.
            SqlServer.shrinkDbLog("King");
            // Tests in one xUnit class run one at a time, so stopping the shared server affects
            // only this test, and finally restarts it.
            standIn.Stop();
            try
            {
                Exception e = Assert.ThrowsAny<Exception>(() => SqlServer.getSqlConnection());
                // Both the configured connection and an explicit unopened one must fail with the
                // same fixed message.
                Assert.Equal("无法连接数据库服务器。", e.Message);
                e = Assert.ThrowsAny<Exception>(() => SqlServer.GetNonQueryEffectedRow(new SqlCommand("select 1"), new SqlConnection(SqlStandIn.ConnectionString)));
                Assert.Equal("无法连接数据库服务器。", e.Message);
            }
            finally
            {
                // Start reuses the same database file, so the tables made by other tests are still
                // there.
                standIn.Start();
            }
        }
    }
}
