/*
 * Lets HoroscopeName be called on a DateTime, delegating to TableHelper.
 */
using System;

public static class DateTimeExtension
{
	// 생일의 별자리 이름
	public static string HoroscopeName(this DateTime date)
	{
		return TableHelper.HoroscopeName(date);
	}
}
