/*
 * Holds an HTTP timeout, which is TimeSpan.Zero until assigned.
 */
using System;

namespace DorreRio.Models
{
    public class HttpOptions
    {
        public TimeSpan TimeOut { get; set; }
    }
}
