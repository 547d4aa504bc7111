using System.Collections.Generic;

namespace VellaLix.Module.RestAPI
{
    /// <summary>
    /// The sign-in answer: the account's identity and security key, its profile, its cloud
    /// meeting room and what the server configures for it.
    /// </summary>
    public class LoginResponse
    {
        public string indentity;
        public string securityKey;
        public UserProfile userProfile;
        public CloudMeetingRoom cloudMeetingRoom;
        public bool userInEnterprise;
        public Html5Urls html5Urls;
        public EopCustomizedConfig eopCustomizedConfig;
        public EnterpriseConfig enterpriseConfig;
    }

    public class Html5Urls
    {
        /// <summary>
        /// A format string whose {0} takes the page's query parameters.
        /// </summary>
        public string shareCenterUrl = string.Empty;
    }

    public class EopCustomizedConfig
    {
        public string showService188;
        public string enableShareMeetingLink;
        public List<string> hideInviteTypeConfig;
    }

    public class EnterpriseConfig
    {
        public bool enableApplySpeak;
    }
}
