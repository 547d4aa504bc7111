using System;

namespace VellaLix.Module.RestAPI
{
    /// <summary>
    /// The code others join the user's meeting room with, valid for storeDuration seconds from
    /// storedTime, the moment it arrived.
    /// </summary>
    public class ShareCodeInfo
    {
        public string shareCode;
        public long storeDuration;
        public DateTime? storedTime;
    }
}
