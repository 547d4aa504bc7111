/*
 * A serializable record of one saved login: account name, password, whether to remember the
 * password and log in automatically, a country code, the login time as DateTime ticks, and an
 * account type. Each constructor sets the six fields, using empty strings and false as defaults.
 * The properties are plain get and set with no checks.
 */
namespace UICommons.Model
{
    using System;

    [Serializable]
    public class UserLoginInfo
    {
        private string name;

        /// <summary>
        /// This field is left out when the object is serialized, so a deserialized instance has a
        /// null password, not the empty string the constructors set.
        /// </summary>
        [NonSerialized]
        private string password;

        private bool storePassword;

        private bool autoLogin;

        private string countryCode;

        /// <summary>
        /// Holds ticks of local time taken from DateTime.Now; new DateTime(loginDate) turns the
        /// value back into a DateTime.
        /// </summary>
        private long loginDate;

        public UserLoginInfo()
        {
            this.name = string.Empty;
            this.password = string.Empty;
            this.storePassword = false;
            this.autoLogin = false;
            this.countryCode = "+86";
            this.loginDate = DateTime.Now.Ticks;
        }

        public UserLoginInfo(string code)
        {
            this.name = string.Empty;
            this.password = string.Empty;
            this.storePassword = false;
            this.autoLogin = false;
            this.countryCode = code;
            this.loginDate = DateTime.Now.Ticks;
        }

        public UserLoginInfo(string name, string password, bool storePassword, bool autoLogin, string countryCode, long date)
        {
            this.name = name;
            this.password = password;
            this.storePassword = storePassword;
            this.autoLogin = autoLogin;
            // When autoLogin is true, storePassword is forced to true whatever was passed. This
            // coupling exists only here, since the AutoLogin and StorePassword setters each change
            // one flag without the other.
            if (autoLogin)
            {
                this.storePassword = true;
            }

            this.countryCode = countryCode;
            this.loginDate = date;
        }

        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                this.password = value;
            }
        }

        public bool StorePassword
        {
            get
            {
                return this.storePassword;
            }

            set
            {
                this.storePassword = value;
            }
        }

        public bool AutoLogin
        {
            get
            {
                return this.autoLogin;
            }

            set
            {
                this.autoLogin = value;
            }
        }

        public string CountryCode
        {
            get
            {
                return this.countryCode;
            }

            set
            {
                this.countryCode = value;
            }
        }

        public long LoginDate
        {
            get
            {
                return this.loginDate;
            }

            set
            {
                this.loginDate = value;
            }
        }

        public int AccountType { get; set; } = 0;
    }
}
