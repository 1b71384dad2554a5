/*
 * Binding converter that turns a style DTO into its StyleId; the reverse direction returns an
 * empty string whatever it receives.
 */
using System;
using System.Globalization;
using DorreRio.Dependencies;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DoctorStyleIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var styleDto = value as DoctorStyleDto;
            // Anything that is not a DoctorStyleDto, null included, becomes an empty string.
            return styleDto == null ? "" : styleDto.StyleId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "";
        }
    }
}
