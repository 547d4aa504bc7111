namespace VellaLix.Module.RestAPI
{
    /// <summary>
    /// A scheduled meeting; empty when there is none.
    /// </summary>
    public class MeetingRoomScheduledCallData
    {
        public string conferenceNumber;
        /// <summary>
        /// The start, in milliseconds since the Unix epoch.
        /// </summary>
        public long startTime;
    }
}
