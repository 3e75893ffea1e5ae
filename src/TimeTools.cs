using System;

public class TimeTools
{
    /// <summary>
    /// Unix time now, in milliseconds or in seconds.
    /// </summary>
    public static long GetCurrentTimestamp(bool isMillisecond)
    {
        DateTimeOffset now = DateTimeOffset.UtcNow;
        return isMillisecond ? now.ToUnixTimeMilliseconds() : now.ToUnixTimeSeconds();
    }
}
