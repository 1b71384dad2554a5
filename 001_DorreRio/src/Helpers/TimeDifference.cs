/*
 * Formats how long ago a date was as a phrase, measured against the app's calculated current time
 * rather than the device clock.
 */
using DorreRio.Bootstrap;
using DorreRio.Services;
using System;

namespace DorreRio.Helpers
{
    public static class TimeDifference
    {
        public static string ToTimeElapsed(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
            {
                return "Never";
            }
            else
            {
                return GetElapsedTimeString(dateTime.Value);
            }
        }


        public static string ToTimeElapsed(this DateTime dateTime)
        {
            // The default DateTime stands for a value never set, like null in the nullable
            // overload.
            if (dateTime == default(DateTime))
            {
                return "Never";
            }
            else
            {
                return GetElapsedTimeString(dateTime);
            }
        }

        private static string GetElapsedTimeString(DateTime dateTime)
        {
            var dtNow = AppContainer.Resolve<AppTimeManagementService>().GetCalculatedDateTime();
            TimeSpan elapsedTime = new TimeSpan(dtNow.Ticks - dateTime.Ticks);
            // Thresholds use the absolute gap, so a future time also falls into an "ago" phrase.
            double delta = Math.Abs(elapsedTime.TotalSeconds);

            if (delta < 60)
            {
                return elapsedTime.Seconds == 1 ? "one second ago" : elapsedTime.Seconds + " seconds ago";
            }
            if (delta < 60 * 2)
            {
                return "a minute ago";
            }
            if (delta < 45 * 60)
            {
                return elapsedTime.Minutes + " minutes ago";
            }
            if (delta < 90 * 60)
            {
                return "an hour ago";
            }
            if (delta < 24 * 60 * 60)
            {
                // Shows the Hours component, so 5 h 20 min gives "5 hours ago".
                return elapsedTime.Hours + " hours ago";
            }
            if (delta < 48 * 60 * 60)
            {
                return "yesterday";
            }
            if (delta < 30 * 24 * 60 * 60)
            {
                return elapsedTime.Days + " days ago";
            }
            if (delta < (long)12 * 30 * 24 * 60 * 60)
            {
                // Counts whole 30-day months, so 75 days gives "2 months ago".
                int months = Convert.ToInt32(Math.Floor((double)elapsedTime.Days / 30));
                return months <= 1 ? "one month ago" : months + " months ago";
            }
            else
            {
                // Counts whole 365-day years; 360 to 364 days floor to 0 and still read "one year
                // ago", while 800 days give "2 years ago".
                int years = Convert.ToInt32(Math.Floor((double)elapsedTime.Days / 365));
                return years <= 1 ? "one year ago" : years + " years ago";
            }
        }
    }
}
