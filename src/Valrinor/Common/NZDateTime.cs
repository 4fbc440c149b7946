using System;

namespace Valrinor.Common
{
    /// <summary>
    /// Times as the server counts them: milliseconds since 1970-01-01 UTC.
    /// </summary>
    internal static class NZDateTime
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long GetMilliSeconds(DateTime time)
        {
            return (long)(time.ToUniversalTime() - epoch).TotalMilliseconds;
        }
    }
}
