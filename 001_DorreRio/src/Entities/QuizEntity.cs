/*
 * One quiz question held per user. It stores four options, the correct answer, the attempted
 * option, a title and description, and a start and end time.
 */
using SQLite;
using System;

namespace DorreRio.Entities
{
    [Table("Quiz")]
    public class QuizEntity
    {
        [PrimaryKey]
        [AutoIncrement]
        public int? QuizId { get; set; }

        /// <summary>
        /// EmailAddress and QuizCode together form UK_Email_Quiz, so each user holds a given quiz
        /// code only once.
        /// </summary>
        [Indexed(Name = "UK_Email_Quiz", Order = 1, Unique = true)]
        public string EmailAddress { get; set; }

        [Indexed(Name = "UK_Email_Quiz", Order = 2, Unique = true)]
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
        /// The start and end times are stored as given, and nothing here checks that the start
        /// comes before the end.
        /// </summary>
        public DateTime StartDateTime { get; set; }
        public DateTime EndDateTime { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
        public DateTime CalculatedUpdatedAt { get; set; }
    }
}
