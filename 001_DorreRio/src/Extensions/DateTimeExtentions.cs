using System;

namespace DorreRio.Extensions
{
    public static class DateTimeExtentions
    {
        public static long ToUnixEpochSeconds(this DateTime datetime)
        {
            var utc1980 = new DateTime(1970, 1, 1).Ticks;
            var utcDateTime = datetime.Kind == DateTimeKind.Local ? datetime.ToUniversalTime() : datetime;
            return (utcDateTime.Ticks - utc1980) / TimeSpan.TicksPerSecond;
        }
    }
}
