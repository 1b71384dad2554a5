/*
 * Wraps a DateTime with a count and a Title whose level of detail follows DateListType, which
 * defaults to Month.
 */
using System;

namespace DorreRio.Models
{
    public class DateList
    {
        public DateListType DateListType { get; set; } = DateListType.Month;

        public string Title
        {
            get
            {
                // Date gives a two-digit day, full month name and four-digit year; Month drops the
                // day; Year keeps only the year. Month names follow the current culture. Any enum
                // value outside the three leaves the empty string.
                var result = string.Empty;

                if (DateListType == DateListType.Date)
                {
                    result = $"{DateTime:dd MMMM yyyy}";
                }
                else if (DateListType == DateListType.Month)
                {
                    result = $"{DateTime:MMMM yyyy}";
                }
                else if (DateListType == DateListType.Year)
                {
                    result = $"{DateTime:yyyy}";
                }

                return result;
            }
        }
        public DateTime DateTime { get; set; }
        public int Count { get; set; }
        public string Temp { get; set; }

        public DateList() { }
        public DateList(DateTime dateTime)
        {
            DateTime = dateTime;
        }

    }
}
