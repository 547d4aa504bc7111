namespace VellaLix.Module.RestAPI
{
    public class GlobalDefs
    {
        /// <summary>
        /// The public cloud's server address.
        /// </summary>
        public const string TorreRaZoneServerAddress = "cloud.videocloud.example";
    }
}
