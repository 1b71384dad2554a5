/*
 * Converts between a date and its schedule number within a month, where the number encodes both
 * weekday and occurrence. The first Monday to first Sunday get 1 to 7, and each later occurrence
 * of a weekday adds 7, so the second Tuesday is 9 and a fifth Sunday is 35. Both directions walk
 * the month day by day, counting occurrences per weekday, and stop at the matching day.
 */
using DorreRio.Bootstrap;
using DorreRio.Enums;
using DorreRio.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Helpers
{
    public class ScheduleNoToDateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // A null value yields DateTime's default value rather than null.
                return new DateTime();
            }
            var scheduleNo = (int)value;
            // May box a null DateTime? when no day in the month has that number.
            return GetDateTime(scheduleNo);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return GetScheduleNo((DateTime)value);
        }


        public DateTime? GetDateTime(int scheduleNo, Month? month = null)
        {
            // A given month is taken in the current calendar year; otherwise the month comes from
            // the app's calculated current time.
            var dtNow = month.HasValue ? new DateTime(DateTime.Now.Year, (int)month, 1) : AppContainer.Resolve<AppTimeManagementService>().GetCalculatedDateTime();
            var firstDayOfMonth = new DateTime(dtNow.Year, dtNow.Month, 1);
            var daysInMonth = DateTime.DaysInMonth(dtNow.Year, dtNow.Month);
            var schedules = new List<int>();
            var dt = firstDayOfMonth;
            // Indexed by DayOfWeek, with Sunday as 0, and each slot holds the number that its
            // weekday's next occurrence will receive.
            var days = new int[] { 7, 1, 2, 3, 4, 5, 6 }; //For SUN to SAT
            for (int i = 0; i < daysInMonth; i++)
            {
                var dayOfWeek = (int)dt.DayOfWeek;
                days[dayOfWeek] = days[dayOfWeek] + 7;
                // Reads the value from before the increment, so the first Sunday takes 7 and
                // leaves 14 for the second.
                var todayScheduleNo = days[dayOfWeek] - 7;
                if (scheduleNo == todayScheduleNo)
                {
                    return dt;
                }
                schedules.Add(todayScheduleNo);
                dt = dt.AddDays(1);
            }
            // No match, for instance 35 in a month with only four Sundays.
            return null;
        }

        public int GetScheduleNo(DateTime dt, Month? month = null)
        {
            var monthNo = month.HasValue ? (int)month : dt.Month;
            var firstDayOfMonth = new DateTime(dt.Year, monthNo, 1);
            var daysInMonth = DateTime.DaysInMonth(dt.Year, dt.Month);
            var schedules = new List<int>();
            var dtStart = firstDayOfMonth;
            var days = new int[] { 7, 1, 2, 3, 4, 5, 6 }; //For SUN to SAT
            for (int i = 0; i < daysInMonth; i++)
            {
                var dayOfWeek = (int)dtStart.DayOfWeek;
                days[dayOfWeek] = days[dayOfWeek] + 7;
                var todayScheduleNo = days[dayOfWeek] - 7;
                if (dtStart.Date == dt.Date)
                {
                    return todayScheduleNo;
                }
                schedules.Add(todayScheduleNo);
                dtStart = dtStart.AddDays(1);
            }
            // -1 when no scanned day equals dt's date.
            return -1;
        }
    }
}
