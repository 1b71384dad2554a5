/*
 * Converts 12-hour clock strings such as "1:15 PM" to a time-of-day TimeSpan, and back.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Helpers
{
    public class StringToTimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return TimeSpan.Zero;
            }
            var arr = ((string)value).Split(new[] { ':', ' ' });
            // Splitting on ':' and space must give hour, minute and AM/PM; any other shape yields
            // zero.
            if (arr.Length != 3)
            {
                return new TimeSpan();
            }
            if (arr[2].ToLower() == "pm")
            {
                var tmpHours = int.Parse(arr[0]) + 12;
                // 12 PM stays 12, so "12:30 PM" gives 12:30 and "1:15 pm" gives 13:15.
                arr[0] = tmpHours == 24 ? "12" : tmpHours.ToString();
            }
            else if (arr[2].ToLower() == "am" && int.Parse(arr[0]) == 12)
            {
                // 12 AM becomes hour 0, so "12:05 AM" gives 00:05.
                arr[0] = "00";
            }
            return TimeSpan.Parse(arr[0] + ":" + arr[1]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var dt = DateTime.Today;
            dt = dt.Add((TimeSpan)value);
            // Uses the current culture's AM/PM designators, so 13:15 becomes "01:15 PM" under
            // en-US.
            return dt.ToString("hh:mm tt");
        }
    }
}
