/*
 * Formats the current local time for file names and converts between DateTime and Unix timestamps
 * in seconds or milliseconds. Timestamps are counted from a UTC epoch and turned into local time.
 */
using System;

namespace IXVEVO.UtilsLib
{
	public class DateTimeHelper
	{
		public const string DATETIME_FORMAT = "yyyy-MM-dd_HH-mm-ss";

		/// <summary>
		/// 日時文字列生成
		/// </summary>
		public static string GetFileNameDateTime(string dateTimeFormat = null)
		{
			var now = DateTime.Now;
			// A null or empty format falls back to DATETIME_FORMAT, whose pattern contains no
			// colons.
			if (string.IsNullOrEmpty(dateTimeFormat))
			{
				return now.ToString(DATETIME_FORMAT);
			}
			return now.ToString(dateTimeFormat);
		}


		/// <summary>  
		/// 将c# DateTime时间格式转换为Unix时间戳格式  
		/// </summary>  
		/// <param name="time">时间</param>  
		/// <returns>long</returns>  
		public static long ToUnix(DateTime time)
		{
			// DateTimeOffset reads a Local or Unspecified value with the local offset and a Utc
			// value as UTC before counting seconds.
			return new DateTimeOffset(time).ToUnixTimeSeconds();
		}

		/// <summary>
		/// 获取当前Unix时间戳
		/// </summary>
		public static long GetUnitTimeStamp()
		{
			return new DateTimeOffset(DateTime.UtcNow).ToUnixTimeSeconds();
		}

		/// <summary>  
		/// 时间戳转为C#格式时间  
		/// </summary>  
		/// <param name="unixTimeStamp">Unix时间戳格式</param>  
		/// <returns>C#格式时间</returns>  
		public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
		{
			DateTime dateTimeStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// For example, 86400 is one day past the epoch in UTC, returned converted to local
			// time.
			DateTime dt = dateTimeStart.AddSeconds(unixTimeStamp).ToLocalTime();
			return dt;
		}

		/// <summary>  
		/// java时间戳转化为DateTime
		/// </summary>  
		/// <param name="javaTimeStamp">Java时间戳格式</param>  
		/// <returns>DateTime</returns>  
		public static DateTime JavaTimeStampToDateTime(double javaTimeStamp)
		{
			DateTime dateTimeStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// Same as above but in milliseconds: 1500 lands 1.5 seconds after the epoch.
			DateTime dt = dateTimeStart.AddMilliseconds(javaTimeStamp).ToLocalTime();
			return dt;
		}
	}
}
