using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using log4net;
using GalvelioClient.Service;
using VellaLix.Module.RestAPI;
using VellaLix.Service.Types;
using VellaLix.Utils;
using VellaLix.Utils.Common;
using GalvelioClient.ViewModel.Data;

namespace GalvelioClient.View.Utils
{
    public class AppUIManager
    {
        /// <summary>
        /// Token that IsHideWxShare looks for in hideInviteTypeConfig; when it is found, WeChat
        /// sharing is hidden.
        /// </summary>
        public const string ShareTypeWechat = "wx";

        /// <summary>
        /// GetServiceProtocolUrl returns this agreement page only for the "lorlelia" key; every
        /// other key gets the next constant.
        /// </summary>
        public const string ServiceProtocolLorlelia = "http://www.partner-one.example/videoagreement.html";
        public const string ServiceProtocolUrlTorrera = "https://cloud.videocloud.example/client/agreement";

        /// <summary>
        /// The only privacy URL in this class; GetPrivacyPolicyUrl returns it whatever the key.
        /// </summary>
        public const string PrivacyPolicyUrlTorrera = "https://cloud.videocloud.example/privacy/agreement";

        /// <summary>
        /// Fallback page from GetDownloadUrl for an empty key and for any key it does not map.
        /// </summary>
        public const string DownloadUrlTorrera = "http://www.videocloud.example/download";
        private const string DownloadWebsiteLorlelia = "http://www.partner-one.example/videoconference/product.html";
        /// <summary>
        /// Returned by GetDownloadUrl for the "mitaro" key, despite the field name.
        /// </summary>
        private const string DownloadWebsiteCAS = "http://portal.partner-two.example";
        /// <summary>
        /// Returned by GetDownloadUrl for the "synoto" key.
        /// </summary>
        private const string DownloadWebsiteRYT = "http://rcloud.partner-three.example";
        /// <summary>
        /// Returned by GetDownloadUrl for the "valsaza" key.
        /// </summary>
        private const string DownloadWebsiteRF = "http://portal.partner-four.example/xiazaizhongxin.html?tdsourcetag=s_pcqq_aiomsg";


        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safe mode runs the private constructor at most once,
        /// even when several threads call GetManager at the same moment.
        /// </summary>
        private static readonly Lazy<AppUIManager> Lazy = new Lazy<AppUIManager>(() => new AppUIManager());
        private static readonly ILog Log = LogManager.GetLogger("AppUIManager");

        /// <summary>
        /// The first call runs the constructor, which reads Res and asks ServerManager for share
        /// parameters, so both must be usable by the time of that call.
        /// </summary>
        public static AppUIManager GetManager()
        {
            return Lazy.Value;
        }

        /// <summary>
        /// Any non-empty key makes this a custom build, including a key that no switch here
        /// recognises; a null or empty key means the default edition.
        /// </summary>
        public static bool IsCustomApp()
        {
            return !string.IsNullOrEmpty(VersionUtil.CustomerizedKey);
        }

        #region Params

        //刷新或清除页面显示参数: IsCustomApp(), InitFunConfig();
        public string BusinessName { get; private set; }
        /// <summary>
        /// Unlike most properties here, this has a public setter, so code outside the class can
        /// replace the logo that InitCustomKeyRes chose.
        /// </summary>
        public BitmapImage LoginLogo { get; set; }
        public BitmapImage MainSmallLogo { get; private set; }
        /// <summary>
        /// Left null for the lanvonor, lorlelia, valsaza, mitaro and synoto keys, because their
        /// cases never assign it.
        /// </summary>
        public BitmapImage SplashLogo { get; private set; }
        /// <summary>
        /// Set only for the "valsaza" key and the default branch; it stays null for every other
        /// key.
        /// </summary>
        public string ServiceProtocolName { get; private set; }

        public string Copyright { get; set; }

        //全局配置参数（用户是否可见）: IsCustomApp(), InitFunConfig();
        //登录界面是否可见（自定义配置服务器、代理配置）
        public Visibility LoginMenuSetServerVisible { get; private set; }
        public Visibility LoginMenuSetProxyVisible { get; private set; }

        //登录界面是否可见（登录方式、快速加入会议）
        public Visibility PhoneVerifyLoginVisible { get; private set; }
        public Visibility LoginForgotPwdVisible { get; private set; }
        public Visibility RegisterVisible { get; private set; }
        public Visibility LoginJoinMeetingVisible { get; private set; }
        public Visibility OtherLoginVisible { get; private set; }

