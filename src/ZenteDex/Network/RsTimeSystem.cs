using System;

namespace ZenteDex.Network
{
    /// <summary>
    /// The game's clock: now in UTC, in local time and in the game's KST (UTC shifted by the same
    /// fixed 8 hours RsUtil.UnixTimeStampToKstTime adds, kind kept Utc), now as a millisecond Unix
    /// timestamp, and the bounds of a valid time (MinValue also stands for "not set").
    /// </summary>
    public static class RsTimeSystem
    {
        static readonly TimeSpan kstOffset = new TimeSpan(8, 0, 0);
        static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static readonly DateTime MinValue = DateTime.MinValue;
        public static readonly DateTime MaxValue = DateTime.MaxValue;

        public static DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }

        public static DateTime Now
        {
            get { return DateTime.Now; }
        }

        public static DateTime KstNow
        {
            get { return DateTime.UtcNow + kstOffset; }
        }

        public static long UnixTimestamp
        {
            get { return (long)(DateTime.UtcNow - epoch).TotalMilliseconds; }
        }
    }
}
