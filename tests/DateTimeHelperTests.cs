/*
 * Checks DateTimeHelper's file-name date, where the default and an empty format give the same
 * digit pattern. Also checks its seconds and milliseconds time stamp conversions against one fixed
 * UTC time.
 */
using System;
using Xunit;

namespace IXVEVO.UtilsLib.Tests
{
	public class DateTimeHelperTests
	{
		[Fact]
		public void FileNameDateTime()
		{
			Assert.Matches(@"^\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d$", DateTimeHelper.GetFileNameDateTime());
			Assert.Matches(@"^\d{4}-\d\d-\d\d_\d\d-\d\d-\d\d$", DateTimeHelper.GetFileNameDateTime(""));
			Assert.Matches(@"^\d{8}$", DateTimeHelper.GetFileNameDateTime("yyyyMMdd"));
		}

		[Fact]
		public void TimeStamps()
		{
			var time = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
			// 2020-01-01 UTC is 1577836800, and adding 86400 + 10800 + 240 + 5 seconds gives
			// 1577934245.
			Assert.Equal(1577934245, DateTimeHelper.ToUnix(time));
			Assert.Equal(time.ToLocalTime(), DateTimeHelper.UnixTimeStampToDateTime(1577934245));
			Assert.Equal(time.AddMilliseconds(678).ToLocalTime(), DateTimeHelper.JavaTimeStampToDateTime(1577934245678));
			Assert.InRange(DateTimeHelper.GetUnitTimeStamp() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 0);
		}
	}
}
