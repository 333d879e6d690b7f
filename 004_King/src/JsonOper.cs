/*
 * Fetches text with an HTTP GET and converts JSON text into an object of a given type using
 * DataContractJsonSerializer. The two static methods are independent, and the string returned by
 * getJsonFromUrl can be passed to Json2Obj.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;

namespace King
{
    /// <summary>
    /// JsonOper 的摘要说明
    /// </summary>
    public class JsonOper
    {
        public JsonOper(){ }

        /// <summary>
        /// 从指定url得到json字符串
        /// </summary>
        public static string getJsonFromUrl(string Url)
        {
            HttpWebRequest webRequest = WebRequest.Create(Url) as HttpWebRequest;
            webRequest.Method = "GET";
            webRequest.ContentType = "text/html;charset=UTF-8";

            // GetResponse throws WebException for error statuses, so the caller sees it. The body
            // is always decoded as UTF-8, whatever charset the response declares.
            HttpWebResponse webReponse = webRequest.GetResponse() as HttpWebResponse;
            Stream stream = webReponse.GetResponseStream();
            StreamReader streamReader = new StreamReader(stream, Encoding.GetEncoding("utf-8"));

            string result = streamReader.ReadToEnd();

            streamReader.Close();
            stream.Close();

            return result;

        }

        /// <summary>
        /// json字符串转换为对象
        /// </summary>
        public static object Json2Obj(string json, Type t)
        {
            try
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(t);
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                {
                    // The result must be cast to t by the caller. Malformed JSON or a null json,
                    // which makes GetBytes throw, both yield null.
                    return serializer.ReadObject(stream);
                }
            }
            catch
            {
                return null;
            }
        }


    }
}
