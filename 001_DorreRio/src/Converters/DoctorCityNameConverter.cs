/*
 * Shows a DoctorCityDto as its City text, and shows null or a value of any other type as an empty
 * string.
 */
using DorreRio.Models.Dtos;
using System;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DoctorCityNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var doctorCity = value as DoctorCityDto;
            return doctorCity == null ? "" : doctorCity.City;
        }

        /// <summary>
        /// Converting back does not rebuild a DTO and returns an empty string.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }
}
