/*
 * Binding converter that pulls the map position out of a map-click event argument, working in one
 * direction only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DorreRio.Converters
{
    public class MapClickedEventArgConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, null included, throws ArgumentException naming the value parameter.
            if (!(value is MapClickedEventArgs eventArgs))
            {
                throw new ArgumentException("Expected TappedEventArgs as MapClickedEventArgs", "value");
            }
            return eventArgs.Position;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
