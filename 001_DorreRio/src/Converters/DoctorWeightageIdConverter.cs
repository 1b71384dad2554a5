/*
 * Binding converter that turns a weightage DTO into its WeightageId; the reverse direction returns
 * an empty string whatever it receives.
 */
using System;
using System.Globalization;
using DorreRio.Dependencies;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DoctorWeightageIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var weightageDto = value as DoctorWeightageDto;
            // Anything that is not a DoctorWeightageDto, null included, becomes an empty string.
            return weightageDto == null ? "" : weightageDto.WeightageId;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "";
        }
    }
}
