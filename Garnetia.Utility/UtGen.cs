using System;

namespace Garnetia.Utility
{
    public static class UtGen
    {
        public static string ConvertToTime(double milliseconds)
        {
            double hours, minutes, seconds;

            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
            hours = Math.Truncate(span.TotalHours);
            milliseconds -= (3600000f * hours);
            
            TimeSpan span1 = TimeSpan.FromMilliseconds(milliseconds);
            minutes = Math.Truncate(span1.TotalMinutes);
            milliseconds -= (60000 * minutes);

            TimeSpan span2 = TimeSpan.FromMilliseconds(milliseconds);
            seconds = Math.Truncate(span2.TotalSeconds); 
            
            return string.Format("{0:00}:{1:00}:{2:00}", hours,minutes,seconds);

        }

        public static double ConvertMsToHours(double milliseconds)
        {
            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
            return Math.Truncate(span.TotalHours);
        }

        public static double ConvertMsToMinutes(double milliseconds)
        {
            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
            return Math.Truncate(span.TotalMinutes);
        }

        public static double ConvertMsToSeconds(double milliseconds)
        {
            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
            return Math.Truncate(span.TotalSeconds);
        
        }

    }
}
