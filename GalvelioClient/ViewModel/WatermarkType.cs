using System.Security.Cryptography;
using System.Windows;

namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// String codes matching ConfAuxProperties.watermark. "3" means both the apparent and the
    /// concealed watermark are on.
    /// </summary>
    public class WatermarkType
    {
        /// <summary>
        /// 未开启
        /// </summary>
        public const string NotOpen = "0";

        /// <summary>
        /// 明文
        /// </summary>
        public const string Apparent = "1";

        /// <summary>
        /// 密文
        /// </summary>
        public const string Concealed = "2";

        /// <summary>
        /// 同时开启明文和密文
        /// </summary>
        public const string ApparentConcealed = "3";
    }
}
