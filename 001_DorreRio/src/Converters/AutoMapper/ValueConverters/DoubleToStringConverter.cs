/*
 * AutoMapper value converter that writes a nullable double as text.
 */
using AutoMapper;
using System;
using System.Globalization;

namespace DorreRio.Converters.AutoMapper.ValueConverters
{
    public class DoubleToStringConverter : IValueConverter<double?, string>
    {
        public string Convert(double? source, ResolutionContext context)
        {
            if (!source.HasValue)
            {
                return null;
            }

            // The invariant culture gives a "." decimal point and no grouping, so 1234.5 becomes
            // "1234.5".
            return source?.ToString(CultureInfo.InvariantCulture);
        }
    }
}
