/*
 * Takes the first selected item out of a SelectionChangedEventArgs so a selection event can pass
 * the item on as a value; input of any other type throws ArgumentException.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class CollectionItemTappedEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var args = value as SelectionChangedEventArgs;

            if (args is null)
            {
                throw new ArgumentException("Expected TappedEventArgs as SelectionChangedEventArgs", nameof(value));
            }
            // A null or empty selection gives null, which the receiver has to accept; with
            // multiple selection only the first item is returned.
            if (args.CurrentSelection is null || !args.CurrentSelection.Any())
            {
                return null;
            }
            return args.CurrentSelection.FirstOrDefault();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
