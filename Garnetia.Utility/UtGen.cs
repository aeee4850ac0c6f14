/*
 * Static helpers that turn a millisecond count into whole hours, minutes or seconds through
 * TimeSpan, always truncating any fraction.
 */
using System;

namespace Garnetia.Utility
{
    public static class UtGen
    {
        /// <summary>
        /// Takes the whole hours, subtracts them, then takes whole minutes from what is left, then
        /// seconds. For example, 3,725,500 ms gives 1 h and leaves 125,500 ms, which gives 2 min
        /// and leaves 5,500 ms, which gives 5 s, so the result is "01:02:05". The format only sets
        /// a minimum width, so 100 hours print as three digits.
        /// </summary>
        public static string ConvertToTime(double milliseconds)
        {
            double hours, minutes, seconds;

            TimeSpan span = TimeSpan.FromMilliseconds(milliseconds);
            hours = Math.Truncate(span.TotalHours);
            milliseconds -= (3600000f * hours);
            
            span = TimeSpan.FromMilliseconds(milliseconds);
            minutes = Math.Truncate(span.TotalMinutes);
            milliseconds -= (60000 * minutes);

            span = TimeSpan.FromMilliseconds(milliseconds);
            seconds = Math.Truncate(span.TotalSeconds); 
            
            return string.Format("{0:00}:{1:00}:{2:00}", hours,minutes,seconds);

        }

        /// <summary>
        /// Like the two below, this returns a total rather than a clock part: 3,725,500 ms gives 62
        /// from ConvertMsToMinutes.
        /// </summary>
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
