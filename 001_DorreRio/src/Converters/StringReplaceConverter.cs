using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    /// <summary>
    /// Replaces text in the value's string form. The parameter is "old|new" (no "|" removes
    /// "old"); without a parameter the text passes unchanged.
    /// </summary>
    public class StringReplaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value?.ToString();
            var replacement = parameter as string;
            if (text == null || string.IsNullOrEmpty(replacement))
                return text;
            var parts = replacement.Split(new[] { '|' }, 2);
            return parts[0].Length == 0 ? text : text.Replace(parts[0], parts.Length > 1 ? parts[1] : string.Empty);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
