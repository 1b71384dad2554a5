/*
 * Reduces a bound DoctorDesignationDto to its DesignationId; null, or a value of another type,
 * becomes an empty string instead of throwing.
 */
using System;
using DorreRio.Models.Dtos;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DoctorDesignationIdConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var doctorDesignation = value as DoctorDesignationDto;
            if (doctorDesignation == null) return "";
            return doctorDesignation.DesignationId;
        }

        /// <summary>
        /// Converting back ignores its input and returns an empty string, so a two-way binding
        /// cannot restore the DTO.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
