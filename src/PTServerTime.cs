/*
 * Reads the device clock, either as local time or as UTC.
 */
using System;

public class PTServerTime
{
	public static DateTime GetDeviceDateTime()
	{
		return DateTime.Now;
	}

	public static DateTime GetDeviceDateTimeUTC()
	{
		return DateTime.UtcNow;
	}
}
