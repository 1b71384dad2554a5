/*
 * Pairs a user email with a server date-time and a long ElapsedRealtime count.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class ServerTimeDto
    {
        public string EmailAddress { get; set; }

        public DateTime ServerDateTime { get; set; }

        public long ElapsedRealtime { get; set; }
    }
}
