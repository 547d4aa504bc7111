/*
 * Stores per-account settings and account status as JSON strings in the Galvelio service's common
 * string store. Each key is a prefix plus the identity, such as "LocalSetting_" + identity. A
 * lock-guarded singleton caches one LocalSetting, for the account read last. UpdateLocalSetting
 * writes straight to the store, and ResetLocalSetting drops the cache. GetLocalAppSetting creates
 * and saves a default on first read. Once per account, it also copies the camera and microphone
 * flags from the older LocalSetting record into the app setting and then marks the merge done.
 */
using log4net;
using VellaLix.Service;
using VellaLix.Utils.Common;

namespace GalvelioClient.ViewModel
{
   public class StringDbManager
    {
        private static readonly ILog Log = LogManager.GetLogger("StringDbManager");

        private static StringDbManager mInstance;
        private static readonly object Lock = new object();
        /// <summary>
        /// Every call takes the lock, so concurrent first calls still share one instance. The
        /// instance is created on the first call.
        /// </summary>
        public static StringDbManager GetInstance()
        {
            lock (Lock)
            {
                if (mInstance != null)
                    return mInstance;

                if (mInstance == null)
                {
                    mInstance = new StringDbManager();
                }
            }
            return mInstance;
        }

        /// <summary>
        /// Cache for one account only, identified by its account field.
        /// </summary>
        private VellaLix.Service.Types.LocalSetting localSetting = null;

        private StringDbManager()
        {
        }

        /// <summary>
        /// Reloads from the store when nothing is cached or the cache belongs to another account.
        /// DefaultSetting is kept when the stored string is empty or missing. An empty identity
        /// gets a fresh, uncached LocalSetting.
        /// </summary>
        public VellaLix.Service.Types.LocalSetting GetLocalSetting(string identity)
        {
            if (string.IsNullOrEmpty(identity))
            {
                Log.Error("account is null");
                return new VellaLix.Service.Types.LocalSetting();
            }

            if (this.localSetting == null || identity != this.localSetting?.account)
            {
                this.localSetting = VellaLix.Service.Types.LocalSetting.DefaultSetting();
                // When the factory returns no service, the ?. call gives null, which is handled
                // like nothing stored.
                var result = GalvelioServiceFactory.getGalvelioService()?.dbGetCommonStringInfo("LocalSetting_" + identity);
                if (!string.IsNullOrEmpty(result))
                {
                    this.localSetting = JsonUtil.toObject<VellaLix.Service.Types.LocalSetting>(result);
                }
            }

            return this.localSetting;
        }

        public void UpdateLocalSetting()
        {
            // Saves the config service's current setting under the logged-in identity. If
            // LoginResponse is null, the identity is null and the key becomes just
            // "LocalSetting_".
            this.UpdateLocalSetting( ViewModel.Data.AccountService.GetService().LoginResponse?.indentity, GalvelioClient.Service.ConfigService.GetService().LocalSetting);
        }

        public void UpdateLocalSetting(string identity, VellaLix.Service.Types.LocalSetting setting)
        {
            // Stamps the caller's setting with the identity. This makes GetLocalSetting's cache
            // check and GetLocalAppSetting's merge check match it when it is read back.
            setting.account = identity;
            Log.Info($"UpdateLocalSetting, identity:{identity}, {JsonUtil.toJson(setting)}");
            VellaLix.Service.GalvelioServiceFactory.getGalvelioService().dbUpdateCommonStringInfo("LocalSetting_" + identity, JsonUtil.toJson(setting));
        }

        public void ResetLocalSetting(string identity)
        {
            Log.Info($"ResetLocalSetting, identity:{identity}");
            if (string.IsNullOrEmpty(identity))
            {
                return;
            }

            // A reset writes an empty value rather than removing the key, and the readers treat
            // empty as not saved; the cache is dropped so the next read sees the reset.
            this.ResetStringValue("LocalSetting_" + identity);
            this.localSetting = null;
        }

        /// <summary>
        /// An empty stored string, as written by a reset, counts as not saved.
        /// </summary>
        public bool IsSavedLocalSetting(string identity)
        {
            if (string.IsNullOrEmpty(identity))
            {
                return false;
            }

            var result = VellaLix.Service.GalvelioServiceFactory.getGalvelioService()?.dbGetCommonStringInfo("LocalSetting_" + identity);
            return !string.IsNullOrEmpty(result);
        }

