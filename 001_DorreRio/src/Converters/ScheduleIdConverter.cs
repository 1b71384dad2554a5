/*
 * Binding converter that works only from target to source: Convert throws, while ConvertBack turns
 * a schedule-day DTO into its DayId.
 */
using System;
using System.Globalization;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class ScheduleIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var scheduleDay = value as DoctorScheduleDaysDto;
            // Anything that is not a DoctorScheduleDaysDto, null included, becomes an empty
            // string.
            return scheduleDay == null ? "" : scheduleDay.DayId;
        }
    }
}
