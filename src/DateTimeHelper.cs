/*
 * Converts between DateTime and whole seconds counted from the Unix epoch, taken as UTC and moved
 * to the device's local zone, so GetTime and ConvertDateTimeInt undo each other; also gives
 * Gregorian month lengths and en-US formatting.
 */
using System;
using System.Globalization;

public static class DateTimeHelper
{
	private static DateTime unixStandardTime = new DateTime(1970, 1, 1);
	private static Calendar calendar = new GregorianCalendar();
	private static CultureInfo cultureInfo = new CultureInfo("en-US");
	
	public static DateTime GetTime(int time)
	{
		DateTime dateTime = TimeZone.CurrentTimeZone.ToLocalTime(unixStandardTime);

		TimeSpan toNow = TimeSpan.FromSeconds(time);

		return dateTime.Add(toNow);
	}

	public static int ConvertDateTimeInt(DateTime time)
	{
		DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(unixStandardTime);
		TimeSpan span = time - startTime;
		// The cast drops fractional seconds.
		return (int)span.TotalSeconds;
	}

	public static int GetDaysInMonth(int year, int month)
	{
		return DateTimeHelper.calendar.GetDaysInMonth(year, month);
	}

	public static string FormatWithCultureInfo(DateTime dateTime, string format)
	{
		return dateTime.ToString(format, cultureInfo);
	}
}
