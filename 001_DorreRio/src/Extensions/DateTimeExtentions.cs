using System;

namespace DorreRio.Extensions
{
    public static class DateTimeExtentions
    {
        public static long ToUnixEpochSeconds(this DateTime datetime)
        {
            var utc1980 = new DateTime(1970, 1, 1).Ticks;
            return (datetime.Ticks - utc1980) * 100;
        }
    }
}
