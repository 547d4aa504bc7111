namespace GalvelioClient.Model
{
    /// <summary>
    /// An entry of the media play list.
    /// </summary>
    public class MediaFileInfo
    {
    }
}
