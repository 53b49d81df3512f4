/*
 * Holds the library's shared state and texts. The current culture and resource manager feed
 * GetString, which fills the display texts when the class is first used; LoadStringWithCulture
 * later swaps the "all" texts for another culture. The culture-free "all" values are what the
 * search requests compare against. The featured searches pair a resource text with a filter
 * string, and the folders and gallery address are derived from the environment and configuration.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Resources;
using Microsoft.VisualStudio.ExtensionManager;

namespace SampleBrowser.Common
{
    /// <summary>
    /// The library's shared values: the interface culture and its strings, the culture-free
    /// "all" search values, the featured searches, the view names and the folders.
    /// </summary>
    public static class CommonConstants
    {
        /// <summary>
        /// Static fields initialize in text order, so this field and CurrentResourceManager must
        /// stay above every field that calls GetString; otherwise GetString would meet null during
        /// initialization.
        /// </summary>
        public static CultureInfo CurrentCultrue = new CultureInfo("en-US");
        /// <summary>
        /// Starts as the very same object as CurrentCultrue.
        /// </summary>
        public static CultureInfo OldCulture = CurrentCultrue;
        public static ResourceManager CurrentResourceManager = new ResourceManager("SampleBrowser.Properties.Resources", typeof(CommonConstants).Assembly);

        public static int currentLanguageIndex = 0;
        public static int languageUserChangedTimes = 0;

        /// <summary>
        /// The gallery's address, without a trailing slash: the GalleryURL application setting,
        /// else the gallery itself.
        /// </summary>
        public static string GalleryURL
        {
            // Read again on every access. Trimming the trailing slash lets callers append paths
            // that begin with "/", so a configured address ending in "/" gives the same URLs as
            // one without it.
            get { return (ConfigurationManager.AppSettings["GalleryURL"] ?? "http://code.msdn.microsoft.com").TrimEnd('/'); }
        }

        /// <summary>
        /// The host's extension manager, which installs the samples' extensions.
        /// </summary>
        public static IVsExtensionManager ExtensionManager
        {
            // Looked up from the host on every access rather than kept.
            get { return (IVsExtensionManager)Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(SVsExtensionManager)); }
        }

        public static readonly string MainWindowName = "MainWindow";
        public static readonly string StartupWindowName = "StartupWindow";
        public static readonly string SettingsWindowName = "SettingsWindow";
        public static readonly string RequestWindowName = "RequestWindow";

        /// <summary>
        /// Where projects made from installed sample templates go, and the default download
        /// folder, from version 11 on.
        /// </summary>
        public static readonly string VSIXDefaultPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Projects");

        /// <summary>
        /// The folder of the downloaded samples' record from version 11 on.
        /// </summary>
        public static readonly string SamplesXMLDev11Path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SampleBrowser");

        /// <summary>
        /// The key under which favorite searches are kept.
        /// </summary>
        public static readonly string favoriteSearchesKeyString = "FavoriteSearches";

        // Search values meaning "all"; they do not change with the culture.
        public static readonly string defaultAllLanguagesValue = "All Languages";
        public static readonly string defaultAllVsVersionsValue = "All Versions";
        public static readonly string defaultAllTechonologiesValue = "All Technologies";
        public static readonly string defaultAllAuthorValue = "All Authors";
        public static readonly string defaultAllAffiliationValue = "All";

        // Display texts meaning "all", in the current culture (LoadStringWithCulture).
        public static string defaultAllVsVersions = GetString("Condition_Affiliation1");
        /// <summary>
        /// These five texts all come from the Condition_Affiliation1 resource, the same key
        /// LoadStringWithCulture reloads them from.
        /// </summary>
        public static string defaultAllAuthor = GetString("Condition_Affiliation1");
        public static string defaultAllAffiliation = GetString("Condition_Affiliation1");
        public static string defaultAllLanguages = GetString("Condition_Affiliation1");
        public static string defaultAllTechonologies = GetString("Condition_Affiliation1");
        public static string defaultAllFeaturedSamples = GetString("Condition_Feature1");

        // First values; CodeBehindLoc reloads these on a language change.
        public static string defaultSearchConditionText = GetString("Condition_Textbox");
        /// <summary>
        /// Like the texts above, these are read once, in the culture current when the class is
        /// first used.
        /// </summary>
        public static string DownloadAllDisplayText = GetString("MainStatus_DownloadAll");
        public static string CancelAllDisplayText = GetString("MainStatus_CancelAll");
        public static string error_Server = GetString("Error_Server");
        public static string error_Port = GetString("Error_Port");
        public static string error_UserName = GetString("Error_UserName");
        public static string error_Password = GetString("Error_Password");
        public static string error_NumFormat = GetString("Error_NumFormat");
        public static string error_OutRange = GetString("Error_OutRange");
        public static string error_FolderCreated = GetString("Error_FolderCreated");
        public static string error_Occurs = GetString("Details_ErrorOccurs");
        public static string error_Success = GetString("Error_Success");

        // Featured searches, as "C:<text> A:<author> AF:<affiliations> T:<technologies>
        // L:<languages> V:<versions>".
        public static readonly string allFeatureSamplesFormateString = "C: A: AF: T: L: V:";
        /// <summary>
        /// Each featured search sets only the filter after its prefix and leaves the others empty;
        /// here only the author is "OneCode Team".
        /// </summary>
        public static readonly string oneCodeFeatureSamplesFormateString = "C: A:OneCode Team AF: T: L: V:";
        public static readonly string windows8FeatureSamplesFormateString = "C: A: AF: T:Windows 8 L: V:";
        public static readonly string windowsSDKSamplesFormateString = "C: A: AF: T:Windows SDK L: V:";
        public static readonly string wdkSamplesFormateString = "C: A: AF: T:Windows Driver Kit L: V:";
        public static readonly string windowsAzureFeatureSamplesFormateString = "C: A: AF: T:Windows Azure L: V:";
        public static readonly string SqlServerSamplesFormateString = "C: A: AF: T:SQL Server L: V:";
        public static readonly string wpfFeatureSamplesFormateString = "C: A: AF: T:WPF L: V:";
        public static readonly string winformSamplesFormateString = "C: A: AF: T:Windows Forms L: V:";
        public static readonly string html5FeatureSampleFormateString = "C: A: AF: T:HTML5 L: V:";
        public static readonly string windowsPhone7FeatureSampleFormateString = "C: A: AF: T:Windows Phone 7 L: V:";
        public static readonly string aspnetSamplesFormateString = "C: A: AF: T:ASP.NET L: V:";
        public static readonly string silverlightSamplesFormateString = "C: A: AF: T:Silverlight L: V:";
        public static readonly string ieSamplesFormateString = "C: A: AF: T:Internet Explorer L: V:";
        public static readonly string lightSwitchFormateString = "C: A: AF: T:LightSwitch L: V:";
        public static readonly string officeFormateString = "C: A: AF: T:Office L: V:";
        public static readonly string sharePointFormateString = "C: A: AF: T:SharePoint L: V:";

        /// <summary>
        /// The featured searches after "All", in the order of the resources Condition_Feature2 on.
        /// </summary>
        private static readonly string[] featuredSamplesFormateStrings = new string[]
        {
            oneCodeFeatureSamplesFormateString, windows8FeatureSamplesFormateString, windowsSDKSamplesFormateString,
            wdkSamplesFormateString, windowsAzureFeatureSamplesFormateString, SqlServerSamplesFormateString,
            wpfFeatureSamplesFormateString, winformSamplesFormateString, html5FeatureSampleFormateString,
            windowsPhone7FeatureSampleFormateString, aspnetSamplesFormateString, silverlightSamplesFormateString,
            ieSamplesFormateString, lightSwitchFormateString, officeFormateString, sharePointFormateString
        };

        /// <summary>
        /// Reloads the "all" display texts in the culture.
        /// </summary>
        public static void LoadStringWithCulture(CultureInfo culture)
        {
            // Only the "all" texts and the featured "all" text change here; the other
            // culture-bound fields keep their first values.
            string all = CurrentResourceManager.GetString("Condition_Affiliation1", culture);
            defaultAllVsVersions = all;
            defaultAllAuthor = all;
            defaultAllAffiliation = all;
            defaultAllLanguages = all;
            defaultAllTechonologies = all;
            // Condition_Feature1 is the "all featured" entry, which is why the featured list
            // itself starts at Condition_Feature2.
            defaultAllFeaturedSamples = CurrentResourceManager.GetString("Condition_Feature1", culture);
        }

        /// <summary>
        /// Featured text, in the current culture, to featured search.
        /// </summary>
        public static Dictionary<string, string> GetAllFeaturedSamplesDictionary()
        {
            // Keys are the featured texts in the current culture, and values are the filter
            // strings in the format above.
            return GetFeaturedSamplesDictionary(false);
        }

        /// <summary>
        /// As GetAllFeaturedSamplesDictionary, without LightSwitch, which version 11 drops.
        /// </summary>
        public static Dictionary<string, string> GetAllFeaturedSamplesDictionaryForDev11()
        {
            // For example, the LightSwitch entry that the full dictionary keys by
            // Condition_Feature15 does not appear here.
            return GetFeaturedSamplesDictionary(true);
        }

        public static List<string> GetAllFeaturedSamplesString()
        {
            // Only the display texts, for filling a list.
            return new List<string>(GetFeaturedSamplesDictionary(false).Keys);
        }

        public static List<string> GetAllFeaturedSamplesStringForDev11()
        {
            return new List<string>(GetFeaturedSamplesDictionary(true).Keys);
        }

        private static Dictionary<string, string> GetFeaturedSamplesDictionary(bool forDev11)
        {
            Dictionary<string, string> featuredSamples = new Dictionary<string, string>();
            // The resource number is always the array index plus 2, even when an entry is skipped.
            // Index 0 (OneCode) reads Condition_Feature2, index 13 (LightSwitch) reads
            // Condition_Feature15, and index 15 (SharePoint) reads Condition_Feature17.
            for (int i = 0; i < featuredSamplesFormateStrings.Length; i++)
            {
                if (!forDev11 || featuredSamplesFormateStrings[i] != lightSwitchFormateString)
                {
                    // Dictionary.Add throws if two resources yield the same text, so the featured
                    // texts must differ in every culture.
                    featuredSamples.Add(GetString("Condition_Feature" + (i + 2)), featuredSamplesFormateStrings[i]);
                }
            }
            return featuredSamples;
        }

        private static string GetString(string key)
        {
            // Follows the resource manager's culture fallback; a missing key gives null.
            return CurrentResourceManager.GetString(key, CurrentCultrue);
        }
    }
}
