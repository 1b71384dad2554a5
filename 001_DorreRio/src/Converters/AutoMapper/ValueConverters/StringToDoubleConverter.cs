/*
 * AutoMapper value converter that reads text as a nullable double: null or empty text gives null,
 * and unparseable text gives 0.
 */
using AutoMapper;
using DorreRio.Helpers;
using System;
using System.Globalization;

namespace DorreRio.Converters.AutoMapper.ValueConverters
{
    public class StringToDoubleConverter : IValueConverter<string, double?>
    {
        /// <summary>
        /// Float plus AllowThousands accepts signs, exponents and "," group separators, so
        /// "1,234.5" reads as 1234.5.
        /// </summary>
        public double? Convert(string source, ResolutionContext context)
        {
            if (string.IsNullOrEmpty(source))
            {
                return null;
            }

            // Parsing uses the invariant culture.
            return double.TryParse(source, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }
    }
}
