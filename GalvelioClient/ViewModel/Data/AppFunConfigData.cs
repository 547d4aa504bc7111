namespace GalvelioClient.ViewModel.Data
{
    /// <summary>
    /// The feature switches fixed at build time, as const fields; this build fixes none.
    /// </summary>
    public class AppFunConfigData
    {
    }
}
