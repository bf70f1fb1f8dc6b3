/*
 * Turns the current UTC time into a whole number of seconds, stored as a long.
 */
using System;

public static class TimeUtilities
{
    // Seconds since 2017-01-01 UTC.
    public static long GetTotalSeconds2017()
    {
        return (long)(DateTime.UtcNow - new DateTime(2017, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }
}
