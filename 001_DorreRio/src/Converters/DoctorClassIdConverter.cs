/*
 * Reduces a bound DoctorClassDto to its ClassId, and turns null or a value of any other type into
 * an empty string.
 */
using System;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DoctorClassIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var doctorClass = value as DoctorClassDto;
            if (doctorClass == null) return "";
            return doctorClass.ClassId;
        }

        /// <summary>
        /// The reverse direction returns an empty string whatever it receives, so no DTO is
        /// rebuilt.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
