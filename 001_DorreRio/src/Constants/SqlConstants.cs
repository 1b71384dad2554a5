/*
 * strftime-style formats: a T-separated timestamp to the second, date, time, and year-month.
 */
namespace DorreRio.Constants
{
    public static class SqlConstants
    {
        public const string DateTime = "%Y-%m-%dT%H:%M:%S";
        public const string DateOnly = "%Y-%m-%d";
        public const string TimeOnly = "%H:%M:%S";
        public const string DateYearMonth = "%Y-%m";
    }
}
