using System;
using UnityEngine;

/// <summary>
/// A time of day to the second. Subtraction wraps around midnight.
/// </summary>
[Serializable]
public struct TimeStamp
{
    public int hour;
    public int minute;
    public int second;

    public static readonly TimeStamp Zero = new TimeStamp(0, 0, 0);

    public TimeStamp(int hour, int minute, int second)
    {
        this.hour = hour;
        this.minute = minute;
        this.second = second;
    }

    public int TimeInSeconds
    {
        get { return hour * 3600 + minute * 60 + second; }
    }

    public static TimeStamp FromSeconds(int seconds)
    {
        seconds = (seconds % 86400 + 86400) % 86400;
        return new TimeStamp(seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    public static TimeStamp operator -(TimeStamp a, TimeStamp b)
    {
        return FromSeconds(a.TimeInSeconds - b.TimeInSeconds);
    }

    public static bool operator ==(TimeStamp a, TimeStamp b)
    {
        return a.TimeInSeconds == b.TimeInSeconds;
    }

    public static bool operator !=(TimeStamp a, TimeStamp b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is TimeStamp && this == (TimeStamp)obj;
    }

    public override int GetHashCode()
    {
        return TimeInSeconds;
    }
}

/// <summary>
/// The game's clock. Run is called once a frame: with realTime it follows the machine's clock,
/// otherwise a whole 24-hour day passes in secondsInADay seconds of scaled time.
/// </summary>
public static class WorldClock
{
    static bool useRealTime;
    static float dayLength = 86400;
    static double seconds;

    public static void SetUp(bool realTime, int secondsInADay, TimeStamp start)
    {
        useRealTime = realTime;
        dayLength = secondsInADay;
        seconds = start.TimeInSeconds;
    }

    public static void Run()
    {
        if (useRealTime)
        {
            seconds = DateTime.Now.TimeOfDay.TotalSeconds;
        }
        else
        {
            seconds = (seconds + Time.deltaTime * 86400.0 / dayLength) % 86400;
        }
    }

    public static float CurrentTimeInSeconds
    {
        get { return (float)seconds; }
    }

    public static TimeStamp CurrentTime
    {
        get { return TimeStamp.FromSeconds((int)seconds); }
    }
}
