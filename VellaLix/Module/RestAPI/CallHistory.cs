namespace VellaLix.Module.RestAPI
{
    /// <summary>
    /// One entry of the user's call history on the server.
    /// </summary>
    public class CallHistory
    {
        public string number;
        public string displayName;
    }
}
