using System;
using GalvelioClient.ViewModel;
using GalvelioClient.ViewModel.Data;
using VellaLix.Module.RestAPI;
using VellaLix.Service.Types;

namespace GalvelioClient.Service
{
    /// <summary>
    /// The signed-in account's settings, and what its server configures.
    /// </summary>
    public class ConfigService
    {
        private static readonly Lazy<ConfigService> Lazy = new Lazy<ConfigService>(() => new ConfigService());

        public static ConfigService GetService()
        {
            return Lazy.Value;
        }

        public LocalSetting LocalSetting
        {
            get { return StringDbManager.GetInstance().GetLocalSetting(AccountService.GetService().LoginResponse?.indentity); }
        }

        /// <summary>
        /// As sign-in gives it; null when it gives none.
        /// </summary>
        public EopCustomizedConfig EopCustomizedConfig
        {
            get { return AccountService.GetService().LoginResponse?.eopCustomizedConfig; }
        }

        public EnterpriseConfig EnterpriseConfig
        {
            get { return AccountService.GetService().LoginResponse?.enterpriseConfig; }
        }
    }
}
