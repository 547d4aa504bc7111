namespace VellaLix.Service.Types
{
    /// <summary>
    /// The server the client talks to, as saved in the local store.
    /// </summary>
    public class DBAddressInfo
    {
        public string mServerAddress;
        public int mHttpPort;
        public int mHttpsPort;
        public string mDisplayAddress;
        public bool hadReplaceDomain;
        public bool isUserAssignDomain;
        public bool isInDefaultPartition;
    }
}
