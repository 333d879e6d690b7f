/*
 * Reads, writes and clears per-user values in the ASP.NET session, but only when the configuration
 * value sessionType equals session; otherwise get returns an empty string and set and clear do
 * nothing.
 */
using System;
using System.Web;
namespace King
{
    public static class GlobalOper
    {
        #region 获取全局变量
        /// <summary>
        /// 获取全局变量
        /// </summary>
        /// <param name="parasName">参数名</param>
        /// <returns>返回值</returns>
        public static string getGlobalPara(string parasName)
        {
            string returnStr = "";
            if (StringOper.getConfigValue("sessionType") == "session")
            {
                // Convert.ToString turns a missing key's null into an empty string, so callers
                // cannot tell a missing value from an empty one.
                returnStr = Convert.ToString(HttpContext.Current.Session[parasName]);
            }
            return returnStr;
        }
        #endregion

        #region 插入全局变量
        /// <summary>
        /// 插入全局变量
        /// </summary>
        /// <param name="parasName">参数名</param>
        /// <param name="valueStr">值</param>
        public static void setGlobalPara(string parasName, string valueStr)
        {
            if (StringOper.getConfigValue("sessionType") == "session")
            {
                try
                {
                    HttpContext.Current.Session[parasName] = valueStr;
                }
                catch (Exception e)
                {
                    // Rethrows keeping only the message text; the original type and stack are
                    // dropped.
                    throw new Exception(e.Message.ToString());
                }
            }
        }
        #endregion

        #region 清空全局变量
        public static void clearGlobalParas()
        {
            if (StringOper.getConfigValue("sessionType") == "session")
            {
                // Removes every session key, not only the ones set through setGlobalPara.
                HttpContext.Current.Session.Clear();
            }
        } 
        #endregion
    }
}
