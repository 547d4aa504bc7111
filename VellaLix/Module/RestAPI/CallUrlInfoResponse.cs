namespace VellaLix.Module.RestAPI
{
    /// <summary>
    /// What a dialled number resolves to: the URL the SDK calls, and the peer's name.
    /// </summary>
    public class CallUrlInfoResponse
    {
        public string callUrl;
        public string number;
        public string displayName;
    }
}
