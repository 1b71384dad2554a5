/*
 * Binding converter that takes a map-click event argument and returns its Position; the reverse
 * direction is not supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DorreRio.Converters
{
    public class MapClickedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, null included, throws ArgumentException naming the value parameter.
            if (!(value is MapClickedEventArgs eventArgs))
            {
                throw new ArgumentException("Expected eventArgs as MapClickedEventArgs", "value");
            }
            return eventArgs.Position;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
