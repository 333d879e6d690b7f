/*
 * Parses strings into numbers and turns any failure, including null input, into 0, or into "" for
 * getDoubleFromStringNull.
 */
namespace King
{
	/// <summary>
	/// NumberOper 的摘要说明。
	/// </summary>
	public class NumberOper
	{
		public NumberOper()
		{
		}

		public static double getDoubleFromString(string s)
		{
			try
			{
				return double.Parse(s);
			}
			catch
			{
				return 0;
			}
		}

		public static long getLongFromString(string s)
		{
			try
			{
				return long.Parse(s);
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Returns s unchanged when it parses as a double, so "3.5" gives "3.5" and "abc" gives "".
		/// </summary>
		public static string getDoubleFromStringNull(string s)
		{
			try 
			{ 
				if (double.Parse(s) == 0)
				{
					return s;
				}
				else
				{
					return s;
				}
			}
			catch 
			{ 
				return "";
			}
		}
	}
}
