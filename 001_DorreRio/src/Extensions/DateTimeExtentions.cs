/*
 * Converts a DateTime to whole seconds since 1970-01-01, so 00:01:30 on that day gives 90.
 */
using System;

namespace DorreRio.Extensions
{
    public static class DateTimeExtentions
    {
        public static long ToUnixEpochSeconds(this DateTime datetime)
        {
            var unixEpoch = new DateTime(1970, 1, 1).Ticks;
            // Local values are shifted to UTC first, and Utc and Unspecified values are used as
            // they are.
            var utcDateTime = datetime.Kind == DateTimeKind.Local ? datetime.ToUniversalTime() : datetime;
            return (utcDateTime.Ticks - unixEpoch) / TimeSpan.TicksPerSecond;
        }
    }
}