        public Visibility CheckUpdateVisible { get; private set; }

        //Footer数据
        public string ServiceProtocolUrl { get; private set; }
        public string PrivacyPolicyUrl { get; private set; }
        public Visibility ServiceProtocolVisible { get; private set; }
        public Visibility PrivacyPolicyVisible { get; private set; }
        public Visibility CopyrightVisible { get; private set; }

        /// <summary>
        /// A plain bool rather than a Visibility; it becomes false for the synoto, renledex and
        /// melmerix keys.
        /// </summary>
        public bool IsShowLive { get; private set; }
        /// <summary>
        /// Drives ScheduleMeetingVisible, which InitFunConfig sets immediately after this flag.
        /// </summary>
        public bool IsShowScheduleMeeting { get; private set; } //v8.10.0 预约会议控制显示范围

        public Visibility ScheduleMeetingVisible { get; private set; }
        public Visibility ScheduleMeetingShareVisible { get; private set; }
        public Visibility VideoFilePublicShareVisible { get; private set; }
        public Visibility VideoFilePublishWxShareVisible { get; private set; }
        public Visibility MeetingInviteUrlVisible { get; private set; }
        /// <summary>
        /// Set to true by InitFunConfig, and the private setter allows no other value from outside
        /// the class.
        /// </summary>
        public bool IsShowProtocolPrivacyWindow { get; private set; }

        public Visibility DownloadPhoneAppVisible { get; private set; }
        public Visibility UserGuideVisible { get; private set; }

        public Visibility EmailOperateVisible { get; private set; }
        public Visibility EmailInfoVisible { get; private set; }
        public Visibility EmailVerifyVisible { get; private set; }
        public Visibility FeedbackServiceInfoVisible { get; private set; }
        public Visibility DownloadUrlVisible { get; private set; }
        public string DownloadUrl { get; private set; }

        /// <summary>
        /// Computed once per InitFunConfig call; it stays stale until InitFunConfig runs again.
        /// </summary>
        public string VideoPublicShareParam { get; private set; }
        public string ScheduleShareParam { get; private set; }

        /// <summary>
        /// This initializer runs before the constructor body, and InitFunConfig then sets the value
        /// to Visible, so no caller ever sees Collapsed.
        /// </summary>
        public Visibility ScanQrJoinMeetingVisible { get; private set; } = Visibility.Collapsed;

        #endregion

        #region Init

        /// <summary>
        /// Branding is loaded only here; only InitFunConfig can be called again to recompute the
        /// flags later.
        /// </summary>
        private AppUIManager()
        {
            InitCustomKeyRes();
            InitFunConfig();
        }

