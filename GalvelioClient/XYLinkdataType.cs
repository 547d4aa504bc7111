using System;

namespace GalvelioClient
{
    /// <summary>
    /// Call mode
    /// </summary>
    public enum UICallSessionMode
    {
        /// <summary>
        /// Call session modes for the UI layer.
        /// </summary>
        CallOnly=0,
        GalvelioLive=1
    }

    /// <summary>
    /// Create Call Session Type
    /// </summary>
    public enum UIDialType
    {
        ContentOnly = 0,
        MediaOnly = 1,
        AudioVideo = 2,
        /// <summary>
        /// Values are fixed explicitly, so existing numbers should not be reordered if these are
        /// stored or passed across.
        /// </summary>
        MeetingOnly = 3
    }
    /// <summary>
    /// Dual stream selection type
    /// </summary>
    public enum UIDualStreamSharingType
    {
        Screen = 0,     // Screen Sharing
        Camera = 1,     // Camera mode
        MediaLocal = 2,  // Local media content
        MediaUrl = 3,  // Online media content
    }
}
