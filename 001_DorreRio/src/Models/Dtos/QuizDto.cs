/*
 * Holds one quiz question for a user: code, question text, four options, the correct answer, the
 * option attempted, and creation and update times.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class QuizDto
    {
        public int? QuizId { get; set; }

        public string EmailAddress { get; set; }

        public string QuizCode { get; set; }

        public string Question { get; set; }

        public string Opt1 { get; set; }

        public string Opt2 { get; set; }

        public string Opt3 { get; set; }

        public string Opt4 { get; set; }

        /// <summary>
        /// Correct and AttemptedOption are both plain strings, and nothing here ties them to
        /// Opt1–Opt4 or compares them.
        /// </summary>
        public string Correct { get; set; }

        public string AttemptedOption { get; set; }

        /// <summary>
        /// CreatedAt is text, while UpdatedAt and CalculatedUpdatedAt are DateTimes.
        /// </summary>
        public string CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }

        public DateTime CalculatedUpdatedAt { get; set; }
    }
}
