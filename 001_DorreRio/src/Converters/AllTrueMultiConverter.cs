/*
 * Combines several bound values into one boolean for Xamarin.Forms multi-bindings, and gives true
 * only when every value is a bool set to true.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    public class AllTrueMultiConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null values array, or a target type that cannot take a bool, gives false instead
            // of throwing.
            if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
            {
                return false;
            }

            foreach (var value in values)
            {
                // Any entry that is not a bool, including null, counts as false, so {true, null}
                // gives false; an empty array skips the loop and gives true.
                if (value is bool boolValue)
                {
                    if (!boolValue)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // True is sent back as true to every source, while false or a non-bool value gives
            // null.
            if (value is bool boolValue && targetTypes.All(t => t.IsAssignableFrom(typeof(bool))))
            {
                return boolValue ? targetTypes.Select(t => (object)true).ToArray() : null;
            }

            return null;
        }
    }
}
