/*
 * Xamarin.Forms binding converter that shows a DoctorQualificationDto's QualificationId. Any other
 * value becomes an empty string.
 */
using DorreRio.Models.Dtos;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DoctorQualificationIdConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any non-DTO value fails the as-cast and displays as empty.
            if ((value as DoctorQualificationDto) is null)
            {
                return "";
            }

            var doctorQualification = (DoctorQualificationDto)value;
            return doctorQualification.QualificationId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Every value converts back to an empty string, never a DTO.
            return "";
        }

    }
}
