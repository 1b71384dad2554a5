/*
 * AutoMapper value converter that reads text as a nullable int.
 */
using AutoMapper;
using DorreRio.Helpers;
using System;

namespace DorreRio.Converters.AutoMapper.ValueConverters
{
    public class StringToIntConverter : IValueConverter<string, int?>
    {
        public int? Convert(string source, ResolutionContext context)
        {
            if (string.IsNullOrEmpty(source))
            {
                return null;
            }

            // Null or empty text has already returned null above; unparseable text such as "12.5",
            // or a value out of int range, gives 0.
            return int.TryParse(source, out var result) ? result : 0;
        }
    }
}
