/*
 * Runs King.DataBase.Oracle's static helpers against the database named by the oraclestring app
 * setting. Each test builds its own randomly named table through Table, so tests share no rows. It
 * checks the column names, values and DBNull that come back, the row counts of non-queries and the
 * key returned after an insert.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.OracleClient;
using King.DataBase;
using Xunit;

namespace Tests
{
    // King.DataBase.Oracle through Mono's OracleClient and the Oracle client stand-in (stubs/oci),
    // on the SQLite file that the tests' oraclestring names.
    public class OracleTests
    {
        static string Table()
        {
            // o followed by the first 8 hex digits of a new GUID, such as o3f2a9c1b, gives a fresh
            // table name per call.
            string name = "o" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Oracle.GetNonQueryEffectedRow("create table " + name + " (TableKey integer primary key, name varchar(20), price number(8,2))");
            Oracle.GetNonQueryEffectedRow("insert into " + name + " values (1, '甲', 1.5)");
            // The second row has a null price so the DBNull result can be checked.
            Oracle.GetNonQueryEffectedRow("insert into " + name + " values (2, 'b', null)");
            return name;
        }

        [Fact]
        public void GetDataSetReadsRowsWithTheConfiguredOrAnOpenConnection()
        {
            string t = Table();
            DataTable rows = Oracle.GetDataSet("select TableKey, name, price from " + t + " order by TableKey").Tables[0];
            Assert.Equal(new[] { "TableKey", "name", "price" }, new[] { rows.Columns[0].ColumnName, rows.Columns[1].ColumnName, rows.Columns[2].ColumnName });
            Assert.Equal(2, rows.Rows.Count);
            // Numeric columns come back as decimal, so the key 1 and price 1.5 are compared as 1m
            // and 1.5m.
            Assert.Equal(new object[] { 1m, "甲", 1.5m }, rows.Rows[0].ItemArray);
            Assert.Equal(DBNull.Value, rows.Rows[1]["price"]);
            // The overload taking a connection is given one the caller has already opened.
            using (OracleConnection conn = new OracleConnection(ConfigurationManager.AppSettings["oraclestring"]))
            {
                conn.Open();
                Assert.Equal("b", Oracle.GetDataSet("select name from " + t + " where TableKey = 2", conn).Tables[0].Rows[0][0]);
            }
        }

        [Fact]
        public void NonQueriesCountChangedRowsAndInsertsReturnTheLatestKey()
        {
            string t = Table();
            // Both rows match TableKey > 0, so 2 rows change; the repeated delete below finds
            // nothing and gives 0.
            Assert.Equal(2, Oracle.GetNonQueryEffectedRow("update " + t + " set price = 3 where TableKey > 0"));
            Assert.Equal(1, Oracle.GetNonQueryEffectedRow("delete from " + t + " where TableKey = 1"));
            Assert.Equal(0, Oracle.GetNonQueryEffectedRow("delete from " + t + " where TableKey = 1"));
            // The key comes back as a string, here the 7 given in the insert.
            Assert.Equal("7", Oracle.InsertAndGetLatestId("insert into " + t + " values (7, 'c', 2)", t));
        }
    }
}
