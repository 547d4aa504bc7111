/*
 * Data holder with a single public string field, finsh.
 */
namespace VellaLix.Module.RestAPI
{
    public class UploadUpgradeFile
    {
        public string finsh;
    }
}
