/*
 * Binding converter that takes a switch's toggled event argument and returns its new state as a
 * boxed bool, working in one direction only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class SwitchToggledEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, null included, throws ArgumentException.
            if (!(value is ToggledEventArgs))
            {
                throw new ArgumentException("Expected eventArgs as ToggledEventArgs", "value");
            }

            // The cast cannot fail here because the type test above has passed.
            var eventArgs = (ToggledEventArgs)value;
            return eventArgs.Value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
