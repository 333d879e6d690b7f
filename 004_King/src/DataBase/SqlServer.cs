/*
 * Static ADO.NET helpers that run SQL Server queries, non-queries, identity-returning inserts,
 * transactional batches and paged stored-procedure calls, and that also dump the schema as HTML
 * and convert DataTables to JSON. Most methods get a fresh connection from getSqlConnection, which
 * reads the connection string named by FirstSqlConn, or build one from a connection string passed
 * in, and then close and dispose it in finally. Overloads that take a caller's SqlConnection only
 * close it. Query failures go to a daily file through writeExceptionInfo under a shared lock and
 * are rethrown as a plain Exception whose message is the original exception's full text.
 * SqlCommand arguments are changed in place: their Connection and CommandTimeout, and sometimes
 * their CommandText or Transaction, are overwritten and keep those values after the call.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Collections;
using King;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.IO;

namespace King.DataBase
{
    /// <summary>
    /// All members are static; the only shared state is the two configuration-key fields and the
    /// log lock.
    /// </summary>
    public class SqlServer
    {

        /// <summary>
        /// getSqlConnection reads this on every call, so reassigning it sends every later call that
        /// has no explicit connection string to a different configured connection.
        /// </summary>
        public static string FirstSqlConn = "sqlconnstring"; //web.config中配置的连接字符串名
        public static string SecondSqlConn = "sqlconnstring";//web.config中配置的连接字符串名，下面备用

        /// <summary>
        /// Serializes writers only within this process, so concurrent failing requests append whole
        /// entries one after another instead of interleaving lines.
        /// </summary>
        static readonly object logLock = new object();//同时写日志的请求依次写入
        #region 异常信息记录
        /// <summary>
        /// 异常信息记录
        /// </summary>
        /// <param name="msg">异常信息</param>
        /// <param name="sql">SQL语句</param>
        static void writeExceptionInfo(string msg,string sql)
        {
            // Logs go to an error folder under the application base directory, which is created on
            // first use.
            string filesPath = AppDomain.CurrentDomain.BaseDirectory + "\\error";//获取文件目录

            if (!Directory.Exists(filesPath))
            {
                Directory.CreateDirectory(filesPath);//指定目录不存在则创建
            }
            // One file per calendar day, named from the local clock as yyyy-MM-dd.txt, so every
            // failure on the same day is appended to the same file.
            string FileName = filesPath + "\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            // The existence check, the creation and the append all run under the lock, so two
            // writers cannot both create the file or mix their lines.
            lock (logLock)
            {
                if (!File.Exists(FileName))
                {
                    FileStream F = File.Create(FileName);
                    F.Close();//不存在则创建文件
                }
                // Each entry is the local timestamp, the SQL text (blank when the caller passes
                // none), the full exception text and a separator line.
                StreamWriter SW = File.AppendText(FileName);
                SW.WriteLine("错误发生于：" + DateTime.Now.ToString());
                SW.WriteLine("sql语句为：" + sql );
                SW.WriteLine("错误明细为：");
                SW.WriteLine(msg);
                SW.WriteLine("————————————————————————————————————");
                SW.Close();
            }
        }
        #endregion

        #region 获得数据集　GetDataSet
        /// <summary>
        /// 获得数据集　GetDataSet
        /// </summary>
        /// <param name="sqlstr">sql语句</param>
        /// <returns>数据集</returns>
        public static DataSet GetDataSet(string sqlstr)
        {
            // getSqlConnection returns a closed connection that has already passed a test open, so
            // it is opened again here.
            SqlConnection conn = getSqlConnection();
            try
            {
                conn.Open();
                SqlDataAdapter sda = new SqlDataAdapter(sqlstr, conn);
                // The adapter's own select command is replaced by a command with the same text so
                // that CommandTimeout can be set to 0, which in ADO.NET means waiting with no time
                // limit.
                SqlCommand sqlComm = new SqlCommand(sqlstr, conn);
                sqlComm.CommandTimeout = 0;
                sda.SelectCommand = sqlComm;
                DataSet ds = new DataSet();
                sda.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                // Logs first, then rethrows as a plain Exception whose Message is the whole
                // original text, stack included, so callers lose the original type (such as
                // SqlException) but can still read the details.
                writeExceptionInfo(e.ToString(),sqlstr);
                throw new Exception(e.ToString());
            }
            finally
            {
                // Runs on success and on failure; the returned DataSet is disconnected, so closing
                // here does not affect it.
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// Same steps as the single-argument version, but the connection string value is supplied
        /// directly and skips the test open that getSqlConnection performs.
        /// </summary>
        public static DataSet GetDataSet(string sqlstr, string configurationStr)
        {
            SqlConnection conn = new SqlConnection(configurationStr);
            try
            {
                conn.Open();
                SqlDataAdapter sda = new SqlDataAdapter(sqlstr, conn);
                SqlCommand sqlComm = new SqlCommand(sqlstr, conn);
                DataSet ds = new DataSet();
                sqlComm.CommandTimeout = 0;
                sda.SelectCommand = sqlComm;
                sda.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),sqlstr);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// Binds the caller's command to a new connection and sets its timeout; the command keeps
        /// those values, so after the call its parameters, including output ones, can be read.
        /// </summary>
        public static DataSet GetDataSet(SqlCommand cmd)
        {
            SqlConnection conn = getSqlConnection();
            try
            {
                conn.Open();
                cmd.Connection = conn;
                cmd.CommandTimeout = 0;
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(), cmd.CommandText);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// Command variant for an explicit connection string; on return the caller's command still
        /// refers to the connection that has been disposed here.
        /// </summary>
        public static DataSet GetDataSet(SqlCommand cmd, string configurationStr)
        {
            SqlConnection conn = new SqlConnection(configurationStr);
            try
            {
                conn.Open();
                cmd.Connection = conn;
                cmd.CommandTimeout = 0;
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),cmd.CommandText);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        #endregion

        #region 获取分页数据（利用sp_executesql）　getPagedDataSet
        /// <summary>
        /// 获取分页数据（利用sp_executesql）
        /// </summary>
        /// <param name="QueryString">查询SQL</param>
        /// <param name="PageSize">分页大小</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="FetchColumns">显示列</param>
        /// <param name="OrderColumns">排序列</param>
        /// <returns>数据集</returns>
        public static DataSet getPagedDataSet(String QueryString, int PageSize, int CurrentPage,string FetchColumns,string OrderColumns)
        {
            // Only the lowercased copy is searched, and both branches below produce a lowercased
            // query, so string literals inside the query lose their case too.
            string QueryStr = QueryString.ToLower();

 
            // IndexOf equals LastIndexOf when tablekey occurs once or not at all (both -1), so
            // Replace changes at most one spot. With several occurrences the Regex with count 1
            // wraps only the first: select tablekey, name from t where tablekey > 5 becomes select
            // Convert(nvarchar(20),tablekey) as tablekey, name from t where tablekey > 5, and the
            // filter column is left untouched.
            if (QueryStr.IndexOf("tablekey") == QueryStr.LastIndexOf("tablekey"))
                QueryString = QueryString.ToLower().Replace("tablekey", "Convert(nvarchar(20),tablekey) as tablekey");
            else
            {
                Regex r = new Regex("tablekey");
                QueryString = r.Replace(QueryStr, "Convert(nvarchar(20),tablekey) as tablekey", 1);
            }
            // No explicit Open follows, because SqlDataAdapter.Fill opens a closed connection
            // itself and closes it again when it finishes.
            SqlConnection conn = getSqlConnection();
            try
            {
                // p_show is a server-side stored procedure; the parameter names, types and sizes
                // declared below must match its signature.
                string sql = "p_show";

                SqlCommand theCmd = new SqlCommand();
                theCmd.CommandText = sql;
                theCmd.Connection = conn;
                theCmd.CommandType = CommandType.StoredProcedure;

                SqlParameter param0 = new SqlParameter("@QueryStr", SqlDbType.NVarChar, 4000);
                param0.Direction = ParameterDirection.Input;
                param0.Value = QueryString;

                SqlParameter param1 = new SqlParameter("@PageSize", SqlDbType.Int);
                param1.Direction = ParameterDirection.Input;
                param1.Value = PageSize;

                SqlParameter param2 = new SqlParameter("@PageCurrent", SqlDbType.Int);
                param2.Direction = ParameterDirection.Input;
                param2.Value = CurrentPage;

                SqlParameter param3 = new SqlParameter("@FdShow", SqlDbType.NVarChar, 4000);
                param3.Direction = ParameterDirection.Input;
                param3.Value = FetchColumns;

                SqlParameter param4 = new SqlParameter("@FdOrder", SqlDbType.NVarChar, 1000);
                param4.Direction = ParameterDirection.Input;
                param4.Value = OrderColumns;
                theCmd.Parameters.Add(param0);
                theCmd.Parameters.Add(param1);
                theCmd.Parameters.Add(param2);
                theCmd.Parameters.Add(param3);
                theCmd.Parameters.Add(param4);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = theCmd;
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                // The text logged is the rewritten, lowercased query, not the caller's original
                // text.
                writeExceptionInfo(e.ToString(),QueryString);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        #endregion

        #region 获取分页数据（双顶）　getPagedDataSetUpdate
        /// <summary>
        /// 获取分页数据（双顶）
        /// </summary>
        /// <param name="tblName">表名</param>
        /// <param name="PageSize">分页大小</param>
        /// <param name="page">当前页</param>
        /// <param name="fldName">显示列</param>
        /// <param name="fldSort">排序列</param>
        /// <param name="strCondition">查询条件</param>
        /// <param name="Id">要查询的特定记录ID</param>
        /// <returns>数据集</returns>
        public static DataSet getPagedDataSetUpdate(String tblName, int PageSize, int page, string fldName, string fldSort, string strCondition, string Id)
        {
            /*参数说明
                 * @tblName 表名
                 * @PageSize　分页大小
                 * @page　当前页码
                 * @fldName 字段名
                 * @fldSort　排序列，由于用top，所以要加排序，若没有唯一数据列，无法得到准确的记录集，否则，只能是top1对顶一页
                 * @strCondition　查询条件
                 * @ID　主键
                */
            SqlConnection conn = getSqlConnection();
            try
            {
                // The arguments go to proc_paged_dichotomy unchanged: unlike the p_show pagers
                // there is no tablekey rewriting, and a failure is logged with blank SQL text.
                string sql = "proc_paged_dichotomy";

                SqlCommand theCmd = new SqlCommand();
                theCmd.CommandText = sql;
                theCmd.Connection = conn;
                theCmd.CommandType = CommandType.StoredProcedure;

                SqlParameter param0 = new SqlParameter("@tblName", SqlDbType.NVarChar, 4000);
                param0.Direction = ParameterDirection.Input;
                param0.Value = tblName;

                SqlParameter param1 = new SqlParameter("@PageSize", SqlDbType.Int);
                param1.Direction = ParameterDirection.Input;
                param1.Value = PageSize;

                SqlParameter param2 = new SqlParameter("@page", SqlDbType.Int);
                param2.Direction = ParameterDirection.Input;
                param2.Value = page;

                SqlParameter param3 = new SqlParameter("@fldName", SqlDbType.NVarChar, 4000);
                param3.Direction = ParameterDirection.Input;
                param3.Value = fldName;

                SqlParameter param4 = new SqlParameter("@fldSort", SqlDbType.NVarChar, 1000);
                param4.Direction = ParameterDirection.Input;
                param4.Value = fldSort;

                SqlParameter param5 = new SqlParameter("@strCondition", SqlDbType.NVarChar, 1000);
                param5.Direction = ParameterDirection.Input;
                param5.Value = strCondition;

                SqlParameter param6 = new SqlParameter("@ID", SqlDbType.NVarChar, 1000);
                param6.Direction = ParameterDirection.Input;
                param6.Value = Id;
                theCmd.Parameters.Add(param0);
                theCmd.Parameters.Add(param1);
                theCmd.Parameters.Add(param2);
                theCmd.Parameters.Add(param3);
                theCmd.Parameters.Add(param4);
                theCmd.Parameters.Add(param5);
                theCmd.Parameters.Add(param6);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = theCmd;
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),"");
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        #endregion

        #region 获取分页数据（利用sp_executesql）　getPagedDataSet
        /// <summary>
        /// 获取分页数据（利用sp_executesql）
        /// </summary>
        /// <param name="QueryString">查询SQL语句</param>
        /// <returns>数据集</returns>
        public static DataSet getPagedDataSet(String QueryString)
        {
            // Fixed request: page 1 with a page size of 1, and empty display-column and order
            // lists.
            int PageSize = 1;
            int CurrentPage = 1;
            string FetchColumns = "";
            string OrderColumns = "";
            // getQueryString rewrites tablekey only in the part before where, whereas the
            // five-argument overload rewrites only the first occurrence.
            QueryString = getQueryString(QueryString);
            SqlConnection conn = getSqlConnection();
            try
            {
                string sql = "p_show";

                SqlCommand theCmd = new SqlCommand();
                theCmd.CommandText = sql;
                theCmd.Connection = conn;
                theCmd.CommandType = CommandType.StoredProcedure;

                SqlParameter param0 = new SqlParameter("@QueryStr", SqlDbType.NVarChar, 4000);
                param0.Direction = ParameterDirection.Input;
                param0.Value = QueryString;

                SqlParameter param1 = new SqlParameter("@PageSize", SqlDbType.Int);
                param1.Direction = ParameterDirection.Input;
                param1.Value = PageSize;

                SqlParameter param2 = new SqlParameter("@PageCurrent", SqlDbType.Int);
                param2.Direction = ParameterDirection.Input;
                param2.Value = CurrentPage;

                SqlParameter param3 = new SqlParameter("@FdShow", SqlDbType.NVarChar, 4000);
                param3.Direction = ParameterDirection.Input;
                param3.Value = FetchColumns;

                SqlParameter param4 = new SqlParameter("@FdOrder", SqlDbType.NVarChar, 1000);
                param4.Direction = ParameterDirection.Input;
                param4.Value = OrderColumns;
                theCmd.Parameters.Add(param0);
                theCmd.Parameters.Add(param1);
                theCmd.Parameters.Add(param2);
                theCmd.Parameters.Add(param3);
                theCmd.Parameters.Add(param4);

                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = theCmd;
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),QueryString);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// Lowercases the query and splits it at the first occurrence of the text where anywhere in
        /// it; every tablekey before that point is wrapped and the rest is kept as is. For example,
        /// select tablekey from t where tablekey=1 becomes select Convert(nvarchar(20),tablekey) as
        /// tablekey from t where tablekey=1. With no where, every occurrence is wrapped.
        /// </summary>
        private static string getQueryString(string QueryString)
        {
            QueryString = QueryString.ToLower();
            if (QueryString.IndexOf("where") == -1)
            {
                QueryString = QueryString.Replace("tablekey", "Convert(nvarchar(20),tablekey) as tablekey");
                return QueryString;
            }
            else
            {
                string QS = QueryString.Substring(0, QueryString.IndexOf("where"));
                QS = QS.Replace("tablekey", "Convert(nvarchar(20),tablekey) as tablekey");
                QS += QueryString.Substring(QueryString.IndexOf("where"));
                return QS;
            }
        }
        #endregion

        #region 执行并返回受影响的行数　GetNonQueryEffectedRow
        /// <summary>
        /// 执行并返回受影响的行数
        /// </summary>
        /// <param name="sqlstr">sql语句</param>
        /// <returns>受影响的行数</returns>
        public static int GetNonQueryEffectedRow(string sqlstr)
        {
            // ExecuteNonQuery returns the rows affected by INSERT, UPDATE and DELETE statements,
            // and -1 for other statements.
            SqlConnection conn = getSqlConnection();
            try
            {
                conn.Open();
                SqlCommand sqlCom = new SqlCommand(sqlstr, conn);
                sqlCom.CommandTimeout = 0;
                return sqlCom.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),sqlstr);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// Explicit connection-string variant; there is no test open, so a bad string fails at Open
        /// inside try and is logged with the SQL.
        /// </summary>
        public static int GetNonQueryEffectedRow(string sqlstr,string connStr)
        {
            SqlConnection conn = new SqlConnection(connStr);
            try
            {
                conn.Open();
                SqlCommand sqlCom = new SqlCommand(sqlstr, conn);
                sqlCom.CommandTimeout = 0;
                return sqlCom.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),sqlstr);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// The caller owns conn. It must be closed on entry, because Open on an already open
        /// connection throws. On exit it is closed but not disposed, so the caller can reuse it.
        /// </summary>
        public static int GetNonQueryEffectedRow(string sqlstr,SqlConnection conn)
        {
            try
            {
                conn.Open();
                SqlCommand sqlCom = new SqlCommand(sqlstr, conn);
                sqlCom.CommandTimeout = 0;
                return sqlCom.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),sqlstr);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
            }
        }
        public static int GetNonQueryEffectedRow(SqlCommand cmd,SqlConnection conn)
        {
            // Opens conn only when it is not already open. Connection failures are wrapped with
            // the inner exception kept and are not logged. The finally block closes conn even if
            // the caller passed it in open, so the caller's connection ends up closed.
            if (conn.State != ConnectionState.Open)
            {
                try
                {
                    conn.Open();
                }
                catch (Exception e)
                {
                    throw new Exception("无法连接数据库服务器。", e);
                }
            }
            try
            {
                cmd.Connection = conn;
                cmd.CommandTimeout = 0;
                return cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),cmd.CommandText);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                
            }
        }
        /// <summary>
        /// Configured-connection variant of the command overload; the caller's command keeps the
        /// disposed connection and the zero timeout.
        /// </summary>
        public static int GetNonQueryEffectedRow(SqlCommand cmd)
        {
            SqlConnection conn = getSqlConnection();
            try
            {
                conn.Open();
                cmd.Connection = conn;
                cmd.CommandTimeout = 0;
                return cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),cmd.CommandText);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        #endregion

        #region 批量执行并返回最后一个标识　InsertAndGetLatestId
        /// <summary>
        /// 批量执行并返回最后一个标识
        /// </summary>
        /// <param name="sqlstr">sql语句批量执行</param>
        /// <returns>返回插入的标识</returns>
        public static string InsertAndGetLatestId(string sqlstr)
        {
            SqlConnection conn = getSqlConnection();
            // Open is outside try, so a failure to open is neither logged nor wrapped here.
            conn.Open();
            try
            {
                // Appends a statement that reads @@IDENTITY, the last identity value generated in
                // this session in any scope, triggers included. The value is taken from the first
                // cell of the first table, so sqlstr must not return rows of its own, or Tables[0]
                // would be those rows. When no identity value was generated, the cell is NULL and
                // DBNull converts to an empty string.
                sqlstr += ";select @@IDENTITY as latestid;";
                SqlCommand sqlCom = new SqlCommand(sqlstr, conn);
                sqlCom.CommandTimeout = 0;
                SqlDataAdapter sda = new SqlDataAdapter(sqlCom);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                return ds.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(),sqlstr);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        public static string InsertAndGetLatestId(SqlCommand cmd)
        {
            SqlConnection conn = getSqlConnection();

            conn.Open();
            // This changes the caller's CommandText, so calling again with the same command
            // appends the identity select a second time.
            cmd.CommandText += ";select @@IDENTITY as latestid;";
            cmd.CommandTimeout = 0;
            cmd.Connection = conn;
            try
            {
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                return ds.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(), cmd.CommandText);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        public static string InsertAndGetLatestId(SqlCommand cmd, SqlConnection conn)
        {
            // Opens conn only when needed and always closes it without disposing; a connection
            // failure is wrapped with its inner exception and is not logged.
            if (conn.State != ConnectionState.Open)
            {
                try
                {
                    conn.Open();
                }
                catch (Exception e)
                {
                    throw new Exception("无法连接数据库服务器。", e);
                }
            }
            cmd.CommandText += ";select @@IDENTITY as latestid;";
            cmd.CommandTimeout = 0;
            cmd.Connection = conn;
            try
            {
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                return ds.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(), cmd.CommandText);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
            }
        }
        /// <summary>
        /// Explicit connection-string variant of the string overload, with the same rules for the
        /// identity select and the result cell.
        /// </summary>
        public static string InsertAndGetLatestId(string sqlstr,string connStr)
        {
            SqlConnection conn = new SqlConnection(connStr);
            conn.Open();
            try
            {
                sqlstr += ";select @@IDENTITY as latestid;";
                SqlCommand sqlCom = new SqlCommand(sqlstr, conn);
                sqlCom.CommandTimeout = 0;
                SqlDataAdapter sda = new SqlDataAdapter(sqlCom);
                DataSet ds = new DataSet();
                sda.Fill(ds);
                return ds.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception e)
            {
                writeExceptionInfo(e.ToString(), sqlstr);
                throw new Exception(e.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
        #endregion

        #region 启动一个带事务的SQL批量执行　ExecuteWithTransaction
        /// <summary>
        /// 启动一个带事务的SQL批量执行
        /// </summary>
        /// <param name="sqlArr">sql语句数组</param>
        public static void ExecuteWithTransaction(ArrayList sqlArr)
        {
            // temp keeps the index of the statement being run, so the log names the statement that
            // failed.
            int temp = 0;
            SqlConnection conn = getSqlConnection();
            conn.Open();
            // Open and BeginTransaction happen before try, so failures there skip both rollback
            // and logging.
            SqlTransaction trans = conn.BeginTransaction();

            try
            {

                // Statements run in list order within one transaction, and any exception rolls
                // back every earlier one. An empty list commits an empty transaction. Each
                // element's ToString is used as the SQL, so elements need not be strings.
                for (int i = 0; i < sqlArr.Count; i++)
                {
                    temp = i;
                    SqlCommand cmd = new SqlCommand(sqlArr[i].ToString(), conn, trans);
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                writeExceptionInfo(e.ToString(), sqlArr[temp].ToString());
                throw new Exception(e.ToString());
            }
            finally
            {
                // The transaction is disposed before its connection is closed and disposed.
                trans.Dispose();
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// 启动一个带事务的SQL批量执行
        /// </summary>
        /// <param name="sqlArr">sql语句数组</param>
        public static void ExecuteWithTransaction(ArrayList sqlArr,string connStr)
        {
            // Same batch-and-rollback rules as the overload above, run on a connection built from
            // connStr.
            int temp = 0;
            SqlConnection conn = new SqlConnection(connStr);
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();

            try
            {

                for (int i = 0; i < sqlArr.Count; i++)
                {
                    temp = i;
                    SqlCommand cmd = new SqlCommand(sqlArr[i].ToString(), conn, trans);
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                writeExceptionInfo(e.ToString(),sqlArr[temp].ToString());
                throw new Exception(e.ToString());
            }
            finally
            {
                trans.Dispose();
                conn.Close();
                conn.Dispose();
            }
        }
        public static void ExecuteWithTransaction(SqlCommand[] cmds)
        {
            SqlConnection conn = getSqlConnection();
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();

            try
            {
                // Each command is rebound to this connection and transaction and keeps those
                // references after return; the log gets blank SQL because the failing command is
                // not tracked.
                foreach (SqlCommand cmd in cmds)
                {
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                writeExceptionInfo(e.ToString(),"");
                throw new Exception(e.ToString());
            }
            finally
            {
                trans.Dispose();
                conn.Close();
                conn.Dispose();
            }
        }
        #endregion

        #region 事务处理（参数为cmd列表）　ExecuteWithTransactionCmd
        /// <summary>
        /// 事务处理（参数为cmd列表）
        /// </summary>
        /// <param name="al">SQLcmd的对象列表</param>
        public static void ExecuteWithTransactionCmd(ArrayList al)
        {

            SqlConnection conn = getSqlConnection();
            conn.Open();
            SqlTransaction trans = conn.BeginTransaction();

            try
            {
                for (int i = 0; i < al.Count; i++)
                {
                    // as yields null for any element that is not a SqlCommand; the next assignment
                    // then throws, which rolls back the commands already run.
                    SqlCommand cmd = al[i] as SqlCommand;
                    cmd.Connection = conn;
                    cmd.Transaction = trans;
                    cmd.ExecuteNonQuery();
                }
                trans.Commit();
            }
            catch (Exception e)
            {
                trans.Rollback();
                writeExceptionInfo(e.ToString(),"");
                throw new Exception(e.ToString());
            }
            finally
            {
                trans.Dispose();
                conn.Close();
                conn.Dispose();
            }
        }
        #endregion

        #region 得到数据库连接　getSqlConnection
        /// <summary>
        /// 得到数据库连接
        /// </summary>
        /// <returns>数据库连接</returns>
        public static SqlConnection getSqlConnection()
        {
            // Opens and closes once to check the configured string, then returns the connection
            // closed, so callers must Open it themselves. Any failure here becomes a generic
            // message with no inner exception and is not logged.
            SqlConnection conn = new SqlConnection();
            try
            {
                conn.ConnectionString = StringOper.getConfigValue(FirstSqlConn);
                conn.Open();
                conn.Close();
            }
            catch (Exception)
            {
                throw new Exception("无法连接数据库服务器。");
            }
            return conn;
        }
        #endregion
       #region 收缩lDF日志文件
       /// <summary>
       /// 收缩lDF日志文件
       /// </summary>
        /// <param name="DbName">数据库名</param>
       public static void shrinkDbLog(string DbName)
        {
            // Switches the database to simple recovery and shrinks its log file toward a 10 MB
            // target in one batch. The shrink assumes the log file's logical name is the database
            // name followed by _log.
            string sql=@"alter database [TorlaLia] set recovery simple
                                dbcc shrinkfile ([TorlaLia_log],10)";
            // Each occurrence of the template word TorlaLia is replaced, so both the bracketed
            // database name and the log file name come from DbName. Any ] is doubled to keep the
            // bracket quoting intact, and null becomes an empty name.
            sql = sql.Replace("TorlaLia", (DbName ?? "").Replace("]", "]]"));
            GetNonQueryEffectedRow(sql);
            
        }
        #endregion
        #region 获得数据库下所有表的名称
        public static System.Data.DataTable getAllTableName()
        {
            // Returns a single column, name, listing only user tables and excluding system-shipped
            // objects and sysdiagrams, sorted by name; getDbTablesStructure reads that column.
            string sql = "SELECT name FROM sysobjects WHERE xtype = 'U' AND OBJECTPROPERTY (id, 'IsMSShipped') = 0 and name <>'sysdiagrams' order by name";
            return GetDataSet(sql).Tables[0];
        }
        #endregion
        #region 获得某张表的结构
        /// <summary>
        /// 获得某张表的结构
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public static System.Data.DataTable getTableStructure(string tableName)
        {
            // The column aliases are the labels that getDbTablesStructure reads by name, so
            // renaming one here needs the same change there. The left join to
            // sys.extended_properties picks up each column's MS_Description, which is NULL when
            // none exists.
            string sql = @"SELECT a.[name] as '字段名',a.length '长度',c.[name] '类型',e.value as '字段说明' FROM syscolumns  a   
                        left   join    systypes    b   on      a.xusertype=b.xusertype   
                        left     join     systypes     c     on      a.xtype = c.xusertype   
                        inner   join   sysobjects  d   on      a.id=d.id     and   d.xtype='U'   
                        left join sys.extended_properties e on a.id = e.major_id and a.colid = e.minor_id and e.name='MS_Description' 
                        where d.name=@tableName ";
            SqlCommand cmd = new SqlCommand(sql);
            // The table name is sent as a parameter rather than spliced into the SQL; null is sent
            // as an empty name.
            cmd.Parameters.AddWithValue("@tableName", tableName ?? "");
            return GetDataSet(cmd).Tables[0];
        }
        #endregion
        #region 获得数据库下所有表的结构的Html源码
        public static string getDbTablesStructure()
        {
            string htmlStr = "";
            // Runs one structure query per table, each on its own connection, and builds the HTML
            // by repeated string concatenation.
            System.Data.DataTable tableNamesTable = getAllTableName();
            foreach (System.Data.DataRow r in tableNamesTable.Rows)
            {
                // Each table is written as its name and a line break, then a bordered table with a
                // header row; the trailing spaces in the header strings only pad the markup.
                htmlStr+=r["name"].ToString()+"<br>";
                System.Data.DataTable tableStructure = getTableStructure(r["name"].ToString());
                htmlStr+= "<table border='1' cellpadding='5' style='border-collapse: collapse' width='100%' height='100' bordercolor='#000000'>";
                htmlStr+="<tr>                                                                                                                ";
                htmlStr+="    <td height='20' width='100' align='center' bgcolor='#2182BC'>                                                   ";
                htmlStr+="    <font color='#FFFFFF'><b>属性名</b></font></td>                                                                 ";
                htmlStr+="    <td width='100' align='center' bgcolor='#2182BC'><font color='#FFFFFF'>                                         ";
                htmlStr+="    <b>属性类型</b></font></td>                                                                                         ";
                htmlStr+="    <td width='100' align='center' bgcolor='#2182BC'><font color='#FFFFFF'>                                         ";
                htmlStr+="    <b>长度</b></font></td>                                                                                         ";
                htmlStr+="    <td align='center' bgcolor='#2182BC'><font color='#FFFFFF'><b>属性说明</b></font></td>                              ";
                htmlStr+="</tr>";
                foreach (System.Data.DataRow r1 in tableStructure.Rows)
                {
                    htmlStr+="<tr>";
                    // The cell order is name, type, length, description, matching the header row;
                    // values are inserted as they come back.
                    htmlStr+="    <td width='100' align='center'>"+r1["字段名"].ToString()+"</td>";
                    htmlStr+="    <td width='100' align='center'>"+r1["类型"].ToString()+"</td>";
                    htmlStr+="    <td width='100' align='center'>"+r1["长度"].ToString()+"</td>";
                    htmlStr+="    <td align='center'>"+r1["字段说明"].ToString()+"</td>            ";
                    htmlStr+="</tr>                                   ";
                }
                htmlStr += "</table>";
            }
            return htmlStr;
        }
        #endregion

        #region 数据表返回Json数据格式
        public static string getJsonOfDataTable(System.Data.DataTable dt)
        {
            System.Web.Script.Serialization.JavaScriptSerializer json = new System.Web.Script.Serialization.JavaScriptSerializer();
            // Raised to Int32.MaxValue so that large tables do not exceed the serializer's default
            // length limit.
            json.MaxJsonLength = Int32.MaxValue;
            System.Collections.ArrayList temp = new System.Collections.ArrayList();
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                System.Collections.Generic.Dictionary<string, object> result = new System.Collections.Generic.Dictionary<string, object>();
                foreach (System.Data.DataColumn dc in dt.Columns)
                {
                    // Every value is stored as its ToString text, so numbers and dates become JSON
                    // strings in the current culture's format and DBNull becomes an empty string.
                    // The result is an array with one object per row, or [] for an empty table.
                    result.Add(dc.ColumnName, dr[dc.ColumnName].ToString());
                }

                temp.Add(result);
            }
            return json.Serialize(temp);
        }

        /// <summary>
        /// 根据sql返回第一张表的json数据
        /// </summary>
        /// <param name="sql"></param>
        public static string getDataTableJson(string sql)
        {
            try
            {
                System.Data.DataTable dt = GetDataSet(sql).Tables[0];
                return getJsonOfDataTable(dt);
            }
            catch(Exception ex)
            {
                // Rewraps with only the message. GetDataSet already put the full original text
                // into its message, so the details survive, but the exception type and the inner
                // chain do not.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Command variant; the caller's command keeps the connection and timeout that GetDataSet
        /// assigned.
        /// </summary>
        public static string getDataTableJson(SqlCommand cmd)
        {
            try
            {
                System.Data.DataTable dt = GetDataSet(cmd).Tables[0];
                return getJsonOfDataTable(dt);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Explicit connection-string variant of the SQL-text overload.
        /// </summary>
        public static string getDataTableJson(string sqlstr, string configurationStr)
        {
            try
            {
                System.Data.DataTable dt = GetDataSet(sqlstr,configurationStr).Tables[0];
                return getJsonOfDataTable(dt);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        public static string getPagedDataJson(SqlCommand cmd)
        {
            // The command must declare output parameters @pageCount and @counts. They are read
            // only after getDataTableJson has executed the command and Fill has finished, which is
            // when their values become available.
            string ds = SqlServer.getDataTableJson(cmd);
            KSDataList dl = new KSDataList();
            dl.pageCount = cmd.Parameters["@pageCount"].Value.ToString();
            dl.counts = cmd.Parameters["@counts"].Value.ToString();
            dl.CurrentPageJson = ds;
            // The page rows go into CurrentPageJson as an already serialized JSON string, and
            // StringOper.getJsonStr then converts the whole KSDataList.
            return StringOper.getJsonStr(dl).ToString();
        }
        #endregion

    }

}
