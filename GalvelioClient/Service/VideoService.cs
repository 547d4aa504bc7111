using System;
using VellaLix.Service;
using WinXYSDK;

namespace GalvelioClient.Service
{
    public class VideoService
    {
        private static readonly Lazy<VideoService> Lazy = new Lazy<VideoService>(() => new VideoService());

        public static VideoService GetService()
        {
            return Lazy.Value;
        }

        /// <summary>
        /// Whether the local preview is shown mirrored.
        /// </summary>
        public bool IsLocalPreviewFlip { get; set; }

        /// <summary>
        /// The cameras the media engine offers now.
        /// </summary>
        public MediaDevInfoManaged[] GetVideoCaptureDevList()
        {
            return GalvelioServiceFactory.getGalvelioService().GetVideoCaptureDevList();
        }
    }
}
