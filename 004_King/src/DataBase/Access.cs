/*
 * Runs SQL text or a prepared OleDbCommand over an OLE DB connection and returns the whole result
 * as a DataSet. Each call opens its own connection, fills the DataSet and closes the connection in
 * finally, so no connection outlives a call. On failure the error and the statement are appended
 * to a daily text log, then rethrown as a plain Exception whose message is the original
 * exception's full text, so callers lose the original exception type.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
using System.IO;
using System.Web;
namespace King.DataBase
{
    public class Access
    {
        private static readonly object logLock = new object();//同时写日志的请求依次写入
        /// <summary>
        /// The log file is named by the date (yyyy-MM-dd, as SqlServer names its log), so one file
        /// collects each day's errors. It needs an active HttpContext.
        /// </summary>
        private static void writeExceptionInfo(string msg, string sql)
        {
            string strFileName = HttpContext.Current.Server.MapPath("~/error") + "\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
            // This lock orders writes only among callers of this class; the Oracle class writes
            // its log under its own separate lock object.
            lock (logLock)
            {
                if (!File.Exists(strFileName))
                {
                    FileStream fs = File.Create(strFileName);
                    fs.Close();
                }
                StreamWriter sw = File.AppendText(strFileName);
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
            // The connection string comes from the appSettings key "sqlconnstring"; a missing key
            // gives a null string and Open fails, which is logged like any other error.
            OleDbConnection conn = new OleDbConnection(ConfigurationSettings.AppSettings["sqlconnstring"]);
            try
            {
                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(sqlstr, conn);
                DataSet ds = new DataSet();
                // Fill adds one DataTable per result set, so a single SELECT is read back as
                // ds.Tables[0].
                da.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                writeExceptionInfo(ex.ToString(), sqlstr);
                // Wrapping ex.ToString() carries the stack trace into the new message, but catch
                // blocks that filter on OleDbException no longer match.
                throw new Exception(ex.ToString());
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// Same as the first overload, except that the caller supplies the OLE DB connection string
        /// instead of the config key.
        /// </summary>
        public static DataSet GetDataSet(string sqlstr, string connstr)
        {
            OleDbConnection conn = new OleDbConnection(connstr);
            try
            {
                conn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(sqlstr, conn);
                DataSet ds = new DataSet();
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
            }
        }

        public static DataSet GetDataSet(OleDbCommand cmd)
        {
            OleDbConnection conn = new OleDbConnection(ConfigurationSettings.AppSettings["sqlconnstring"]);
            try
            {
                conn.Open();
                // Any connection the caller set on cmd is replaced, while its CommandText and
                // parameters are kept.
                cmd.Connection = conn;
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                // Only CommandText is logged, so parameter values of a parameterised command do
                // not appear in the log.
                writeExceptionInfo(ex.ToString(), cmd.CommandText);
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