        /// <summary>
        /// Overwrites every feature flag from the current key and server state. Many flags are
        /// fixed at Visible through BoolToVisibility(true), so only the Get/Is helpers actually
        /// vary by edition. Branding properties are not touched.
        /// </summary>
        public void InitFunConfig()
        {
            IsShowProtocolPrivacyWindow = true;
            LoginMenuSetProxyVisible = GetLoginMenuSetProxyVisible();
            LoginMenuSetServerVisible = GetLoginMenuSetServerVisible();
            PhoneVerifyLoginVisible = BoolToVisibility(true);
            RegisterVisible = GetRegisterVisible();
            LoginForgotPwdVisible = BoolToVisibility(true);
            LoginJoinMeetingVisible = BoolToVisibility(true);
            OtherLoginVisible = BoolToVisibility(true);
            CheckUpdateVisible = GetCheckUpdateVisible();


            CopyrightVisible = GetCopyrightVisible();
            ServiceProtocolVisible = BoolToVisibility(true);
            ServiceProtocolUrl = GetServiceProtocolUrl();
            PrivacyPolicyVisible = BoolToVisibility(true);
            PrivacyPolicyUrl = GetPrivacyPolicyUrl();
            ScanQrJoinMeetingVisible = BoolToVisibility(true);
            IsShowLive = IsLiveShow();

            //v8.10.0 预约会议控制显示范围
            IsShowScheduleMeeting = IsScheduleMeetingShow();
            ScheduleMeetingVisible = BoolToVisibility(IsShowScheduleMeeting);

            ScheduleMeetingShareVisible = BoolToVisibility(true);
            // The second argument depends on the current DatabaseService AddressInfo, so the
            // parameter reflects the server address at the time of this call.
            ScheduleShareParam = ServerManager.GetManager().GetScheduleShareParam(true, IsInviteTextPhoneJoinMeetingShow());
            VideoFilePublicShareVisible = BoolToVisibility(true);
            VideoFilePublishWxShareVisible = BoolToVisibility(true);
            // Like ScheduleShareParam, this comes from ServerManager and is cached until the next
            // InitFunConfig.
            VideoPublicShareParam = ServerManager.GetManager().GetMyFolderPublicShareParam(true);

            MeetingInviteUrlVisible = GetMeetingInviteUrlVisible();

            DownloadPhoneAppVisible = BoolToVisibility(true);
            UserGuideVisible = BoolToVisibility(true);

            EmailInfoVisible = GetEmailInfoVisible();
            EmailOperateVisible = GetEmailOperateVisible();
            EmailVerifyVisible = GetVerifyEmailVisible();
            FeedbackServiceInfoVisible = GetFeedbackServiceInfoVisible();

            DownloadUrlVisible = BoolToVisibility(true);
            DownloadUrl = GetDownloadUrl();

            // Serializes the FieldInfo list for the public constants of AppFunConfigData, not the
            // flag values just computed on this instance.
            Log.Info($"funConfig:{JsonUtil.toJson(GetConstFieldInfos(typeof(AppFunConfigData)))}, isCustomApp:{IsCustomApp()}");
        }

        /// <summary>
        /// IsLiteral &amp;&amp; !IsInitOnly keeps const fields only and drops static readonly ones.
        /// FlattenHierarchy also pulls in public static members declared in base types.
        /// </summary>
        private static List<FieldInfo> GetConstFieldInfos(IReflect type)
        {
            var fis = type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return fis.Where(fi => fi.IsLiteral && !fi.IsInitOnly).ToList();
        }