        /// <summary>
        /// Returns null when nothing is stored, and also after the value was reset to empty.
        /// </summary>
        public VellaLix.Module.RestAPI.AccountStatus GetAccountStatus(string identity)
        {
            var result = VellaLix.Service.GalvelioServiceFactory.getGalvelioService()?.dbGetCommonStringInfo("AccountStatus_" + identity);
            if (string.IsNullOrEmpty(result))
            {
                return null;
            }

            return JsonUtil.toObject<VellaLix.Module.RestAPI.AccountStatus>(result);
        }

        public void UpdateAccountStatus(string identity, VellaLix.Module.RestAPI.AccountStatus status)
        {
            VellaLix.Service.GalvelioServiceFactory.getGalvelioService().dbUpdateCommonStringInfo("AccountStatus_" + identity, JsonUtil.toJson(status));
        }

        public VellaLix.Service.Types.LocalAppSetting GetLocalAppSetting(string identity)
        {
            Log.Info($"get local app setting: {identity}");
            if (string.IsNullOrEmpty(identity))
            {
                return new VellaLix.Service.Types.LocalAppSetting();
            }

            VellaLix.Service.Types.LocalAppSetting result;

            var local = VellaLix.Service.GalvelioServiceFactory.getGalvelioService()?.dbGetCommonStringInfo("LocalAppSetting_" + identity);
            Log.Info($"local app setting: {local}");
            // On first read for this account, stores a default stamped with the identity, which
            // UpdateLocalAppSetting's account check requires.
            if (string.IsNullOrEmpty(local))
            {
                result = new VellaLix.Service.Types.LocalAppSetting();
                result.Account = identity;
                this.UpdateLocalAppSetting(identity, result);
            }
            else
            {
                // When deserializing gives null, a default is used, and its Account stays unset.
                result = JsonUtil.toObject<VellaLix.Service.Types.LocalAppSetting>(local) ?? new VellaLix.Service.Types.LocalAppSetting();
            }
            // The merge runs once per account. IsMergeOldSetting is set and saved afterwards
            // whether or not an old record existed.
            if(!result.DefaultMicCameraConfig.IsMergeOldSetting)
            {
                var oldLocalSetting = GalvelioServiceFactory.getGalvelioService()?.dbGetCommonStringInfo("LocalSetting_" + identity);
                if (!string.IsNullOrEmpty(oldLocalSetting))
                {
                    var oldLs = JsonUtil.toObject<VellaLix.Service.Types.LocalSetting>(oldLocalSetting);
                    // Copies the camera and microphone flags only from an old record stamped with
                    // the same account.
                    if(oldLs != null && oldLs.account == result.Account)
                    {
                        result.DefaultMicCameraConfig.IsSettingDisableCamera = oldLs.isCallDisableCamera;
                        result.DefaultMicCameraConfig.IsSettingDisableMic = oldLs.isCallDisableMicrophone;
                    }
                }
                result.DefaultMicCameraConfig.IsMergeOldSetting = true;
                // When result.Account differs from identity, UpdateLocalAppSetting drops this
                // save, so the merge runs again on the next read.
                this.UpdateLocalAppSetting(identity, result);
            }
            Log.Info($"final result:{JsonUtil.toJson(result)}");
            return result;
        }

        public void UpdateLocalAppSetting(string identity, VellaLix.Service.Types.LocalAppSetting setting)
        {
            Log.Info($"get local app setting: {identity}, setting:{JsonUtil.toJson(setting)}");
            // Saves only a setting whose Account equals the given non-empty identity, so one
            // account's setting cannot land under another's key.
            if (string.IsNullOrEmpty(identity) || setting == null || string.IsNullOrEmpty(setting.Account) || identity != setting.Account)
            {
                return;
            }

            VellaLix.Service.GalvelioServiceFactory.getGalvelioService()?.dbUpdateCommonStringInfo("LocalAppSetting_" + identity, JsonUtil.toJson(setting));
        }

        public void ResetLocalAppSetting(string identity)
        {
            Log.Info($"get local app setting: {identity}");
            if (string.IsNullOrEmpty(identity))
            {
                return;
            }

            // After this, the next GetLocalAppSetting finds an empty value and recreates the
            // default.
            this.ResetStringValue("LocalAppSetting_" + identity);
        }

        /// <summary>
        /// Writes an empty string instead of deleting the key. Every reader here treats an empty
        /// value as absent.
        /// </summary>
        public void ResetStringValue(string key)
        {
            VellaLix.Service.GalvelioServiceFactory.getGalvelioService()?.dbUpdateCommonStringInfo(key, string.Empty);
        }
    }
}
