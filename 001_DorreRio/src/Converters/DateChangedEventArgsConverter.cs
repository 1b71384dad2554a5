/*
 * Turns a DatePicker's DateChangedEventArgs into the newly picked DateTime so the event can feed a
 * command or binding; any other input throws ArgumentException, and converting back throws
 * NotSupportedException.
 */
using System;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class DateChangedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var eventArgs = value as DateChangedEventArgs;

            if (!(value is DateChangedEventArgs))
            {
                throw new ArgumentException("Expected TappedEventArgs as DateChangedEventArgs", nameof(value));
            }

            return eventArgs.NewDate;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
