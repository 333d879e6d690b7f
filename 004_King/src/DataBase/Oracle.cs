/*
 * Wraps System.Data.OracleClient calls that fill DataSets from SQL text, run non-query statements,
 * and insert a row then read back a table's highest TableKey. Most methods open and dispose their
 * own connection per call, while one overload works on a connection the caller owns and leaves it
 * to them. Errors are written to a daily text log and rethrown as plain Exceptions carrying the
 * original text. The connection string is read through StringOper.getConfigValue in one method and
 * straight from the appSettings key "oraclestring" in the others.
 */
using System;
using System.Web;
using System.Data;
using System.Data.OracleClient;
using System.Configuration;//引用后可使用ConfigurationSettings

namespace King.DataBase
{
    public class Oracle
    {
        private static readonly object logLock = new object();//同时写日志的请求依次写入
        private static void writeExceptionInfo(string msg, string sql)
        {
            // MapPath with a relative path resolves against the current request's directory, not
            // the application root, so the log folder depends on which page made the call.
            string strFileName = HttpContext.Current.Server.MapPath("error") + "\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            lock (logLock)
            {
                if (!System.IO.File.Exists(strFileName))
                {
                    System.IO.FileStream fs = System.IO.File.Create(strFileName);
                    fs.Close();
                }
                System.IO.StreamWriter sw = System.IO.File.AppendText(strFileName);
                sw.WriteLine("错误发生于：" + DateTime.Now.ToString());
                sw.WriteLine("sql语句为：" + sql);
                sw.WriteLine("错误明细为：");
                sw.WriteLine(msg);
                sw.WriteLine("————————————————————————————————————");
                sw.Close();
            }
        }
        public static DataSet GetDataSet(string sqlstr)
        {
            // Only this method reads "oraclestring" through StringOper.getConfigValue; the others
            // read AppSettings directly.
            OracleConnection conn = new OracleConnection(StringOper.getConfigValue("oraclestring"));
            DataSet ds = new DataSet();
            try
            {
                conn.Open();
                OracleDataAdapter da = new OracleDataAdapter(sqlstr, conn);
                da.Fill(ds);

                return ds;
            }
            catch (Exception ex)
            {
                writeExceptionInfo(ex.ToString(), sqlstr);
                throw new Exception(ex.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }

        }
        //使用已有连接
        public static DataSet GetDataSet(string sqlstr, OracleConnection conn)
        {
            DataSet ds = new DataSet();
            try
            {
                // The connection is not opened here: Fill opens a closed connection and closes it
                // again, but leaves an already open one open, and the caller remains responsible
                // for disposing it.
                OracleDataAdapter da = new OracleDataAdapter(sqlstr, conn);
                da.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                writeExceptionInfo(ex.ToString(), sqlstr);
                throw new Exception(ex.ToString());
            }
        }
        public static int GetNonQueryEffectedRow(string sqlstr)
        {
            OracleConnection conn = new OracleConnection(ConfigurationSettings.AppSettings["oraclestring"]);
            DataSet ds = new DataSet();
            try
            {
                conn.Open();
                OracleCommand cmd = new OracleCommand(sqlstr, conn);
                // The return value is the number of rows the statement reported as affected, e.g.
                // 3 for an UPDATE that matched three rows.
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                writeExceptionInfo(ex.ToString(), sqlstr);
                throw new Exception(ex.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        //单表插入后返回最新表里编号
        public static string InsertAndGetLatestId(string sqlstr, string bm)
        {
            OracleConnection conn = new OracleConnection(ConfigurationSettings.AppSettings["oraclestring"]);
            DataSet ds = new DataSet();
            try
            {
                conn.Open();
                // The insert and the max read share one serializable transaction, so another
                // request's insert cannot come between them.
                OracleTransaction tran = conn.BeginTransaction(IsolationLevel.Serializable);
                OracleCommand cmd = new OracleCommand(sqlstr, conn, tran);
                cmd.ExecuteNonQuery();
                // sqlstr is reused, so if the select or the commit fails, the log records this max
                // query rather than the insert. bm is pasted in as a table name and must name a
                // table with a TableKey column.
                sqlstr = "select max(TableKey) from " + bm;
                OracleDataAdapter da = new OracleDataAdapter(sqlstr, conn);
                da.SelectCommand.Transaction = tran;
                da.Fill(ds);
                tran.Commit();
                // An empty table gives a DBNull that converts to an empty string.
                return ds.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception ex)
            {
                writeExceptionInfo(ex.ToString(), sqlstr);
                throw new Exception(ex.ToString());
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }
    }
}
