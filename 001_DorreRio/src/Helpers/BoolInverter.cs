/*
 * Binding converter that negates a bool in both directions, so two-way bindings write back the
 * inverted value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
namespace DorreRio.Helpers
{
    public class BoolInverter : IValueConverter
    {
        /// <summary>
        /// Unboxing throws if value is null or is not a bool.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
