/*
 * Binding converter that takes a slider's value-changed event argument and returns the new value
 * as a boxed double, working in one direction only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class SliderValueChangedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, null included, throws ArgumentException.
            if (!(value is ValueChangedEventArgs))
            {
                throw new ArgumentException("Expected eventArgs as ValueChangedEventArgs", "value");
            }

            // The cast cannot fail here because the type test above has already passed.
            var eventArgs = (ValueChangedEventArgs)value;
            return eventArgs.NewValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
