namespace VellaLix.Service.Types
{
    public class DBCustomerInfo
    {
        /// <summary>
        /// Whether the share-code QR tip has been shown.
        /// </summary>
        public bool haveShowQR;
    }
}
