/*
 * Resolves the UI language from a registry value, maps the older stored codes to culture codes,
 * and loads three XAML string dictionaries for that code into the application resources. It then
 * derives two more strings from the code: a short error-code language and a web locale. These go
 * to AppUIState and AppUtils.sH5Locale. GetService builds the language list once through the
 * private constructor. InitLanguageConfig must run before SwitchLanguage, because it creates the
 * dictionary instances that SwitchLanguage removes, re-points and adds back. SwitchLanguage also
 * writes the chosen code back to the registry path that InitLanguageConfig settled on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Microsoft.Win32;
using GalvelioClient.View.Utils;
using VellaLix.Utils.Common;
using UICommons.Base;
using ErrorCodeLanguage = VellaLix.Utils.Common.ErrorCode.ErrorCodeLanguage;

namespace GalvelioClient.Common
{
    /// <summary>
    /// Process-wide singleton that picks the UI language, loads its string dictionaries into the
    /// application resources and stores the choice in the registry.
    /// </summary>
    public class LanguageService
    {
        /// <summary>
        /// Each template takes a culture code in place of {0}, so "zh-TW" gives
        /// "..\Resources\string\string.zh-TW.xaml". The Get…Uri methods wrap the result as a
        /// relative Uri.
        /// </summary>
        private const string DefaultStringPath = "..\\Resources\\string\\string.{0}.xaml";
        private const string CountryCodePath = "..\\Resources\\string\\CountryCode.{0}.xaml";
        private const string AppBasicPath = "..\\Resources\\string\\AppBasic.{0}.xaml";

        /// <summary>
        /// Culture codes used both in resource file names and as LanguageInfo.Code. LanguageZhEn is
        /// the code this class treats as English in IsEnglish and in the web locale mapping.
        /// </summary>
        public const string LanguageZhCn = "zh-CN";

        public const string LanguageZhTw = "zh-TW";
        public const string LanguageZhEn = "zh-EN";

        /// <summary>
        /// Web locale sent to AppUtils.sH5Locale in place of LanguageZhEn; other codes are passed
        /// through unchanged.
        /// </summary>
        public const string H5En = "en-US";

        /// <summary>
        /// Short error-language codes set by the legacy branch of InitLanguageConfig and matched in
        /// GetErrorCodeLanguage.
        /// </summary>
        public const string ErrorCodeZhCn = "CN";

        public const string ErrorCodeZhTw = "TW";
        public const string ErrorCodeEn = "EN";

        /// <summary>
        /// Numeric codes "0", "1" and "2" and "zh-Hans" are older registry values that are mapped
        /// to the current culture codes.
        /// </summary>
        public const string LanguageEn0 = "0";

        public const string LanguageZhHans = "zh-Hans";

        public const string LanguageZh1 = "1";

        public const string LanguageZhTw2 = "2";

        private static readonly object LockObj = new object();

        private static log4net.ILog log = log4net.LogManager.GetLogger("LanguageService");

        /// <summary>
        /// Lazy&lt;T&gt; with its default mode is thread-safe, so concurrent first calls to
        /// GetService still build a single instance and load the language list once.
        /// </summary>
        private static readonly Lazy<LanguageService> Lazy =
            new Lazy<LanguageService>(() => new LanguageService());

        /// <summary>
        /// The order of entries defines the indexes that GetCurrentLanguageIndex returns and
        /// SwitchLanguage accepts.
        /// </summary>
        private ObservableCollection<LanguageInfo> languageCollection;
        /// <summary>
        /// Mirrors what is last written to AppUtils.sH5Locale.
        /// </summary>
        private string currentH5Language;

        /// <summary>
        /// Holds the first list entry until InitLanguageConfig or SwitchLanguage replaces it.
        /// InitLanguageConfig can leave it null.
        /// </summary>
        public LanguageInfo CurrentLanguageInfo { get; private set; }
        public string CurrentLanguageCode { get; private set; }

        /// <summary>
        /// Holds a short code such as "CN" after InitLanguageConfig's legacy branch, but the full
        /// culture code after SwitchLanguage.
        /// </summary>
        public string currentErrorLanguage { get; private set; }

        /// <summary>
        /// Kept as fields so SwitchLanguage can remove the exact instances it added. They stay null
        /// until InitLanguageConfig runs.
        /// </summary>
        private ResourceDictionary commonStrDict;
        private ResourceDictionary countryCodeDict;
        private ResourceDictionary appBasicDict;
        /// <summary>
        /// Default key. InitLanguageConfig may replace it for customized builds, and SwitchLanguage
        /// writes to whatever value is left here.
        /// </summary>
        private string languageRegistryPath = "SOFTWARE\\Classes\\torrera";

        public static LanguageService GetService()
        {
            // Every caller gets the same instance, so language state is shared process-wide.
            return Lazy.Value;
        }

        private LanguageService()
        {
            InitLanguageInfos();
        }

        private void InitLanguageInfos()
        {
            languageCollection = new ObservableCollection<LanguageInfo>();
            // An empty or missing "LanguageList" resource leaves one default zh-CN entry, so index
            // 0 always exists.
            var infoArray = Res.GetArray<LanguageInfo>("LanguageList");
            if (infoArray != null && infoArray.Length > 0)
            {
                foreach (var info in infoArray)
                {
                    languageCollection.Add(info);
                }
            }
            else
            {
                languageCollection.Add(new LanguageInfo());
            }

            // Until InitLanguageConfig runs, the current language is the first list entry, which
            // is zh-CN when the list is missing.
            CurrentLanguageInfo = languageCollection[0];
            CurrentLanguageCode = CurrentLanguageInfo.Code;
        }

        /// <summary>
        /// Must run once on the UI thread before any view needs localized strings, because it adds
        /// three dictionaries to Application.Current.Resources.
        /// </summary>
        public void InitLanguageConfig()
        {
            commonStrDict = new ResourceDictionary();
            countryCodeDict = new ResourceDictionary();
            appBasicDict = new ResourceDictionary();
            // The default key is always read first. A customized build then overwrites both the
            // path and the code.
            var code = Utils.ReadRegedit(Registry.CurrentUser, languageRegistryPath, "LanguageViewModel");
            // Customized builds read the language from their own registry key instead, and
            // SwitchLanguage writes it there.
            if ("renledex".Equals(VersionUtil.CustomerizedKey))
            {
                languageRegistryPath = "SOFTWARE\\Classes\\BeldaNia";
                code = Utils.ReadRegedit(Registry.CurrentUser, languageRegistryPath,
                        "LanguageViewModel");
            }
            else if ("Welratix".Equals(VersionUtil.CustomerizedKey))
            {
                languageRegistryPath = "SOFTWARE\\Classes\\WelraTixClient";
                code = Utils.ReadRegedit(Registry.CurrentUser, languageRegistryPath,
                    "LanguageViewModel");
            }
            else if ("melmerix".Equals(VersionUtil.CustomerizedKey))
            {
                languageRegistryPath = "SOFTWARE\\Classes\\melmerix";
                code = Utils.ReadRegedit(Registry.CurrentUser, languageRegistryPath,
                    "LanguageViewModel");
            }
            else if ("ouc".Equals(VersionUtil.CustomerizedKey))
            {
                languageRegistryPath = "SOFTWARE\\Classes\\ouc";
                code = Utils.ReadRegedit(Registry.CurrentUser, languageRegistryPath,
                    "LanguageViewModel");
            }

            // An empty or missing value falls back to simplified Chinese.
            if (string.IsNullOrWhiteSpace(code)) code = LanguageZhHans;
            // Only the four stored legacy values take this branch. For example, "1" and "zh-Hans"
            // both load the zh-CN dictionaries with error language "CN".
            if (code == LanguageZhHans || code == LanguageZh1 || code == LanguageEn0 || code == LanguageZhTw2)
            {
                switch (code)
                {
                    case LanguageZhHans:
                    case LanguageZh1:
                        commonStrDict.Source = GetDefaultStringUri(LanguageZhCn);
                        countryCodeDict.Source = GetCountryCodeUri(LanguageZhCn);
                        appBasicDict.Source = GetAppBasicUri(LanguageZhCn);
                        CurrentLanguageCode = LanguageZhCn;
                        currentErrorLanguage = ErrorCodeZhCn;
                        currentH5Language = LanguageZhCn;
                        break;
                    case LanguageEn0:
                        commonStrDict.Source = GetDefaultStringUri(LanguageZhEn);
                        countryCodeDict.Source = GetCountryCodeUri(LanguageZhEn);
                        appBasicDict.Source = GetAppBasicUri(LanguageZhEn);
                        CurrentLanguageCode = LanguageZhEn;
                        currentErrorLanguage = ErrorCodeEn;
                        currentH5Language = H5En;
                        break;
                    case LanguageZhTw2:
                        commonStrDict.Source = GetDefaultStringUri(LanguageZhTw);
                        countryCodeDict.Source = GetCountryCodeUri(LanguageZhTw);
                        appBasicDict.Source = GetAppBasicUri(LanguageZhTw);
                        CurrentLanguageCode = LanguageZhTw;
                        currentErrorLanguage = ErrorCodeZhTw;
                        currentH5Language = LanguageZhTw;
                        break;
                }
            }
            else
            {
                // Any other code is used as-is for the resource paths, e.g. "zh-TW" gives error
                // language "TW", while "en-US" stays unchanged.
                commonStrDict.Source = GetDefaultStringUri(code);
                countryCodeDict.Source = GetCountryCodeUri(code);
                appBasicDict.Source = GetAppBasicUri(code);
                CurrentLanguageCode = code;
                // For example, "zh-EN" gives web locale "en-US" and, through the prefix strip
                // below, error language "EN".
                currentH5Language = (code == LanguageZhEn) ? H5En : code;
                currentErrorLanguage = code;
                if (currentErrorLanguage.StartsWith("zh-"))
                {
                    currentErrorLanguage = currentErrorLanguage.Replace("zh-", string.Empty);
                }
            }

            // Null when the code is not in the language list.
            CurrentLanguageInfo = GetLanguageInfoByCode(CurrentLanguageCode);

            log.Info($"InitLanguageConfig, CurrentLanguageCode:{CurrentLanguageCode}, currentH5Language:{currentH5Language}, currentErrorLanguage:{currentErrorLanguage}");
            // Set before the dictionaries are merged, so code that reads the locale at once
            // already sees the new value.
            AppUtils.sH5Locale = currentH5Language;

            // WPF searches merged dictionaries from the last added, so on a duplicate key
            // appBasicDict wins, then countryCodeDict, then commonStrDict.
            Application.Current.Resources.MergedDictionaries.Add(commonStrDict);
            Application.Current.Resources.MergedDictionaries.Add(countryCodeDict);
            Application.Current.Resources.MergedDictionaries.Add(appBasicDict);

            // Passes whichever error-language form this path produced, either short or full.
            AppUIState.getInstance().UpdateViewModelData(currentErrorLanguage);
        }

        public LanguageInfo GetLanguageInfoByCode(string code)
        {
            // Returns the first entry with an exact, case-sensitive code match, or null if none
            // matches.
            return languageCollection.FirstOrDefault(info => info.Code == code);
        }

        public bool IsEnglish()
        {
            // Only the exact code "zh-EN" counts as English. A list entry coded "en-US" would
            // return false here.
            return CurrentLanguageCode == LanguageZhEn;
        }

        public bool IsChinese()
        {
            // True for simplified and traditional Chinese; any other code, including the legacy
            // values after mapping, is false.
            return CurrentLanguageCode == LanguageZhCn || CurrentLanguageCode == LanguageZhTw;
        }

        /// <summary>
        /// Accepts both the short error codes and the full culture codes, because SwitchLanguage
        /// stores the full code. Unknown values fall back to simplified Chinese.
        /// </summary>
        public ErrorCodeLanguage GetErrorCodeLanguage()
        {
            // The default label shares the zh-CN case, so null or unknown values such as "en-US"
            // map to ZhCn.
            switch (currentErrorLanguage)
            {
                case ErrorCodeZhCn:
                case LanguageZhCn:
                default:
                    return ErrorCodeLanguage.ZhCn;
                case ErrorCodeZhTw:
                case LanguageZhTw:
                    return ErrorCodeLanguage.ZhTw;
                case ErrorCodeEn:
                case LanguageZhEn:
                    return ErrorCodeLanguage.Eng;
            }
        }

        public ObservableCollection<LanguageInfo> GetLanguageCollection()
        {
            // Returns the live collection, not a copy, so any change by a caller shifts the
            // indexes that SwitchLanguage uses.
            return languageCollection;
        }

        public int GetCurrentLanguageIndex()
        {
            // Linear scan by code. Returns 0, the first entry, when the current code is not in the
            // list.
            for (int i = 0; i < languageCollection.Count; i++)
            {
                var info = languageCollection[i];
                if (info.Code == CurrentLanguageCode)
                {
                    return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// A negative index is ignored; an index past the list end throws. All three dictionaries
        /// are reloaded, as at startup.
        /// </summary>
        public void SwitchLanguage(int index)
        {
            log.Info($"SwitchLanguage, index:{index}");
            // Returns before any state, registry or resource change.
            if ((index < 0))
            {
                log.Info($"SwitchLanguage index < 0!");
                return;
            }

            // An index equal to or past Count throws ArgumentOutOfRangeException before anything
            // else has changed.
            CurrentLanguageInfo = languageCollection[index];

            // Removing and adding again makes WPF reload the dictionary after its Source changes.
            if (Application.Current.Resources.MergedDictionaries.Contains(commonStrDict))
            {
                Application.Current.Resources.MergedDictionaries.Remove(commonStrDict);
            }
            if (Application.Current.Resources.MergedDictionaries.Contains(countryCodeDict))
            {
                Application.Current.Resources.MergedDictionaries.Remove(countryCodeDict);
            }
            if (Application.Current.Resources.MergedDictionaries.Contains(appBasicDict))
            {
                Application.Current.Resources.MergedDictionaries.Remove(appBasicDict);
            }

            commonStrDict.Source = GetDefaultStringUri(CurrentLanguageInfo.Code);
            countryCodeDict.Source = GetCountryCodeUri(CurrentLanguageInfo.Code);
            appBasicDict.Source = GetAppBasicUri(CurrentLanguageInfo.Code);
            Application.Current.Resources.MergedDictionaries.Add(commonStrDict);
            Application.Current.Resources.MergedDictionaries.Add(countryCodeDict);
            Application.Current.Resources.MergedDictionaries.Add(appBasicDict);
            CurrentLanguageCode = CurrentLanguageInfo.Code;
            // Stores the full culture code rather than the short form. GetErrorCodeLanguage
            // accepts either.
            currentErrorLanguage = CurrentLanguageInfo.Code;
            currentH5Language = (CurrentLanguageInfo.Code == LanguageZhEn) ? H5En : CurrentLanguageInfo.Code;
            AppUtils.sH5Locale = currentH5Language;
            // Persists the choice, so InitLanguageConfig takes the non-legacy branch on the next
            // start.
            Utils.WriteRegedit(Registry.CurrentUser, languageRegistryPath,
                "LanguageViewModel", CurrentLanguageInfo.Code, RegistryValueKind.String);

            // Views are told of the change only after the new dictionaries are merged and the
            // registry value is written.
            AppUIState.getInstance().UpdateViewModelData(currentErrorLanguage);
            log.Info($"SwitchLanguage, CurrentLanguageCode:{CurrentLanguageCode}, currentH5Language:{currentH5Language}, currentErrorLanguage:{currentErrorLanguage}");
        }

        /// <summary>
        /// No validation: any string, including null or empty, is placed into the template
        /// unchanged.
        /// </summary>
        public string GetDefaultStringPath(string language)
        {
            return string.Format(DefaultStringPath, language);
        }

        public Uri GetDefaultStringUri(string language)
        {
            return new Uri(GetDefaultStringPath(language), UriKind.Relative);
        }

        public string GetCountryCodePath(string language)
        {
            return string.Format(CountryCodePath, language);
        }

        public Uri GetCountryCodeUri(string language)
        {
            return new Uri(GetCountryCodePath(language), UriKind.Relative);
        }

        public string GetAppBasicPath(string language)
        {
            return string.Format(AppBasicPath, language);
        }

        public Uri GetAppBasicUri(string language)
        {
            return new Uri(GetAppBasicPath(language), UriKind.Relative);
        }

        public int GetSimplifiedChineseCountryCodeIndex()
        {
            // Fixed positions in the country code lists, and they differ between English and the
            // other languages.
            return IsEnglish() ? 42 : 225;
        }
    }

    /// <summary>
    /// Language list entry; the parameterless form is the simplified Chinese default.
    /// </summary>
    public class LanguageInfo
    {
        /// <summary>
        /// Same value as LanguageService.LanguageZhCn, so the fallback entry matches the zh-CN
        /// resource files.
        /// </summary>
        public const string DefaultCode = "zh-CN";
        public const string DefaultName = "简体中文";

        public string Code { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Used when the LanguageList resource supplies explicit entries. Neither value is checked
        /// against the available resource files.
        /// </summary>
        public LanguageInfo(string code, string name)
        {
            Code = code;
            Name = name;
        }

        public LanguageInfo()
        {
            Code = DefaultCode;
            Name = DefaultName;
        }
    }
}
