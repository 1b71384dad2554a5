/*
 * Binding converter that turns a specialty DTO into its SpecialtyId; the reverse direction returns
 * an empty string whatever it receives.
 */
using System;
using System.Globalization;
using DorreRio.Dependencies;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DoctorSpecialtyIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var specialtyDto = value as DoctorSpecialtyDto;
            // Anything that is not a DoctorSpecialtyDto, null included, becomes an empty string.
            return specialtyDto == null ? "" : specialtyDto.SpecialtyId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "";
        }
    }
}