        /// <summary>
        /// A null key matches no case label and falls to default. Each case assigns only some
        /// properties, and whatever a case does not assign keeps its previous value, which is null
        /// on this first and only run.
        /// </summary>
        private void InitCustomKeyRes()
        {
            Log.Info($"Current custom key:{VersionUtil.CustomerizedKey}");
            switch (VersionUtil.CustomerizedKey)
            {
                case "lanvonor":
                    BusinessName = Res.GetString("CUSTOM_YSX_TITLE");
                    LoginLogo = Res.GetBitmapImage("imgYSXLogoBig");
                    MainSmallLogo = Res.GetBitmapImage("imgYSXLogoSmall");
                    break;

                case "lorlelia":
                    BusinessName = Res.GetString("CUSTOM_LORLELIA_TITLE");
                    LoginLogo = Res.GetBitmapImage("imgLorleliaLogoBig");
                    MainSmallLogo = Res.GetBitmapImage("imgLorleliaLogoSmall");
                    Copyright = Res.GetString("CUSTOM_LORLELIA_COPY_RIGHT");
                    break;

                case "valsaza":
                    BusinessName = Res.GetString("CUSTOM_VALSAZA_TITLE");
                    LoginLogo = Res.GetBitmapImage("imgValsaZaLogoBig");
                    MainSmallLogo = Res.GetBitmapImage("imgValsaZaLogoSmall");
                    ServiceProtocolName = Res.GetString("CUSTOM_VALSAZA_PROTOCOL");
                    Copyright = Res.GetString("CUSTOM_VALSAZA_COPY_RIGHT");
                    break;

                case "mitaro":
                    BusinessName = Res.GetString("CUSTOM_MITARO_TITLE");
                    LoginLogo = Res.GetBitmapImage("imgMitaRoLogoBig");
                    MainSmallLogo = Res.GetBitmapImage("imgMitaRoLogoSmall");
                    Copyright = Res.GetString("CUSTOM_MITARO_COPY_RIGHT");
                    break;

                case "synoto":
                    BusinessName = Res.GetString("CUSTOM_RONGYUNTONG_TITILE");
                    LoginLogo = Res.GetBitmapImage("imgRYTLinkLogoBig");
                    MainSmallLogo = Res.GetBitmapImage("imgRYTLinkLogoSmall");
                    Copyright = Res.GetString("CUSTOM_RONGYUNTONG_COPYRIGHT");

                    break;

                case "renledex":
                    BusinessName = Res.GetString("custom_MeltaToOnline_titile");
                    LoginLogo = Res.GetBitmapImage("imgCmoLinkLogoBusiness");
                    SplashLogo = Res.GetBitmapImage("imgCmoLinkLogoSplash");
                    MainSmallLogo = Res.GetBitmapImage("imgCmoLinkLogoSmall");
                    Copyright = Res.GetString("custom_MeltaToOnline_copyright");
                    break;

                // Capitalised, unlike the other keys; a key of "welratix" would fall through to
                // the default branding.
                case "Welratix":
                    BusinessName = Res.GetString("custom_WelraTix_hlj_titile");
                    LoginLogo = Res.GetBitmapImage("imgWelraTixBusinesslogo");
                    SplashLogo = Res.GetBitmapImage("imgWelraTixSplashLogo");
                    MainSmallLogo = Res.GetBitmapImage("imgWelraTixTitlelogo");
                    break;

                case "melmerix":
                    BusinessName = Res.GetString("custom_melmerix");
                    LoginLogo = Res.GetBitmapImage("imgndrcBusinesslogo");
                    SplashLogo = Res.GetBitmapImage("imgndrcSplashLogo");
                    MainSmallLogo = Res.GetBitmapImage("imgndrcTitlelogo");
                    Copyright = Res.GetString("custom_melmerix_copyright");
                    break;

                case "ouc":
                    BusinessName = Res.GetString("custom_ouc");
                    LoginLogo = Res.GetBitmapImage("imgoucloginlogo");
                    SplashLogo = Res.GetBitmapImage("imgoucSplashLogo");
                    MainSmallLogo = Res.GetBitmapImage("imgoucTitlelogo");
                    Copyright = Res.GetString("custom_ouc_copyright");
                    break;

                // Also taken by a non-empty but unknown key, so such a build gets default branding
                // even though IsCustomApp returns true for it.
                default:
                    BusinessName = Res.GetString("UserWindowTitle");
                    LoginLogo = Res.GetBitmapImage("imgLoginLogo");
                    SplashLogo = Res.GetBitmapImage("imgLoginLogoSplash");
                    MainSmallLogo = Res.GetBitmapImage("imgTitleLogo");
                    ServiceProtocolName = Res.GetString("torreraProtol");
                    Copyright = Res.GetString("copyRight");
                    break;
            }
        }

        //登录界面是否可见（自定义配置服务器）
        private static Visibility GetLoginMenuSetServerVisible()
        {
            // The literal is on the left of Equals, so a null key returns false instead of
            // throwing.
            if ("renledex".Equals(VersionUtil.CustomerizedKey)
                || "melmerix".Equals(VersionUtil.CustomerizedKey))
                return Visibility.Collapsed;

            return BoolToVisibility(true);
        }

        //登录界面是否可见（代理配置）
        private static Visibility GetLoginMenuSetProxyVisible()
        {
            // Same key list as the server menu, so the proxy and server menu entries are always
            // shown or hidden together.
            if ("renledex".Equals(VersionUtil.CustomerizedKey)
                || "melmerix".Equals(VersionUtil.CustomerizedKey))
                return Visibility.Collapsed;

            return BoolToVisibility(true);
        }

        private static Visibility GetRegisterVisible()
        {
            // The default edition returns Visible before the switch is reached. Custom keys not
            // listed, such as "lorlelia" or "mitaro", also reach Visible through the default
            // branch.
            if (!IsCustomApp()) return Visibility.Visible;

            switch (VersionUtil.CustomerizedKey)
            {
                case "valsaza":
                case "synoto":
                case "renledex":
                case "Welratix":
                case "melmerix":
                case "ouc":
                    return Visibility.Collapsed;
                default:
                    return BoolToVisibility(true);
            }
        }

        private Visibility GetCopyrightVisible()
        {
            if ("Welratix".Equals(VersionUtil.CustomerizedKey)
                || "synoto".Equals(VersionUtil.CustomerizedKey))
                return Visibility.Collapsed;

            return BoolToVisibility(true);
        }

