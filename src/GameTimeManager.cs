// Reads the local clock as text and converts between "HH:mm:ss" or "mm:ss" and seconds.
using System;

public static class GameTimeManager
{
    /// <summary>
    /// 获得当前时间: Date gives "yyyy-MM-dd", Time gives "HH:mm:ss", any other part its number.
    /// </summary>
    public static string getCurrentTime(CurrentTime type)
    {
        DateTime now = DateTime.Now;
        switch (type)
        {
            case CurrentTime.Year:
                return now.Year.ToString();
            case CurrentTime.Month:
                return now.Month.ToString();
            case CurrentTime.Day:
                return now.Day.ToString();
            case CurrentTime.Hour:
                return now.Hour.ToString();
            case CurrentTime.Minute:
                return now.Minute.ToString();
            case CurrentTime.Second:
                return now.Second.ToString();
            case CurrentTime.Millisecond:
                return now.Millisecond.ToString();
            case CurrentTime.Date:
                return now.ToString("yyyy-MM-dd");
            default:
                return now.ToString("HH:mm:ss");
        }
    }
    /// <summary>
    /// 今天是一年中的第几天 (1 to 366)
    /// </summary>
    public static int getTodayOfYear()
    {
        return DateTime.Now.DayOfYear;
    }
    /// <summary>
    /// "HH:mm:ss" to seconds since midnight, e.g. "01:02:03" gives 3723.
    /// </summary>
    public static int ConvertToSecond(string time)
    {
        string[] parts = time.Split(':');
        return int.Parse(parts[0]) * 3600 + int.Parse(parts[1]) * 60 + int.Parse(parts[2]);
    }
    /// <summary>
    /// Seconds to "mm:ss", e.g. 599 gives "09:59".
    /// </summary>
    public static string ConvertToString(int seconds)
    {
        return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
    }
}
