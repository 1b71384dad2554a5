using System;
using System.Globalization;
using Xamarin.Forms;

namespace DorreRio.Converters
{
    /// <summary>
    /// Formats a DateTimeOffset (or DateTime) as text; the parameter, if given, is the format
    /// string (e.g. "hh:mmtt"). Back, parses the text into a DateTimeOffset.
    /// </summary>
    public class DateTimeOffsetToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var format = parameter as string;
            switch (value)
            {
                case DateTimeOffset dateTimeOffset:
                    return dateTimeOffset.ToString(format, culture);
                case DateTime dateTime:
                    return new DateTimeOffset(dateTime).ToString(format, culture);
                default:
                    return value?.ToString();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var format = parameter as string;
            return string.IsNullOrEmpty(format)
                ? DateTimeOffset.Parse(text, culture)
                : DateTimeOffset.ParseExact(text, format, culture);
        }
    }
}
