/*
 * Holds the user-scoped settings of the sample browser in an ApplicationSettingsBase store,
 * reached through one shared instance. Each property reads and writes the base indexer under a key
 * spelled exactly like the property name, so renaming only one of the two loses the stored value.
 * Until a value is set, it reads as its DefaultSettingValue, converted to the property's type. The
 * list settings keep one entry per line, separated by CR LF. Changes reach disk only when the base
 * class's Save runs.
 */
using System.Configuration;

namespace SampleBrowser.Properties
{
    /// <summary>
    /// The user's settings of the library, also edited by the package's options pages.
    /// </summary>
    public sealed partial class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized makes the base class lock around reads and writes of values. The cast needs
        /// the returned object to still be this Settings.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// Every caller gets the same instance, so a value set anywhere is seen everywhere.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Root folder of the downloads; empty until chosen.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string DownloadLocation
        {
            // The indexer returns object, so this cast throws if a value of another type was
            // stored under this key.
            get { return (string)this["DownloadLocation"]; }
            set { this["DownloadLocation"] = value; }
        }

        /// <summary>
        /// 0 no proxy, 1 the system's proxy, 2 the custom proxy.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int ProxyMode
        {
            // This unboxing cast needs the stored value to be an int; the default text "0" becomes
            // int 0 because the property is declared int.
            get { return (int)this["ProxyMode"]; }
            set { this["ProxyMode"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyServer
        {
            get { return (string)this["ProxyServer"]; }
            set { this["ProxyServer"] = value; }
        }

        /// <summary>
        /// The port is kept as text, so nothing here checks that it holds a number or a valid
        /// range.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyPort
        {
            get { return (string)this["ProxyPort"]; }
            set { this["ProxyPort"] = value; }
        }

        /// <summary>
        /// Http, Socks5 or Ftp; empty counts as Http.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyType
        {
            get { return (string)this["ProxyType"]; }
            set { this["ProxyType"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyUserName
        {
            get { return (string)this["ProxyUserName"]; }
            set { this["ProxyUserName"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyPassword
        {
            get { return (string)this["ProxyPassword"]; }
            set { this["ProxyPassword"] = value; }
        }

        /// <summary>
        /// How many history lines are kept.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("10")]
        public int historySize
        {
            // The default text "10" reads back as int 10.
            get { return (int)this["historySize"]; }
            set { this["historySize"] = value; }
        }

        /// <summary>
        /// The interface culture, such as ja-JP; empty follows the IDE's language.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastUICulture
        {
            get { return (string)this["LastUICulture"]; }
            set { this["LastUICulture"] = value; }
        }

        /// <summary>
        /// The search history: one formatted condition a line, oldest first.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string searchConditions
        {
            // A new condition belongs on a new last line, because the oldest line comes first.
            get { return (string)this["searchConditions"]; }
            set { this["searchConditions"] = value; }
        }

        /// <summary>
        /// Favourite searches of earlier versions, moved into the application data store.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string FavoriteSearchesString
        {
            get { return (string)this["FavoriteSearchesString"]; }
            set { this["FavoriteSearchesString"] = value; }
        }

        /// <summary>
        /// The default splits on CR LF into five entries; the last is "Others".
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("Visual Studio 2008\r\nVisual Studio 2010\r\nVisual Studio 2012\r\nVisual Studio LightSwitch\r\nOthers")]
        public string VsVersionsListString
        {
            get { return (string)this["VsVersionsListString"]; }
            set { this["VsVersionsListString"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("C#\r\nVB\r\nC++\r\nF#\r\nJavaScript")]
        public string LanguegesListString
        {
            // The key keeps the property's own spelling, so both must change together.
            get { return (string)this["LanguegesListString"]; }
            set { this["LanguegesListString"] = value; }
        }

        /// <summary>
        /// The default holds fifteen lines, one entry each.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("ASP.NET\r\nHTML5\r\nInternet Explorer\r\nLightSwitch\r\nOffice\r\nSharePoint\r\nSilverlight\r\nSQL Server\r\nWindows 8\r\nWindows Azure\r\nWindows Driver Kit\r\nWindows Forms\r\nWindows Phone 7\r\nWindows SDK\r\nWPF")]
        public string TechnologiesListString
        {
            get { return (string)this["TechnologiesListString"]; }
            set { this["TechnologiesListString"] = value; }
        }

        /// <summary>
        /// The default splits into three entries, with "All" first.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("All\r\nMicrosoft\r\nCommunity")]
        public string AffiliationsListString
        {
            get { return (string)this["AffiliationsListString"]; }
            set { this["AffiliationsListString"] = value; }
        }
    }
}
