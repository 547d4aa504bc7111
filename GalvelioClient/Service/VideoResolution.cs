/*
 * Six resolution steps in ascending order, so their numeric values rise with size.
 */
using GalvelioClient.Common;
using WinXYSDK;

namespace GalvelioClient.Service
{
    public enum VideoResolution
    {
        P90,
        P180,
        P360,
        P720,
        P1080,
        P2160
    }
}
