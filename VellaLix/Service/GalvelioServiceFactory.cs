using VellaLix.Service.Implement;

namespace VellaLix.Service
{
    public class GalvelioServiceFactory
    {
        private static readonly object Lock = new object();
        private static GalvelioService service;

        /// <summary>
        /// The one service of the process, made on first use.
        /// </summary>
        public static GalvelioService getGalvelioService()
        {
            lock (Lock)
            {
                if (service == null)
                {
                    service = new GalvelioService();
                }
                return service;
            }
        }
    }
}
