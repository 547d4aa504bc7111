using System;
using VellaLix.Module.RestAPI;
using VellaLix.Service;

namespace GalvelioClient.ViewModel.Data
{
    /// <summary>
    /// The signed-in account, as the service's session holds it.
    /// </summary>
    public class AccountService
    {
        private static readonly Lazy<AccountService> Lazy = new Lazy<AccountService>(() => new AccountService());

        public static AccountService GetService()
        {
            return Lazy.Value;
        }

        /// <summary>
        /// The sign-in answer; null until sign-in succeeds.
        /// </summary>
        public LoginResponse LoginResponse
        {
            get { return GalvelioServiceFactory.getGalvelioService().Session.loginData; }
        }

        public bool UserInEnterprise
        {
            get { return LoginResponse?.userInEnterprise ?? false; }
        }

        public bool IsUserLogined
        {
            get { return LoginResponse != null; }
        }
    }
}
