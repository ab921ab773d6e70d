/*
 * Converts between DateTime values and integer second counts measured from 1970-01-01 passed
 * through TimeZone.ToLocalTime, and builds countdowns, ad cooldowns and text formatting on them.
 * isUseHour switches several helpers between hour and minute granularity. A server clock offset is
 * computed lazily from FenteLio.Model and cached until UpdateTimeDifference clears it. Ad
 * cooldowns keep the last play time per id in PlayerPrefs, so SaveCurrentTime must run after a
 * play for CheckAdInterval and GetAdLeftTime to measure from it.
 */
using System;
using System.Text;
using UnityEngine;
public static class TimeUtil
{
    
	/// <summary>
	/// Cooldown in seconds for ad id 1; AD_INTERVAL1 is the same for id 2.
	/// </summary>
	const int AD_INTERVAL = 1800;
	const int AD_INTERVAL1 = 1800;
	/// <summary>
	/// PlayerPrefs keys holding the last play time for ad ids 1 and 2, as DateTime2Seconds values.
	/// </summary>
	const string SAVED_CURRENT_TIME = "SAVED_CURRENT_TIME";
	const string SAVED_CURRENT_TIME1 = "SAVED_CURRENT_TIME1";
	/// <summary>
	/// Cached local-minus-server offset in seconds, valid only while hasDiff is true.
	/// </summary>
	private  static  int timeDifference = 0;
	private static bool hasDiff = false;
    /// <summary>
    /// When false, GetNextHoursSeconds, WithinMinute and IsNewHour work in minutes instead of
    /// hours.
    /// </summary>
    public static bool isUseHour = true;
	/// <summary>
	/// Subtracts the epoch start from dateTime and truncates the total seconds to an int.
	/// </summary>
	public static int DateTime2Seconds(DateTime dateTime)
	{
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		TimeSpan toNow = (dateTime - dtStart);
		return (int)toNow.TotalSeconds;
	}

	public static int SecondsAfterNow(DateTime dateTime)
	{
		// Both terms share the same epoch, so it cancels out; a time 90 seconds ahead gives 90 and
		// a past time gives a negative value.
		return DateTime2Seconds(dateTime) - DateTime2Seconds(DateTime.Now);
	}

	/// <summary>
	/// Adds hours to now and drops minutes and seconds, giving the seconds until the start of that
	/// hour; at 10:20:00 with hours 1 the target is 11:00:00 and the result 2400. With isUseHour
	/// false the argument counts minutes, and only seconds are dropped.
	/// </summary>
	public static int GetNextHoursSeconds(int hours)
	{
        if(isUseHour){
        	DateTime nextHourDateTime = DateTime.Now.AddHours(hours);
        	return SecondsAfterNow(new DateTime(nextHourDateTime.Year, nextHourDateTime.Month, nextHourDateTime.Day, nextHourDateTime.Hour, 0, 0));

        }else{
            DateTime nextMinuteDateTime = DateTime.Now.AddMinutes(hours);
        	return SecondsAfterNow(new DateTime(nextMinuteDateTime.Year, nextMinuteDateTime.Month, nextMinuteDateTime.Day, nextMinuteDateTime.Hour, nextMinuteDateTime.Minute, 0));
        }
	}
	
