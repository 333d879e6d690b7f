/*
 * Static helpers: one reads an appSettings value from the application's configuration file, and
 * the other serializes any object to a JSON string.
 */
using System;
using System.Configuration;
using System.Web.Script.Serialization;
namespace King
{
	/// <summary>
	/// StringOper 的摘要说明。
	/// </summary>
	public class StringOper
	{
		public StringOper()
		{
		}

		#region 读取配置 getConfigValue
		/// <summary>
		/// 读取配置文件（网站中为web.config）appSettings中的值，没有该键时返回null
		/// </summary>
		/// <param name="name">键名</param>
		public static string getConfigValue(string name)
		{
			return ConfigurationManager.AppSettings[name];
		}
		#endregion

		#region 对象转Json getJsonStr
		/// <summary>
		/// 返回对象的Json字符串
		/// </summary>
		public static string getJsonStr(object obj)
		{
			JavaScriptSerializer json = new JavaScriptSerializer();
			// Raises the serializer's length limit to the largest int, so large objects do not
			// fail against the default limit.
			json.MaxJsonLength = Int32.MaxValue;
			return json.Serialize(obj);
		}
		#endregion
	}
}
