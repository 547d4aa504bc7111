// Stand-in for the vendor's native video SDK (see README): only the types and members the
// client uses. No media is captured, encoded, sent or rendered.
using System.Windows;
using System.Windows.Controls;

namespace WinXYSDK
{
    public enum MediaDevTypeManaged
    {
        MEDIA_DEV_VIDEO_IN
    }

    public enum MediaDevEventManaged
    {
        MEDIA_DEV_CHANGED
    }

    public enum VideoCaptureOrdinalManaged
    {
        VID_CAP_PRIMARY,
        VID_CAP_SECONDARY
    }

    public class MediaDevInfoManaged
    {
        public string devFriendlyName;
        public string symbolicLink;
    }

    public class ChooseDevParamManaged
    {
        public MediaDevTypeManaged devType;
        public string symbolicLink;
        public VideoCaptureOrdinalManaged vidCapOrdinal;
    }

    public enum AVSessionTypeManaged
    {
        LAYOUT_AVSESSION_TYPE_PEOPLE,
        LAYOUT_AVSESSION_TYPE_CONTENT
    }

    public enum LayoutVideoStateManaged
    {
        LAYOUT_VIDEO_STATE_RECEIVED,
        LAYOUT_VIDEO_STATE_NODETECTOR
    }

    public class UILayoutResultElementManaged
    {
        public AVSessionTypeManaged sessionType;
        public LayoutVideoStateManaged layoutState;
        public int feccOri;
    }

    public class UILayoutResultManaged
    {
        public UILayoutResultElementManaged[] layoutInfos = new UILayoutResultElementManaged[0];
    }

    public class SessionInfoManaged
    {
        public AVSessionTypeManaged sessionType;
        public uint endpointCount;
    }

    public class ConfInfoManaged
    {
        public uint displayableEpCount;
        public SessionInfoManaged[] sessionInfos = new SessionInfoManaged[0];
    }

    public class DetectResultDetailManaged
    {
        public int setBandwidth;
        public int lostRate;
        public int jitter;
        public int rtt;
        public int missorder;
        public int pktNum;
    }

    public enum ContentStateManaged
    {
        ContentIdle,
        ContentReceiveAttempt
    }

    public class ContentStateInfoManaged
    {
        public ContentStateManaged contentState;
        public string restUrl;
        public string contentResourceId;
        public string contentKey;
    }

    /// <summary>
    /// The element a camera's video is drawn into; here it draws nothing.
    /// </summary>
    public class VideoHWND : FrameworkElement
    {
        /// <summary>
        /// Takes the element out of the border that holds it, so that it can be placed again.
        /// </summary>
        public void ResetParent()
        {
            Decorator holder = Parent as Decorator;
            if (holder != null)
            {
                holder.Child = null;
            }
        }
    }
}