	/// <summary>
	/// ユーザのタイムスタンプ取得
	/// </summary>
	public static int GetCurrentLocalTimeStamp()
	{
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));		
		DateTime now = DateTime.Now;
		
		return (int)(now - dtStart).TotalSeconds;
	}
	
	/// <summary>
	///  timestampをDatetimeに
	/// </summary>
	public static DateTime TimestampToDateTime(int timestamp)
	{
		// Inverse of DateTime2Seconds; the same epoch start is used, so a value round-trips to the
		// same local time.
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		var span = new TimeSpan(0, 0, timestamp);
		
		return dtStart.Add(span);
	}
	
	/// <summary>
	/// Datetimeを文字列に変換する
	/// </summary>
	public static string TimestampToString(int timestamp, string mask)
	{
		// mask is passed straight to DateTime.ToString, so any standard or custom format string
		// works.
		DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
		var span = new TimeSpan(0, 0, timestamp);
		var dt = dtStart.Add(span);
		
		return  dt.ToString(mask);
	}
	
	
	/// <summary>
	///  ユーザタイムをサーバのタイプに変換する
	/// </summary>
	public static int GetCurrentServerTimeStamp()
	{
		int localTime   = GetCurrentLocalTimeStamp();
		int deltaTime     = GetTimeDifference();
		// The offset is local minus server, so subtracting it maps local time to server time;
		// local 1000 and server 990 give offset 10, and a later local 1500 maps to 1490.
		return localTime - deltaTime;
	}
	
	public static void UpdateTimeDifference()
	{
		// Clearing the flag forces GetTimeDifference to re-read the server time right away.
		hasDiff = false;
		GetTimeDifference();
	}

	public  static  int GetTimeDifference()
	{
		if (hasDiff == false)
		{
			// Reads the server's current_time only on the first call after a reset; later calls
			// reuse the cached offset even as both clocks advance.
			timeDifference = GetCurrentLocalTimeStamp() - FenteLio.Model.GetInstance.SYSTEM_INFO.current_time;
			hasDiff = true;
		}
		return  timeDifference;
	}

	/// <summary>
	/// seconds to Date时间
	/// </summary>
	public static DateTime SecondsAddToDateTime(int seconds)
	{
		// 现在时刻
		DateTime now = DateTime.Now;
		// A negative seconds value gives a time in the past.
		now = now.AddSeconds(seconds);
		return now;
	}

	/// <summary>
	/// 判断某个时间是否在时间段内
	/// </summary>
	public static bool WithinMinute(DateTime dateTime, int minute)
	{
        // True only if dateTime lies strictly between 0 and minuteSeconds seconds in the past;
        // with minute 2 in hour mode, 119 seconds ago is true, 120 is false and a future time is
        // false.
        int minuteSeconds;

        if(isUseHour){
            minuteSeconds = minute * 60;                
        }else{
            minuteSeconds = minute * 5;
        }
        int span = (int)(DateTime.Now - dateTime).TotalSeconds;
        if (span > 0 && span < minuteSeconds)
        {
            return true;
        }
        return false;
	}

	/// <summary>
	/// 检索广告播放间隔
	/// </summary>
	/// <param name="id">1：CPA 2：MV</param>
	public static bool CheckAdInterval(int id)
	{
		int currentTime = 0;
		int interval = 0;
		// An id other than 1 or 2 leaves currentTime and interval at 0; with no saved time the
		// default 0 also lets the first check pass.
		if (id == 1)
		{
			currentTime = PlayerPrefs.GetInt(SAVED_CURRENT_TIME, 0);
			interval = AD_INTERVAL;
		}
		else if (id == 2)
		{
			currentTime = PlayerPrefs.GetInt(SAVED_CURRENT_TIME1, 0);
			interval = AD_INTERVAL1;
		}
        if (DateTime2Seconds(DateTime.Now) - currentTime > interval)
        {
            return true;
        }
        return false;
	}

	/// <summary>
	/// 保存当前时间
	/// </summary>
	/// <param name="id">1：CPA 2：MV</param>
	public static void SaveCurrentTime(int id)
	{
		if (id == 1)
		{
			PlayerPrefs.SetInt(SAVED_CURRENT_TIME, DateTime2Seconds(DateTime.Now));
		}
		else if (id == 2)
		{
			PlayerPrefs.SetInt(SAVED_CURRENT_TIME1, DateTime2Seconds(DateTime.Now));
		}
	}

	/// <summary>
	/// 获取广告过两次播放之间的时间差
	/// </summary>
	/// <param name="id">1：CPA 2：MV</param>
	public static int GetAdLeftTime(int id)
	{
		int currentTime = 0;
		int interval = 0;
		if (id == 1)
		{
			currentTime = PlayerPrefs.GetInt(SAVED_CURRENT_TIME, 0);
			interval = AD_INTERVAL;
		}
		else if (id == 2)
		{
			currentTime = PlayerPrefs.GetInt(SAVED_CURRENT_TIME1, 0);
			interval = AD_INTERVAL1;
		}
		// Minutes left, from integer division plus 1; with a 1800-second cooldown and 100 seconds
		// elapsed, 1700 / 60 = 28, so it returns 29, and an exact 1740 seconds gives 30.
		return ((currentTime + interval) - DateTime2Seconds(DateTime.Now)) / 60 + 1;
	}

	/// <summary>
	/// 判断是否为整点
	/// </summary>
	public static bool IsNewHour()
	{
		// True on the first call after the hour (or minute) began, however far apart the calls are.
		DateTime now = DateTime.Now;
		DateTime last = mLastHourCheck;
		// Stored before comparing, so a second call in the same hour sees last at or after start
		// and returns false.
		mLastHourCheck = now;

		// now.Date.AddHours(now.Hour) is the top of the current hour; 14:37 gives 14:00, and in
		// minute mode 14:37:25 gives 14:37:00.
		DateTime start = now.Date.AddHours(now.Hour);
        if(!isUseHour){
			start = start.AddMinutes(now.Minute);
        }

		return start > last;
	}

	/// <summary>
	/// Set when the type initializes, so a first call within that same hour or minute returns
	/// false.
	/// </summary>
	static DateTime mLastHourCheck = DateTime.Now;

	/// <summary>
	/// 将分钟转换为[十:十]的形式
	/// </summary>
	/// <param name="time">分钟</param>
	/// <returns>例:100 return "01:40"</returns>
	public static string TimeToString(int time)
    {
    	// time is in minutes; 100 gives "01:40", and hours are not wrapped at 24, so 1500 gives
    	// "25:00".
    	int hour   = time / 60;
    	int minute = time % 60;
    	StringBuilder builder = new StringBuilder();
    	builder.Append(AddZeroPrefix(hour));
    	builder.Append(":");
    	builder.Append(AddZeroPrefix(minute));
    	return builder.ToString();
	}
	/// <summary>
	/// 将Date格式的时间差转换为秒
	/// </summary>
	public static int DayToSeconds(int day)
	{
		// 60 * 60 * 24 = 一天的秒数
		return 86400 * day;
	}
	
	/// <summary>
	/// 将数字的位数用0补满到2位,并返回字符串 例:1 → 01 100 → 100 
	/// </summary>
	public static string AddZeroPrefix(int number)
	{
		if (number < 10)
		{
			return "0" + number;
		}
		return string.Empty + number;
	}

	/// <summary>
	/// 求出时间差(Day)
	/// </summary>
	/// <param name="current">当前时间</param>
	/// <param name="old">过去的时间</param>
	public static int GetDays(int current, int old)
	{
		// TimeSpan.Days truncates toward zero, so 47 hours apart gives 1, and an old later than
		// current gives a negative count.
		DateTime now = TimestampToDateTime(current);
		DateTime beforeTime = TimestampToDateTime(old);
		TimeSpan ts = now - beforeTime;

		return ts.Days;
	}
}
