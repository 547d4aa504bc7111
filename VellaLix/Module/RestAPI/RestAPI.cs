namespace VellaLix.Module.RestAPI
{
    /// <summary>
    /// The signed-in session: loginData is null until sign-in succeeds.
    /// </summary>
    public class RestAPI
    {
        public LoginResponse loginData;
    }
}
