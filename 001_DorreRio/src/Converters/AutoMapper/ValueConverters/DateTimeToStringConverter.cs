/*
 * AutoMapper value converter that writes a nullable date-time as text in one fixed,
 * culture-independent layout.
 */
using System;
using System.Globalization;
using AutoMapper;

namespace DorreRio.Converters.AutoMapper.ValueConverters
{
    public class DateTimeToStringConverter : IValueConverter<DateTime?, string>
    {
        public string Convert(DateTime? source, ResolutionContext context)
        {
            if (!source.HasValue)
            {
                return null;
            }

            // The layout is a four-digit year, a 24-hour clock and whole seconds, with no offset.
            return source?.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
