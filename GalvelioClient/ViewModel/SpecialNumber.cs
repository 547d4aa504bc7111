/*
 * Groups three service numbers as string constants, so callers share one spelling of each.
 */
namespace GalvelioClient.ViewModel
{
    /// <summary>
    /// 运营号码
    /// </summary>
    public class SpecialNumber
    {
        public const string Service188 = "188188";

        public const string Service288 = "288288";

        public const string Service400100 = "400100";
    }
}
