/*
 * Fills an HTML template with article fields and saves the result as a UTF-8 .htm file in a
 * per-month folder of the web site, returning the saved file's path relative to /WzxxSz. Callers
 * set the public string fields first, then call WriteFile with the template text, a folder name
 * and an id. Each field replaces its own placeholder token in the template. The folder
 * /WzxxSz/{NewPath}/{wzid}/{yyyyMM} is created when it is missing.
 */
using System;
using System.IO;
using System.Web;
using System.Text;
namespace King
{
	/// <summary>
	/// HtmlCreate 的摘要说明。
	/// 
	/// </summary>
    public class HtmlCreate
    {
        public string strPl = "";
        public string strBt = "";
        public string strBj = "";
        public string strFzbj = "";
        public string wzWz = "";
        /// <summary>
        /// strTableKey is used twice: it is the suffix of the file name, and it replaces the
        /// literal token "strTableKey" in the template.
        /// </summary>
        public string strTableKey = "";
        public string strZz = "";
        public string strLy = "";
        public string strFbr = "";
        public string strFbsj = "";
        public string strContent = "";
        public String WriteFile(String MbStr, String NewPath,String wzid)
        {
            string path;

            if (!System.IO.Directory.Exists(HttpContext.Current.Server.MapPath("/WzxxSz/" + NewPath + "/" + wzid + "/" + DateTime.Now.ToString("yyyyMM"))))
            {
                System.IO.Directory.CreateDirectory(HttpContext.Current.Server.MapPath("/WzxxSz/" + NewPath + "/" + wzid + "/" + DateTime.Now.ToString("yyyyMM")));
                
                
            }

            path = HttpContext.Current.Server.MapPath("/WzxxSz/" + NewPath + "/" + wzid + "/" + DateTime.Now.ToString("yyyyMM"));
            Encoding content = Encoding.GetEncoding("utf-8");
            StreamWriter strmWriter = null;

            string strHtml = MbStr;
            // The file name is 14 digits of date and time, then the millisecond with no padding
            // (45, not 045), then "_", the key and ".htm". With key "123" at millisecond 45 this
            // gives "<14 digits>45_123.htm".
            string strHtmlKey = (DateTime.Now.ToString("yyyyMMddHHmmss") + DateTime.Now.Millisecond.ToString()+"_" + strTableKey + ".htm");

            // Replace is case-sensitive and swaps every occurrence. Because each step searches the
            // text the earlier steps produced, a field value that contains a later token, such as
            // "King_nr", is also replaced.
            strHtml = strHtml.Replace("King_bt", strBt);
            // An empty source is shown as "无" rather than left blank.
            if (strLy == "")
            {
                strHtml = strHtml.Replace("King_ly", "无");
            }
            else
            {
                strHtml = strHtml.Replace("King_ly", strLy);
            }

            strHtml = strHtml.Replace("King_fbr", strFbr);
            strHtml = strHtml.Replace("King_fbsj", strFbsj);
            strHtml = strHtml.Replace("King_bj", strBj);
            strHtml = strHtml.Replace("King_fzbj", strFzbj);
            strHtml = strHtml.Replace("King_wzwz", wzWz);
            strHtml = strHtml.Replace("King_zz", strZz);
            strHtml = strHtml.Replace("King_nr", strContent);
            strHtml = strHtml.Replace("strTableKey", strTableKey);
            strHtml = strHtml.Replace("King_IsShowRecommandation", strPl);

            try
            {
                // Passing false overwrites any existing file of the same name. The backslash joins
                // onto the Windows path returned by MapPath.
                strmWriter = new StreamWriter(path + "\\" + strHtmlKey, false, content);
                //开始写入
                strmWriter.Write(strHtml);
                //清空缓冲区
                strmWriter.Flush();
            }
            catch (Exception ex)
            {
                // On any failure the message is written to the response and Response.End stops the
                // request by throwing ThreadAbortException, so the return statement is not
                // reached.
                System.Web.HttpContext.Current.Response.Write(ex.Message);

                System.Web.HttpContext.Current.Response.End();


            }
            finally
            {
                if (strmWriter != null)
                {
                    // The finally block closes the writer whether or not the write succeeded.
                    strmWriter.Close();
                }
            }

            // The month folder is the one written to, the last part of path.
            return NewPath + "\\" + wzid + "\\" + path.Substring(path.Length - 6) + "\\" + strHtmlKey;
        }
    }
}
