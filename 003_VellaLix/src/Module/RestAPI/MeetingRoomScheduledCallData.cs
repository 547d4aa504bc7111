namespace VellaLix.Module.RestAPI
{
    /// <summary>
    /// A scheduled meeting; empty when there is none.
    /// </summary>
    public class MeetingRoomScheduledCallData
    {
        public string conferenceNumber;
    }
}
