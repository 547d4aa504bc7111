namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// One entry of the user's call history, as the server returns it.
    /// </summary>
    public class CallHistoryData
    {
        public string number { get; set; }

        public string displayName { get; set; }
    }
}
