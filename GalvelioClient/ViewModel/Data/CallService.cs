using System;
using VellaLix.Module.RestAPI;

namespace GalvelioClient.ViewModel.Data
{
    /// <summary>
    /// The state of the next call and the call pages.
    /// </summary>
    public class CallService
    {
        private static readonly Lazy<CallService> Lazy = new Lazy<CallService>(() => new CallService());

        public static CallService GetService()
        {
            return Lazy.Value;
        }

        /// <summary>
        /// Whether the next call starts with the microphone, or the camera, off.
        /// </summary>
        public bool InCallMicMute { get; set; }

        public bool InCallVideoMute { get; set; }

        public bool NoCameraAvailable { get; set; }

        /// <summary>
        /// The page the share-centre player shows.
        /// </summary>
        public string ShareCenterUrl { get; set; }

        /// <summary>
        /// The HTML5 pages the signed-in user's server offers; empty before sign-in.
        /// </summary>
        public Html5Urls Html5Urls
        {
            get { return AccountService.GetService().LoginResponse?.html5Urls ?? new Html5Urls(); }
        }
    }
}
