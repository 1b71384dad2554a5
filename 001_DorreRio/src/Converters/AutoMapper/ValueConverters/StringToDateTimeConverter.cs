/*
 * AutoMapper value converter that reads text as a nullable date-time.
 */
using AutoMapper;
using DorreRio.Helpers;
using System;

namespace DorreRio.Converters.AutoMapper.ValueConverters
{
    public class StringToDateTimeConverter : IValueConverter<string, DateTime?>
    {
        public DateTime? Convert(string source, ResolutionContext context)
        {
            if (string.IsNullOrEmpty(source))
            {
                return null;
            }

            // Parses with the current culture; unparseable text gives default(DateTime), not null,
            // because the conditional is typed DateTime.
            return DateTime.TryParse(source, out var result) ? result : default;
        }
    }
}
