/*
 * Turns a CheckBox's CheckedChangedEventArgs into its new checked bool so the event can feed a
 * command or binding; input of any other type throws ArgumentException.
 */
using System;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class CheckedChangedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var args = value as CheckedChangedEventArgs;

            if (!(value is CheckedChangedEventArgs))
            {
                throw new ArgumentException("Expected TappedEventArgs as CheckedChangedEventArgs", nameof(value));
            }

            return args.Value;
        }

        /// <summary>
        /// One-way only: converting back throws NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
