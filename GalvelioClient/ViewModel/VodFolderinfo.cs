/*
 * Holds folder and account details as plain settable properties. nemos and customizedConfig are
 * typed only as object, so callers must inspect or cast them themselves.
 */
using System;
using System.Collections.Generic;

namespace GalvelioClient.ViewModel
{
    public class VodFolderinfo
    {
        public String cloudDomainName { get; set; }

        public List<object> nemos { get; set; }

        public String enterpriseShareCenterId { get; set; }

        public String enterpriseShareCenterDisplayName { get; set; }

        public Int64 userProfileId { get; set; }

        public String clientVersion { get; set; }

        public object customizedConfig { get; set; }

        public int ownerType { get; set; }

        public Boolean dev { get; set; }

        public Boolean manager { get; set; }

    }
}
