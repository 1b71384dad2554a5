/*
 * Binding converter that takes a text-changed event argument and returns the new text, working in
 * one direction only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class SearchTextChangedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any other value, null included, throws ArgumentException naming the value parameter.
            if (!(value is TextChangedEventArgs eventArgs))
            {
                throw new ArgumentException("Expected eventArgs as TextChangedEventArgs", "value");
            }
            return eventArgs.NewTextValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
