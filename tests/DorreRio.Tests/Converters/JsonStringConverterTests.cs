/*
 * Checks the string-tolerant JSON converters by wrapping each raw JSON value in a one-property
 * object and deserializing it with options that hold only the converter under test. Each test pins
 * how a converter treats native tokens, quoted text, empty strings and null, for the plain type
 * and for its nullable form.
 */
using System;
using System.Globalization;
using System.Text.Json;
using LanriZa.JsonConverters;
using Xunit;

namespace DorreRio.Tests.Converters
{
    public class JsonStringConverterTests
    {
        private class Box<T>
        {
            public T V { get; set; }
        }

        /// <summary>
        /// The json argument is spliced in raw as {"V":json}, so it must already be a complete JSON
        /// token, with quotes included for text.
        /// </summary>
        private static T Read<T>(string json, JsonSerializerOptions options) =>
            JsonSerializer.Deserialize<Box<T>>("{\"V\":" + json + "}", options).V;

        /// <summary>
        /// Fresh options for each call, so a converter added for one test never affects another
        /// test's reads.
        /// </summary>
        private static JsonSerializerOptions With(System.Text.Json.Serialization.JsonConverter converter)
        {
            var options = new JsonSerializerOptions();
            options.Converters.Add(converter);
            return options;
        }

        [Fact]
        public void Boolean_reads_tokens_numbers_and_text_forms()
        {
            var o = With(new JsonStringBooleanConverter());
            Assert.True(Read<bool>("true", o));
            Assert.True(Read<bool>("1", o));
            // Among numbers only 1 reads as true; 2 gives false rather than an error.
            Assert.False(Read<bool>("2", o));
            // Padded, capitalised text still reads as true, so surrounding spaces are ignored.
            Assert.True(Read<bool>("\" Yes \"", o));
            Assert.True(Read<bool>("\"t\"", o));
            Assert.False(Read<bool>("\"maybe\"", o));
            // For bool, unknown and empty text both fall back to false, but for bool? empty text
            // and null give null, which keeps a missing value apart from an explicit no.
            Assert.False(Read<bool>("\"\"", o));
            Assert.False(Read<bool>("null", o));
            Assert.Null(Read<bool?>("\"\"", o));
            Assert.Null(Read<bool?>("null", o));
            Assert.False(Read<bool?>("\"no\"", o));
            // Writing a null bool? produces a JSON null.
            Assert.Equal("{\"V\":null}", JsonSerializer.Serialize(new Box<bool?>(), o));
        }

        [Fact]
        public void Numbers_read_from_numbers_text_empty_and_null()
        {
            var i = With(new JsonStringIntConverter());
            Assert.Equal(42, Read<int>("42", i));
            Assert.Equal(42, Read<int>("\"42\"", i));
            // Empty text gives the type's default, 0, for int and null for int?.
            Assert.Equal(0, Read<int>("\"\"", i));
            Assert.Null(Read<int?>("\"\"", i));
            Assert.Null(Read<int?>("null", i));
            // Text that is not a number still throws FormatException instead of falling back to 0.
            Assert.Throws<FormatException>(() => Read<int>("\"4x\"", i));

            var d = With(new JsonStringDoubleConverter());
            Assert.Equal(2.5, Read<double>("2.5", d));
            Assert.Equal(2.5, Read<double>("\"2.5\"", d));
            Assert.Equal(0, Read<double>("\"\"", d));
            Assert.Null(Read<double?>("null", d));
            // Under de-DE the comma is the decimal separator, yet "2.5" must still read as 2.5;
            // the finally restores the culture so later tests are unaffected.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, Read<double>("\"2.5\"", d));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Guid_and_DateTime_read_text_and_keep_missing_values_null()
        {
            var id = Guid.NewGuid();
            var g = With(new JsonStringGuidConverter());
            Assert.Equal(id, Read<Guid>("\"" + id + "\"", g));
            // Empty text gives Guid.Empty for Guid and null for Guid?.
            Assert.Equal(Guid.Empty, Read<Guid>("\"\"", g));
            Assert.Null(Read<Guid?>("\"\"", g));
            Assert.Null(Read<Guid?>("null", g));

            var t = With(new JsonStringDateTimeConverter());
            // The expected value is parsed from the same text under the current culture, so the
            // check does not hard-code a fixed instant.
            var expected = DateTime.Parse("2024-03-05T10:20:30", CultureInfo.CurrentCulture);
            Assert.Equal(expected, Read<DateTime>("\"2024-03-05T10:20:30\"", t));
            Assert.Equal(default(DateTime), Read<DateTime>("\"\"", t));
            Assert.Null(Read<DateTime?>("null", t));
            // A round trip: the value written by the converter must read back unchanged.
            Assert.Equal(expected, Read<DateTime>(JsonSerializer.Serialize(expected, t), t));
        }
    }
}