        //检查更新（登录页面上）
        private static Visibility GetCheckUpdateVisible()
        {
            // Only these four keys hide the update check; null and empty keys use the default
            // branch and show it.
            switch (VersionUtil.CustomerizedKey)
            {
                case "renledex":
                case "Welratix":
                case "melmerix":
                case "ouc":
                    return Visibility.Collapsed;
                default:
                    return BoolToVisibility(true);
            }
        }

        /// <summary>
        /// Only "lorlelia" gets its own agreement page; every other edition, custom or not, uses
        /// the default agreement URL.
        /// </summary>
        private static string GetServiceProtocolUrl()
        {
            // Only "lorlelia" gets its own agreement page; every other edition uses the default
            // agreement URL.
            return "lorlelia".Equals(VersionUtil.CustomerizedKey) ? ServiceProtocolLorlelia : ServiceProtocolUrlTorrera;
        }

        private static string GetPrivacyPolicyUrl()
        {
            return PrivacyPolicyUrlTorrera;
        }

        /// <summary>
        /// A false result sets IsShowLive to false.
        /// </summary>
        private static bool IsLiveShow()
        {
            if ("synoto".Equals(VersionUtil.CustomerizedKey)
                || "renledex".Equals(VersionUtil.CustomerizedKey)
                || "melmerix".Equals(VersionUtil.CustomerizedKey))
                return false;

            return true;
        }
        
        /// <summary>
        /// Returning false here collapses ScheduleMeetingVisible through InitFunConfig.
        /// </summary>
        private static bool IsScheduleMeetingShow()
        {
            if ("renledex".Equals(VersionUtil.CustomerizedKey)
                || "melmerix".Equals(VersionUtil.CustomerizedKey))
                return false;

            return true;
        }

        /// <summary>
        /// Hidden for the same four keys that also hide the update check.
        /// </summary>
        private static Visibility GetFeedbackServiceInfoVisible()
        {
            if ("renledex".Equals(VersionUtil.CustomerizedKey)
                   || "Welratix".Equals(VersionUtil.CustomerizedKey)
                   || "melmerix".Equals(VersionUtil.CustomerizedKey)
                   || "ouc".Equals(VersionUtil.CustomerizedKey))
                return Visibility.Collapsed;

            return BoolToVisibility(true);
        }

        /// <summary>
        /// This list differs from GetVerifyEmailVisible: "synoto" hides email info but keeps
        /// verification, while "renledex" and "Welratix" do the opposite.
        /// </summary>
        private static Visibility GetEmailInfoVisible()
        {
            if ("synoto".Equals(VersionUtil.CustomerizedKey) 
                || "melmerix".Equals(VersionUtil.CustomerizedKey)
                || "ouc".Equals(VersionUtil.CustomerizedKey))
                return Visibility.Collapsed;

            return BoolToVisibility(true);
        }

        /// <summary>
        /// Returns Visible for every key.
        /// </summary>
        private static Visibility GetEmailOperateVisible()
        {
            return BoolToVisibility(true);
        }

        private static Visibility GetVerifyEmailVisible()
        {
            // A null key makes every negated Equals true, so the default edition shows
            // verification.
            if (!"renledex".Equals(VersionUtil.CustomerizedKey) 
                && !"Welratix".Equals(VersionUtil.CustomerizedKey) 
                && !"melmerix".Equals(VersionUtil.CustomerizedKey)
                && !"ouc".Equals(VersionUtil.CustomerizedKey)) //user.server 中无对应值
            {
                return BoolToVisibility(true);
            }
            return Visibility.Collapsed;
        }

        private static string GetDownloadUrl()
        {
            // Editions not listed, including "renledex", "Welratix", "melmerix" and "ouc", fall
            // back to the default download page.
            switch (VersionUtil.CustomerizedKey)
            {
                case "lorlelia":
                    return DownloadWebsiteLorlelia;
                case "mitaro":
                    return DownloadWebsiteCAS;
                case "synoto":
                    return DownloadWebsiteRYT;
                case "valsaza":
                    return DownloadWebsiteRF;
                default:
                    return DownloadUrlTorrera;
            }
        }

        //外部调用：ServerSetGrdService
        private static Visibility GetMeetingInviteUrlVisible()
        {
            // Same three keys as GetInviteMeetingShareVisible, so the invite URL and invite
            // sharing are hidden together for them.
            if ("renledex".Equals(VersionUtil.CustomerizedKey) 
                || "Welratix".Equals(VersionUtil.CustomerizedKey)
                || "melmerix".Equals(VersionUtil.CustomerizedKey))
                return Visibility.Collapsed;
            return BoolToVisibility(true);
        }

