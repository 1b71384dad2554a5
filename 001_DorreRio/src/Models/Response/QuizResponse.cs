/*
 * Holds one quiz question for System.Text.Json. It has four text options, the correct one, the
 * option the user attempted, a title, a description and start and end times.
 */
using System;
using System.Text.Json.Serialization;

namespace DorreRio.Models.Response
{
    public class QuizResponse
    {
        /// <summary>
        /// The userEmail key fills EmailAddress.
        /// </summary>
        [JsonPropertyName("userEmail")]
        public string EmailAddress { get; set; }

        [JsonPropertyName("quizCode")]
        public string QuizCode { get; set; }

        public string Question { get; set; }

        public string Opt1 { get; set; }

        public string Opt2 { get; set; }

        public string Opt3 { get; set; }

        public string Opt4 { get; set; }

        public string Correct { get; set; }

        public string AttemptedOption { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Non-nullable, so a quiz without these times reads as DateTime.MinValue.
        /// </summary>
        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }

        [JsonPropertyName("createdAt")]
        public DateTime CreatedAt { get; set; }
    }
}
