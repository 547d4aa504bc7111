/*
 * Exercises the per-account settings manager over the service's common string store. Settings live
 * under "LocalSetting_" and "LocalAppSetting_" keys followed by the account id. On first read,
 * GetLocalAppSetting takes the camera and microphone choice from the old LocalSetting. It does so
 * only when that record's account matches the id, and it saves the result with a merged flag. Each
 * test makes its own Guid-based id so store entries left by other tests or earlier runs cannot
 * interfere.
 */
using System;
using GalvelioClient.ViewModel;
using VellaLix.Service;
using VellaLix.Service.Implement;
using VellaLix.Service.Types;
using VellaLix.Utils.Common;
using Xunit;

namespace Galvelio.Tests
{
    /// <summary>
    /// Per-account settings over the service's real store, each test with accounts of its own.
    /// </summary>
    public class StringDbManagerTests
    {
        private readonly StringDbManager manager = StringDbManager.GetInstance();
        private readonly GalvelioService service = GalvelioServiceFactory.getGalvelioService();

        [Fact]
        public void TheOldCameraAndMicrophoneChoiceIsMergedOnceAndSaved()
        {
            string id = "merge-" + Guid.NewGuid();
            // Seeds an old-style setting for this account with camera and microphone both
            // disabled.
            service.dbUpdateCommonStringInfo("LocalSetting_" + id,
                JsonUtil.toJson(new LocalSetting { account = id, isCallDisableCamera = true, isCallDisableMicrophone = true }));

            var merged = manager.GetLocalAppSetting(id);

            Assert.True(merged.DefaultMicCameraConfig.IsSettingDisableCamera);
            Assert.True(merged.DefaultMicCameraConfig.IsSettingDisableMic);
            // Reading through a new service object shows the merge was written to the store, not
            // just kept in memory.
            var saved = JsonUtil.toObject<LocalAppSetting>(new GalvelioService().dbGetCommonStringInfo("LocalAppSetting_" + id));
            Assert.True(saved.DefaultMicCameraConfig.IsMergeOldSetting);
            Assert.True(saved.DefaultMicCameraConfig.IsSettingDisableCamera);

            // Because the merged flag is now saved, a later read does not merge again, so
            // switching the camera back on sticks.
            merged.DefaultMicCameraConfig.IsSettingDisableCamera = false;
            manager.UpdateLocalAppSetting(id, merged);
            Assert.False(manager.GetLocalAppSetting(id).DefaultMicCameraConfig.IsSettingDisableCamera);
        }

        [Fact]
        public void TheOldChoiceOfAnotherAccountIsNotMerged()
        {
            string id = "other-" + Guid.NewGuid();
            // The old setting names a different account, so its camera choice is ignored. The
            // merged flag is still set, so the old setting is not examined again.
            service.dbUpdateCommonStringInfo("LocalSetting_" + id, JsonUtil.toJson(new LocalSetting { account = "someone", isCallDisableCamera = true }));

            var setting = manager.GetLocalAppSetting(id);

            Assert.False(setting.DefaultMicCameraConfig.IsSettingDisableCamera);
            Assert.True(setting.DefaultMicCameraConfig.IsMergeOldSetting);
        }

        [Fact]
        public void ASettingOfAnotherAccountIsRefused()
        {
            string id = "mine-" + Guid.NewGuid();
            manager.GetLocalAppSetting(id);
            var foreign = new LocalAppSetting { Account = "theirs-" + Guid.NewGuid() };
            foreign.DefaultMicCameraConfig.IsSettingDisableMic = true;

            // The setting's Account differs from the id, so the update is refused and the stored
            // microphone choice stays false.
            manager.UpdateLocalAppSetting(id, foreign);

            Assert.False(manager.GetLocalAppSetting(id).DefaultMicCameraConfig.IsSettingDisableMic);
        }

        [Fact]
        public void AResetSettingReadsAsTheDefaultAgain()
        {
            string id = "reset-" + Guid.NewGuid();
            var setting = manager.GetLocalSetting(id);
            setting.isCallDisableCamera = true;
            manager.UpdateLocalSetting(id, setting);

            // After a reset, reading yields the default value again rather than the saved one.
            manager.ResetLocalSetting(id);

            Assert.False(manager.GetLocalSetting(id).isCallDisableCamera);
        }

        [Fact]
        public void AnEmptyIdentityIsNeverSaved()
        {
            var setting = manager.GetLocalAppSetting(string.Empty);
            setting.DefaultMicCameraConfig.IsSettingDisableMic = true;

            manager.UpdateLocalAppSetting(string.Empty, setting);

            // An empty id would give the bare key "LocalAppSetting_". Nothing is written there, so
            // it reads as an empty string and the change is lost.
            Assert.Equal(string.Empty, service.dbGetCommonStringInfo("LocalAppSetting_"));
            Assert.False(manager.GetLocalAppSetting(string.Empty).DefaultMicCameraConfig.IsSettingDisableMic);
        }
    }
}