        //外部调用：反向渐显申请发言 (v8.15.0)
        public static Visibility GetApplySpeakVisible()
        {
            // Opt-in, unlike most flags here: a missing enterprise config or a false
            // enableApplySpeak both give Collapsed.
            var enterprise = ConfigService.GetService().EnterpriseConfig;
            if (enterprise != null && enterprise.enableApplySpeak)
                return Visibility.Visible;
            return Visibility.Collapsed;
        }

        //外部调用：400电话(v8.17.0)
        public static bool IsShowService188()
        {
            var add = DatabaseService.GetService().AddressInfo;
            // True only for a non-custom build on a server address that was not user-assigned and
            // that equals the zone address. With a null AddressInfo, the first term is true but
            // mServerAddress reads as null.
            bool isShowTorreraCloud = !(add?.isUserAssignDomain ?? false) && !IsCustomApp() && add?.mServerAddress == GlobalDefs.TorreRaZoneServerAddress;

            if (!isShowTorreraCloud) return false;

            var configKeyValue = ConfigService.GetService().EopCustomizedConfig?.showService188;
            // Compared case-insensitively against "false": a missing config, a missing value or
            // "True" gives true, and only "false" or "False" hides the service.
            return configKeyValue?.ToLower() != bool.FalseString.ToLower(); //(v8.18 修改为客户配置默认值)
        }

        public static bool IsShowFirstUseGuide()
        {
            // Shown only before login, and only when IsShowService188 would also be true.
            return !AccountService.GetService().IsUserLogined && IsShowService188();
        }

        //外部调用：帮助777电话(v8.22)
        public static bool IsShowService288()
        {
            var add = DatabaseService.GetService().AddressInfo;
            // Same address check as IsShowService188, but without the enterprise opt-out, so a
            // customer config cannot hide it.
            bool isShowTorreraCloud = !(add?.isUserAssignDomain ?? false) && !IsCustomApp() && add?.mServerAddress == GlobalDefs.TorreRaZoneServerAddress;
            return isShowTorreraCloud;
        }

        //外部调用：会议室邀请分享(v8.17.1)
        public static Visibility GetInviteMeetingShareVisible()
        {
            // These three keys hide sharing regardless of server configuration.
            if ("renledex".Equals(VersionUtil.CustomerizedKey)
                || "Welratix".Equals(VersionUtil.CustomerizedKey)
                || "melmerix".Equals(VersionUtil.CustomerizedKey))
            {
                return Visibility.Collapsed;
            }

            //默认 true
            string configKeyValue = ConfigService.GetService().EopCustomizedConfig?.enableShareMeetingLink;
            // Same default-on parsing as showService188: only a value equal to "false" in any
            // letter case hides sharing.
            return configKeyValue?.ToLower() != bool.FalseString.ToLower() ? Visibility.Visible : Visibility.Collapsed;
        }



        //外部调用：微信分享(v8.17.1)
        public static Visibility GetWxShareVisible()
        {
            // The inverse of IsHideWxShare, turned into a Visibility.
            return IsHideWxShare() ? Visibility.Collapsed : Visibility.Visible;
        }

        //外部调用：微信分享
        public static bool IsHideWxShare()
        {
            //默认 false                     
            bool enableConfigValue = ConfigService.GetService().EopCustomizedConfig?.hideInviteTypeConfig?.Contains(ShareTypeWechat) ?? false;
            // A missing config or a missing hideInviteTypeConfig makes the ?? give false, so
            // sharing stays visible unless the list explicitly includes ShareTypeWechat.
            return enableConfigValue;
        }

        public static bool IsInviteTextPhoneJoinMeetingShow()
        {
            // The == true comparison turns a null AddressInfo or a null isInDefaultPartition into
            // false.
            return VersionUtil.IsPub && DatabaseService.GetService().AddressInfo?.isInDefaultPartition == true;
        }

        /// <summary>
        /// Uses Collapsed rather than Hidden, so hidden elements take no layout space in WPF.
        /// </summary>
        private static Visibility BoolToVisibility(bool isShow)
        {
            return isShow ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion
    }  
}
