/*
 * String helpers that shorten text to a maximum length and put a placeholder in place of blank
 * text.
 */
using System;
using System.Linq;

namespace DorreRio.Extensions
{
    public static class StringExtensions
    {
        public static string Truncate(this string text, int length)
        {
            return text.Length <= length ? text : text.Substring(0, length);
        }

        public static string ReplaceStringIfNull(this string str, string replaceStr = "--")
        {
            // Whitespace-only text counts as blank too, so "  " becomes "--".
            if (string.IsNullOrWhiteSpace(str))
            {
                return replaceStr;
            }
            return str;
        }

        public static string WithMaxLength(this string value, int maxLength)
        {
            // A null value yields an empty string, and "abcdef" with maxLength 3 gives "abc".
            return value?.Substring(0, Math.Min(value.Length, maxLength)) ?? string.Empty;
        }
    }
}
