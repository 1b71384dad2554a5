/*
 * Pairs an integer value with a display name; the parameterless constructor leaves Value at 0 and
 * Name null.
 */
namespace DorreRio.Models
{
    public class FeedbackStatus
    {
        public int Value { get; set; }
        public string Name { get; set; }

        public FeedbackStatus()
        {

        }

        public FeedbackStatus(int value, string name)
        {
            Value = value;
            Name = name;
        }
    }
}
