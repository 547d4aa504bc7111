/*
 * Wraps a folder info payload together with a result code and message.
 */
namespace GalvelioClient.ViewModel
{
    public class VodFolderData
    {
        public VodFolderinfo data { get; set; }

        public int code { get; set; }

        public string msg { get; set; }
    }
}
