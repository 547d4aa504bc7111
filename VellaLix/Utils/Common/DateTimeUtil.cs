using System;

namespace VellaLix.Utils.Common
{
    public class DateTimeUtil
    {
        /// <summary>
        /// Milliseconds since the Unix epoch.
        /// </summary>
        public static long CurrentTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
