/*
 * Lets the user edit and persist the application's settings: the sample download folder, the proxy
 * mode and details, the search history size and the UI language. InitConfigWindow copies the
 * stored values from Settings.Default into the controls and checks the stored folder, and then
 * marks the page unchanged. Edits call SetSaveButtonEnable(true), which both enables the save
 * button and sets _hasConfigChanged, the flag consulted when the user tries to leave. Saving
 * validates the proxy, the folder and the history count in that order, writes each value into
 * Settings.Default, persists them and then navigates away. The first instance is kept in the
 * static _configWindow, and the static Proxy property keeps the active proxy in step with
 * GlobalProxySelection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SampleBrowser.Common;
using System.IO;
using System.Net;
using SampleBrowser.Properties;
using SampleBrowser.LocalStore;
using System.ComponentModel;
using SampleBrowser.UserControls;
using System.Globalization;
using SampleBrowser.LocalizationHelper;

namespace SampleBrowser
{
    /// <summary>
    /// Interaction logic for ConfigWindow.xaml
    /// </summary>
    public partial class ConfigWindow : UserControl
    {
        /// <summary>
        /// Holds the first instance constructed; later instances leave it pointing at that first
        /// one.
        /// </summary>
        public static ConfigWindow _configWindow = null;

        /// <summary>
        /// Seting has been changed flag.
        /// </summary>
        public bool _hasConfigChanged = false;

        #region Constructor & Page initializtion

        /// <summary>
        /// Builds the XAML controls first, so every named control used by the other methods exists
        /// before anything runs.
        /// </summary>
        public ConfigWindow()
        {
            InitializeComponent();
            // Only an unset field is filled, so a second ConfigWindow never replaces the first as
            // the shared instance.
            if (_configWindow == null)
            {
                _configWindow = this;
            }
        }

        /// <summary>
        /// Runs on every Loaded event, so each time the page is shown it is refilled from
        /// Settings.Default and any unsaved edits are dropped.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            InitConfigWindow();
        }

        /// <summary>
        /// Setting historyItemCountTextBox.Text and the language index raises change handlers that
        /// call SetSaveButtonEnable(true), which is why SetSaveButtonEnable(false) comes last and
        /// the page starts out unchanged.
        /// </summary>
        public void InitConfigWindow()
        {
            // Init download location.
            txtDownloadLocation.Text = Settings.Default.DownloadLocation;
            // The count shown is the live value held by QueryConditionsControl, not the value read
            // from Settings.Default.
            historyItemCountTextBox.Text = QueryConditionsControl.historySize.ToString();
            // Init proxy setting.
            LoadProxySetting();

            // Init language setting.
            LoadLanguageSetting();
            // LoadLanguageSetting only selects an index when a culture is stored, so this line
            // also covers the blank case by using the shared current index.
            comboBoxLanguage.SelectedIndex = CommonConstants.currentLanguageIndex;

            // Whether both download and proxy setting have no errors
            HasDownloadSettingErrors();

            // Disable save button
            SetSaveButtonEnable(false);
        }

        #endregion

        #region Validate Setting Data

        /// <summary>
        /// Validate custom proxy data, include server address and port number.
        /// Return true when no proxy type is chosen or proxy radiobtn is choosen 
        /// and with valid input data
        /// </summary>
        /// <returns></returns>
        private bool ValidateCustomProxy()
        {
            // Only the custom mode is checked; with no proxy or the system proxy selected, the
            // method returns true without reading any text box.
            if (radioCustom.IsChecked == true)
            {
                // Fields are checked in order: server, port, user name, password. The first empty
                // one gets a message and the focus, so only one problem is reported per attempt.
                if (string.IsNullOrEmpty(this.serverTextBox.Text.Trim()))
                {
                    NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Occurs, CommonConstants.error_Server);
                    this.serverTextBox.Focus();
                    return false;
                }

                if (string.IsNullOrEmpty(this.portTextBox.Text.Trim()))
                {
                    NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Occurs, CommonConstants.error_Port);
                    this.portTextBox.Focus();
                    return false;
                }

                if (string.IsNullOrEmpty(this.userNameTextBox.Text.Trim()))
                {
                    NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Occurs, CommonConstants.error_UserName);
                    this.userNameTextBox.Focus();
                    return false;
                }

                // The password is not trimmed, so a password made only of spaces is accepted.
                if (string.IsNullOrEmpty(this.passwordTextBox.Password))
                {
                    NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Occurs, CommonConstants.error_Password);
                    this.passwordTextBox.Focus();
                    return false;
                }            
            }
            return true;
        }

        // validate history size input
        private bool ValidateHistoryCount()
        {
            // Returns true only for a non-negative int. Invalid text shows the "not valid" note,
            // and empty text shows the "default" note; the two notes are never shown together.
            int itemCount = 0;
            string originHistoryItemCount = this.historyItemCountTextBox.Text.Trim();
            // The text is trimmed, so " 5 " passes while "-1", "abc" and a number past the int
            // range fail.
            if (!string.IsNullOrEmpty(originHistoryItemCount) && (!int.TryParse(originHistoryItemCount, out itemCount) || itemCount < 0))
            {
                this.historyCountValidTextBlock.Visibility = System.Windows.Visibility.Visible;
                this.historyCountDefaultTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                return false;
            }
            else if(string.IsNullOrEmpty(originHistoryItemCount))
            {
                // Empty text is put back to the current size and still returns false, so this save
                // stops. The refilled box then passes on the next save.
                this.historyItemCountTextBox.Text = QueryConditionsControl.historySize.ToString();
                this.historyCountDefaultTextBlock.Visibility = System.Windows.Visibility.Visible;
                this.historyCountValidTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                return false;
            }
            else
            {
                this.historyCountValidTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                this.historyCountDefaultTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                return true;
            }
        }
        /// <summary>
        /// Broswer btn that open a folder browser dialog.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            //Create FolderBrowse dialog box
            System.Windows.Forms.FolderBrowserDialog openFileBrowser = new System.Windows.Forms.FolderBrowserDialog();

            //Setup diolog box properties
            openFileBrowser.ShowNewFolderButton = true;
            // The dialog caption is looked up in the resources for the currently selected culture,
            // so it follows a language change that has not yet been saved.
            openFileBrowser.Description = CommonConstants.CurrentResourceManager.GetString("Settings_FolderDialog", CommonConstants.CurrentCultrue);
                
            //show the diolog box
            if (openFileBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //diolog box shows 
                txtDownloadLocation.Text = openFileBrowser.SelectedPath;
                // Only the red border is reset here. The error text block stays visible until the
                // next validation or the create-folder button changes it.
                txtDownloadLocation.BorderBrush = Brushes.Black;
            }
        }
     
        /// <summary>
        /// Runs only after ValidateDownloadLocation has passed, and that method has appended a
        /// trailing backslash to the box. The stored path therefore ends with "\", e.g.
        /// "C:\Samples\".
        /// </summary>
        private void SaveDownloadLocation()
        {
            Settings.Default.DownloadLocation = txtDownloadLocation.Text.Trim();
        }

        /// <summary>
        /// Validate download location.
        /// </summary>
        /// <returns>If download location is valid.</returns>
        private bool ValidateDownloadLocation()
        {
            // Reads the text box. Checks run in order (blank, not rooted, missing folder, store
            // cannot open), and the first failure shows its message through ChangeTxtErrorVisible
            // and returns false.
            if (string.IsNullOrWhiteSpace(txtDownloadLocation.Text))
            {
                ChangeTxtErrorVisible(txtErrorChooseFolder);
                txtDownloadLocation.BorderBrush = System.Windows.Media.Brushes.Red;
                btnCreateFolder.Visibility = System.Windows.Visibility.Collapsed;
                return false;
            }

            // Changes the visible text as a side effect: "C:\Samples" becomes "C:\Samples\" before
            // the later checks run.
            if (!txtDownloadLocation.Text.EndsWith("\\"))
            {
                txtDownloadLocation.Text += "\\";
            }

            // A relative entry such as "Samples\" fails here, while "C:\Samples\" passes on to the
            // existence check.
            if (!Path.IsPathRooted(txtDownloadLocation.Text))
            {
                txtDownloadLocation.BorderBrush = Brushes.Red;
                ChangeTxtErrorVisible(txtErrorAbsolutePath);
                btnCreateFolder.Visibility = System.Windows.Visibility.Collapsed;
                return false;
            }

            // This is the only failure that shows btnCreateFolder, since creating the folder can
            // fix it; every other branch collapses that button.
            if (!Directory.Exists(txtDownloadLocation.Text))
            {
                txtDownloadLocation.BorderBrush = System.Windows.Media.Brushes.Red;
                ChangeTxtErrorVisible(txtErrorNotExist);
                btnCreateFolder.Visibility = System.Windows.Visibility.Visible;
                return false;
            }

            try
            {
                // When CurrentVSVersion is 11 or higher, the store is opened from the fixed
                // SamplesXMLDev11Path and not from the chosen folder. In that case the chosen
                // folder only has to exist.
                if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                {
                    SampleXMLStore.Open(CommonConstants.SamplesXMLDev11Path);
                    
                }
                else
                {
                    SampleXMLStore.Open(txtDownloadLocation.Text);
                }
                txtDownloadLocation.BorderBrush = Brushes.Black;
                // Showing txtErrorEmpty acts as the "no error" state, because
                // ChangeTxtErrorVisible hides every other message block when it shows this one.
                ChangeTxtErrorVisible(txtErrorEmpty);
            }
            catch (UnauthorizedAccessException)
            {
                ChangeTxtErrorVisible(txtErrorAccessDenied);
                txtDownloadLocation.BorderBrush = Brushes.Red;
                return false;
            }
            catch (Exception ex)
            {
                // Any other exception's message is copied into the generic error block so the user
                // sees the cause.
                this.txtErrorExceptionMessage.Text = ex.Message;
                ChangeTxtErrorVisible(txtErrorException);
                txtDownloadLocation.BorderBrush = Brushes.Red;
                return false;
            }
            btnCreateFolder.Visibility = System.Windows.Visibility.Collapsed;
            return true;
        }

       /// <summary>
       /// Do not validate data. 
       /// Use this method when exit from empty directory error.
       /// </summary>
       /// <returns>Whether the download settings have error.</returns>
        public bool HasDownloadSettingErrors()
        {
            // This checks the stored Settings value rather than the text box, and returns true
            // when there is an error, the reverse of ValidateDownloadLocation. Every check below
            // reads that value, so it holds before the settings page has loaded and filled the box.
            if (string.IsNullOrWhiteSpace(Settings.Default.DownloadLocation))
            {
                // Runs the same checks in the same order as ValidateDownloadLocation, but no
                // trailing backslash is added here. A blank stored value also clears the text box.
                txtDownloadLocation.Text = "";
                txtDownloadLocation.BorderBrush = Brushes.Red;
                ChangeTxtErrorVisible(txtErrorChooseFolder);
                btnCreateFolder.Visibility = System.Windows.Visibility.Collapsed;
                return true;
            }

            if (!Path.IsPathRooted(Settings.Default.DownloadLocation))
            {
                txtDownloadLocation.BorderBrush = Brushes.Red;
                ChangeTxtErrorVisible(txtErrorAbsolutePath);
                btnCreateFolder.Visibility = System.Windows.Visibility.Collapsed;
                return true;
            }

            // A stored folder that was deleted since the last save shows the create-folder button
            // here too, so the user can recreate it from this page.
            if (!Directory.Exists(Settings.Default.DownloadLocation))
            {
                txtDownloadLocation.BorderBrush = Brushes.Red;
                ChangeTxtErrorVisible(txtErrorNotExist);
                btnCreateFolder.Visibility = System.Windows.Visibility.Visible;
                return true;
            }

            try
            {
                // Same branch on CurrentVSVersion as in ValidateDownloadLocation, so both methods
                // try to open the same store for the same setting.
                if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                {
                    SampleXMLStore.Open(CommonConstants.SamplesXMLDev11Path);
                }
                else
                {
                    SampleXMLStore.Open(Settings.Default.DownloadLocation);
                }
                txtDownloadLocation.BorderBrush = Brushes.Black;
                ChangeTxtErrorVisible(txtErrorEmpty);
            }
            catch (UnauthorizedAccessException)
            {
                ChangeTxtErrorVisible(txtErrorAccessDenied);
                txtDownloadLocation.BorderBrush = Brushes.Red;
                return true;
            }
            catch (Exception ex)
            {
                this.txtErrorExceptionMessage.Text = ex.Message;
                ChangeTxtErrorVisible(txtErrorException);
                txtDownloadLocation.BorderBrush = Brushes.Red;
                return true;
            }
            btnCreateFolder.Visibility = System.Windows.Visibility.Collapsed;
            return false;
        }

        /// <summary>
        /// Only one message block under txtErrorMessages is visible at a time. Items in that panel
        /// that are not TextBlocks are left as they are.
        /// </summary>
        private void ChangeTxtErrorVisible(TextBlock textBlock)
        {
            //Set all txt error message invisible, and then make the specific one visible.
            foreach (var item in this.txtErrorMessages.Children)
            {
                if (item is TextBlock)
                {
                    (item as TextBlock).Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            textBlock.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        #region Proxy Validate & Save


        /// <summary>
        /// ProxyMode 1 uses the system default proxy, 2 builds a custom proxy from the stored
        /// fields, and 0 or any other value means no proxy. Either way, the result is also assigned
        /// to GlobalProxySelection.Select so that default web requests use it.
        /// </summary>
        public static WebProxy Proxy
        {
            get
            {
                if (_proxyInitialized == false)
                {
                    switch (Settings.Default.ProxyMode)
                    {
                        case 1:
                            _proxy = WebProxy.GetDefaultProxy();
                            break;
                        case 2:
                            _proxy = new WebProxy();
                            _proxy.Credentials = new NetworkCredential(Settings.Default.ProxyUserName, Settings.Default.ProxyPassword);
                            _proxy.Address = new Uri(string.Format("{0}://{1}:{2}", Settings.Default.ProxyType, Settings.Default.ProxyServer, Settings.Default.ProxyPort));
                            break;
                        case 0:
                        default:
                            _proxy = null;
                            break;
                    }
                    GlobalProxySelection.Select = _proxy;
                }
                return _proxy;

            }
            // Assigning the property also updates the global selection, so the proxy used by
            // default web requests changes at once.
            set
            {
                _proxy = value;
                GlobalProxySelection.Select = _proxy;
            }
        }
        private static bool _proxyInitialized = false;
        private static WebProxy _proxy = null;

        #endregion

        #region Save & Back
        /// <summary>
        /// Marks any running search as ended before shutting down the dispatcher of the
        /// application's UI thread, which closes the application.
        /// </summary>
        private void closeImgBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainWindow._searchStatus = Models.SearchStatus.End;
            Application.Current.Dispatcher.InvokeShutdown();
        }
        private void saveSettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            SaveSettingsBtn_ClickHelper();
        }

        /// <summary>
        /// The || chain stops at the first failure. If the proxy check fails,
        /// ValidateDownloadLocation does not run and the folder text is left without its trailing
        /// backslash.
        /// </summary>
        public void SaveSettingsBtn_ClickHelper()
        {
            try
            {
                //Ensure all data is valid
                if (!ValidateCustomProxy() || !ValidateDownloadLocation() ||
                    this.HasProxySettingErrors() || !ValidateHistoryCount())
                {
                    return;
                }
                //all data is valid is saved
                SaveDownloadLocation();
                SaveProxySetting();
                SaveHistoryCountSetting();
                SaveUICultureSetting();
                Settings.Default.Save();
                
                //disable save Btn
                SetSaveButtonEnable(false);


                //Inicate to show content
                if (StartupWindow._enterMainWindowAfterSetting || string.IsNullOrEmpty(StartupWindow._currentWindow))
                {
                    StartupWindow._enterMainWindowAfterSetting = false;
                    //Navigate to what the user selected
                    if (StartupWindow._entryCaller.HasValue)
                    {
                        StartupWindow.NavigateToMainWindowFromEntryCaller(StartupWindow._entryCaller);
                    }
                    else
                    {
                        StartupWindow.NavigateToMainWindow();
                    }
                    StartupWindow._currentWindow = CommonConstants.SettingsWindowName;
                }
                else // if the user is verifying whether the setting works
                {
                    SwitchImgBtnClick();
                }
            }
            catch (Exception exc)
            {
                // The error is shown to the user and then rethrown, so the caller still receives
                // the exception.
                NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Occurs, exc.Message);
                throw;
            }
        }

        private void SaveHistoryCountSetting()
        {
            string newHistoryItemCount = this.historyItemCountTextBox.Text.Trim();
            // ValidateHistoryCount has already accepted this text as a non-negative int, which is
            // why Parse is used without TryParse.
            Settings.Default.historySize = int.Parse(newHistoryItemCount);
            Settings.Default.Save();
            QueryConditionsControl.historySize = int.Parse(newHistoryItemCount);
        }

        private void SaveUICultureSetting()
        {
            // Stores the culture name, e.g. "ja-JP", which LoadLanguageSetting maps back to combo
            // box index 3 on the next load.
            Settings.Default.LastUICulture = CommonConstants.CurrentCultrue.Name;
        }
        #endregion

        #region Proxy Setting
        /// <summary>
        /// These strings serve both as the stored ProxyType values and as the URI scheme written
        /// into the proxy address, so changing one changes both.
        /// </summary>
        private string httpProxyType = "Http";
        private string socks5ProxyType = "Socks5";
        private string ftpProxyType = "Ftp";

        /// <summary>
        /// Any ProxyMode other than 1 or 2 is shown as "no proxy". Those modes also clear and
        /// disable the custom fields, while mode 2 refills them from settings.
        /// </summary>
        private void LoadProxySetting()
        {
            switch (Settings.Default.ProxyMode)
            {
                case 1:
                    radioBtnIE.IsChecked = true;
                    SetCustomProxyEnable(false);
                    break;
                case 2:
                    radioCustom.IsChecked = true;
                    InitialUIDefaultCustonSetting();
                    break;
                case 0:
                default:
                    radioBtnNo.IsChecked = true;
                    SetCustomProxyEnable(false);
                    break;
            }
        }

        /// <summary>
        /// The indexes must follow the order of the items in comboBoxLanguage. Any culture not
        /// listed, including one that is well-formed, selects index 0.
        /// </summary>
        private void LoadLanguageSetting()
        {
            if (!string.IsNullOrWhiteSpace(Settings.Default.LastUICulture))
            {
                int languageIndex;
                switch (Settings.Default.LastUICulture)
                {
                    case "zh-CN":
                        languageIndex = 1;
                        break;
                    case "zh-TW":
                        languageIndex = 2;
                        break;
                    case "ja-JP":
                        languageIndex = 3;
                        break;
                    case "tr-TR":
                        languageIndex = 4;
                        break;
                    case "pl-PL":
                        languageIndex = 5;
                        break;
                    case "pt-BR":
                        languageIndex = 6;
                        break;
                    case "ru-RU":
                        languageIndex = 7;
                        break;
                    case "fr-FR":
                        languageIndex = 8;
                        break;
                    case "it-IT":
                        languageIndex = 9;
                        break;
                    case "ko-KR":
                        languageIndex = 10;
                        break;
                    case "cs-CZ":
                        languageIndex = 11;
                        break;
                    case "de-DE":
                        languageIndex = 12;
                        break;
                    case "es-ES":
                        languageIndex = 13;
                        break;
                    default:
                        languageIndex = 0;
                        break;
                }
                CommonConstants.currentLanguageIndex = languageIndex;
                // Setting SelectedIndex can raise comboBoxLanguage_SelectionChanged, which
                // rebuilds the current culture from the selected item's Tag.
                comboBoxLanguage.SelectedIndex = languageIndex;
            }
        }

        private void SaveProxySetting()
        {
            // The mode buttons are tested in order: none, system, custom. If none of them is
            // checked, neither the setting nor the proxy changes.
            if (radioBtnNo.IsChecked == true)
            {
                Settings.Default.ProxyMode = 0;
                Proxy = null;
            }
            else if (radioBtnIE.IsChecked == true)
            {
                Settings.Default.ProxyMode = 1;
                Proxy = WebProxy.GetDefaultProxy();
            }
            else if (radioCustom.IsChecked == true)
            {
                Settings.Default.ProxyMode = 2;
                string port = portTextBox.Text.Trim();
                Settings.Default.ProxyPort = port;
                // Http wins if checked, then Socks5, and anything else counts as Ftp.
                string proxyType = this.httpRadioButton.IsChecked == true ? httpProxyType : (this.socksRadioButton.IsChecked == true ? socks5ProxyType : ftpProxyType);
                Settings.Default.ProxyType = proxyType;
                string server = serverTextBox.Text.Trim();
                // If the server text starts with the proxy type as its scheme, that prefix is
                // removed from it.
                if (server.StartsWith(proxyType + "://"))//last time input server,not chosen proxy
                {
                    server = server.Substring((proxyType + "://").Length);
                }
                // Every custom field is written into Settings.Default before the proxy object is
                // built, so a read of Proxy from settings sees the new values.
                Settings.Default.ProxyServer = server;
                Settings.Default.ProxyUserName = userNameTextBox.Text.Trim();
                Settings.Default.ProxyPassword = passwordTextBox.Password;
                Proxy = new WebProxy();
                Proxy.Credentials = new NetworkCredential(userNameTextBox.Text.Trim(), passwordTextBox.Password);
                Proxy.Address = new Uri(string.Format("{0}://{1}:{2}", proxyType, server, port));
            }
            
        }

        /// <summary>
        /// Reports no errors in every case, so the custom proxy checks in the save path come from
        /// ValidateCustomProxy alone.
        /// </summary>
        private bool HasProxySettingErrors()
        {
            return false;
        }

        //clear proxy text box
        private void SetCustomProxyEnable(bool enableFlag)
        {
            // Every field is cleared whatever the flag is, and Http is re-checked. Enabling custom
            // mode therefore needs InitialUIDefaultCustonSetting afterwards to refill the stored
            // values.
            this.serverTextBox.IsEnabled = enableFlag;
            this.serverTextBox.Clear();
            this.portTextBox.IsEnabled = enableFlag;
            this.portTextBox.Clear();
            this.httpRadioButton.IsEnabled = enableFlag;
            this.socksRadioButton.IsEnabled = enableFlag;
            this.ftpRadioButton.IsEnabled = enableFlag;
            this.httpRadioButton.IsChecked = true;
            this.userNameTextBox.IsEnabled = enableFlag;
            this.userNameTextBox.Clear();
            this.passwordTextBox.IsEnabled = enableFlag;
            this.passwordTextBox.Clear();
        }

        private void radioBtnNo_Click(object sender, RoutedEventArgs e)
        {
            // Tests all three mode buttons, not only radioBtnNo, so the result depends only on
            // which mode is now checked.
            if (radioBtnNo.IsChecked == true)
                SetCustomProxyEnable(false);
            else if (radioBtnIE.IsChecked == true)
                SetCustomProxyEnable(false);
            else if (radioCustom.IsChecked == true)
            {
                InitialUIDefaultCustonSetting();
            }
            SetSaveButtonEnable(true);
        }
        
        //proxy config UI customProxyGrid
        private void InitialUIDefaultCustonSetting()
        {
            // Does nothing unless custom mode is checked. SetCustomProxyEnable(true) clears the
            // fields first, and then the stored values are put back.
            if (radioCustom.IsChecked == true)
            {
                SetCustomProxyEnable(true);
                this.serverTextBox.Text = Settings.Default.ProxyServer;
                string port = Settings.Default.ProxyPort;
                // With no stored port, the box shows 80, the port that goes with the default Http
                // type.
                this.portTextBox.Text = string.IsNullOrEmpty(port) ? "80" : port;
                string proxyType = Settings.Default.ProxyType;
                // A stored type that matches none of the three strings leaves Http checked, as set
                // by SetCustomProxyEnable.
                if (string.IsNullOrEmpty(proxyType) || proxyType == this.httpProxyType)
                {
                    this.httpRadioButton.IsChecked = true;
                }
                else if (proxyType == this.socks5ProxyType)
                {
                    this.socksRadioButton.IsChecked = true;
                }
                else if (proxyType == this.ftpProxyType)
                {
                    this.ftpRadioButton.IsChecked = true;
                }

                this.userNameTextBox.Text = Settings.Default.ProxyUserName;
                this.passwordTextBox.Password = Settings.Default.ProxyPassword;
            }
        }

        private void httpRadioButton_Click(object sender, RoutedEventArgs e)
        {
            //http port is 80
            if (this.httpRadioButton.IsChecked == true)
            {
                    // The stored port is restored only when the stored type matches the clicked
                    // one; otherwise the type's default is used. For example, if Socks5 with port
                    // 1080 is stored, clicking Http shows 80 and clicking Socks5 again shows 1080.
                    string proxyType = Settings.Default.ProxyType;
                    if (proxyType == this.httpProxyType)
                    {
                        string port = Settings.Default.ProxyPort;
                        this.portTextBox.Text = string.IsNullOrEmpty(port) ? "80" : port;
                    }
                    else
                    {
                        this.portTextBox.Text = "80";
                    }
            }
            SetSaveButtonEnable(true);
        }
        //socks port is 1080
        private void socksRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Same rule as the Http handler, with 1080 as the default port.
            if (this.socksRadioButton.IsChecked == true)
            {
                string proxyType = Settings.Default.ProxyType;
                if (proxyType == this.socks5ProxyType)
                {
                    string port = Settings.Default.ProxyPort;
                    this.portTextBox.Text = string.IsNullOrEmpty(port) ? "1080" : port;
                }
                else
                {
                    this.portTextBox.Text = "1080";
                }
            }
            SetSaveButtonEnable(true);
        }
        //ftp port is 21
        private void ftpRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Same rule as the Http handler, with 21 as the default port.
            if (this.ftpRadioButton.IsChecked == true)
            {
                string proxyType = Settings.Default.ProxyType;
                if (proxyType == this.ftpProxyType)
                {
                    string port = Settings.Default.ProxyPort;
                    this.portTextBox.Text = string.IsNullOrEmpty(port) ? "21" : port;
                }
                else
                {
                    this.portTextBox.Text = "21";
                }
            }
            SetSaveButtonEnable(true);
        }

        //validate port
        private void portTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release except Return re-parses the whole box. Empty text fails TryParse,
            // so the message also appears after the box is cleared.
            if (e.Key != Key.Return)
            {
                //transfer from string to digit
                string originStr = portTextBox.Text.Trim();
                int result = 0;
                bool parsed = Int32.TryParse(originStr, out result);
                if (parsed == false)
                {
                    NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Occurs, CommonConstants.error_NumFormat);
                    portTextBox.Focus();
                    return;
                }
                // 65535 is the highest TCP/UDP port number, so a value such as 70000 is rejected
                // here.
                if (result < 0 || result > 65535)
                {
                    NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Occurs, CommonConstants.error_OutRange);
                    portTextBox.Focus();
                    return;
                }
            }
        }
        #endregion

        #region Page Swich

        /// <summary>
        /// Button to switch from config window to main window
        /// </summary>
        private void switchImgBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // With unsaved changes, leaving is replaced by disabling all windows and showing the
            // navigation window's dialogue grid. What happens next depends on that dialogue.
            if (_hasConfigChanged == true)
            {
                NavigateWindow.SetAllWindowsEnable(false);
                NavigateWindow._naviWindow.DialogueBoxGrid.Visibility = System.Windows.Visibility.Visible;
                return;
            }
            else
            {
                SwitchImgBtnClick();
            }
        }

        public void SwitchImgBtnClick()
        {
            // Clears the flag so that a later save from this page does not carry on to the main
            // window.
            StartupWindow._enterMainWindowAfterSetting = false;
            // Both branches go back to the previous window. Only when the stored folder exists and
            // the main window reports no config error is the settings page also recorded as the
            // current window.
            if (!Directory.Exists(Settings.Default.DownloadLocation) || MainWindow._mainWindow._configErrorOccur)
            {
                StartupWindow.NavigateToPreviousWindow();
            }
            else
            {
                StartupWindow.NavigateToPreviousWindow();

                StartupWindow._currentWindow = CommonConstants.SettingsWindowName;
            }
        }
        #endregion

        /// <summary>
        /// text change event
        /// </summary>
        //txt input validate
        private void historyItemCountTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Unlike ValidateHistoryCount, this uses uint and allows empty text. "-1" is flagged
            // at once, while "3000000000" passes here and is rejected only at save because it
            // exceeds the int range.
            uint itemCount = 0;
            string originHistoryItemCount = this.historyItemCountTextBox.Text.Trim();
            
            if (!string.IsNullOrEmpty(originHistoryItemCount) && !uint.TryParse(originHistoryItemCount, out itemCount))
            {
                this.historyCountValidTextBlock.Visibility = System.Windows.Visibility.Visible;
                this.historyCountDefaultTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                // Selecting the bad text lets the next keystroke replace it.
                this.historyItemCountTextBox.SelectAll();
            }
            else
            {
                this.historyCountValidTextBlock.Visibility = System.Windows.Visibility.Collapsed;
                this.historyCountDefaultTextBlock.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Any edit, valid or not, marks the page as changed.
            SetSaveButtonEnable(true);
        }

        private void txtBlock_TextChanged(object sender, TextChangedEventArgs e)
        {

            // Any text change routed to this handler marks the page as changed.
            SetSaveButtonEnable(true);
        }

        private void SetSaveButtonEnable(bool enable)
        {
            // The dirty flag and the button state are always set together, so an enabled save
            // button means leaving will prompt the user.
            _hasConfigChanged = enable;
            this.saveSettingsBtn.IsEnabled = enable;
        }

        #region Other Events
       
        //Create Folder
        private void btnCreateFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Creates whatever path the box holds, without validating it first.
                // CreateDirectory also creates missing parent folders, so "C:\a\b\" works even
                // when "C:\a" does not exist.
                string path = this.txtDownloadLocation.Text;
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                ChangeTxtErrorVisible(txtErrorEmpty);
                btnCreateFolder.Visibility = System.Windows.Visibility.Collapsed;
                // The message box helper is reused with the success title to confirm the new
                // folder. The path is checked again by ValidateDownloadLocation on the next save.
                NavigateWindow.ShowErrorMsgBox(true, CommonConstants.error_Success, CommonConstants.error_FolderCreated);
            }
            catch (Exception exc)
            {
                this.txtErrorExceptionMessage.Text = exc.Message;
                ChangeTxtErrorVisible(txtErrorException);
            }
            
        }


        private void txtDownloadLocation_KeyUp(object sender, KeyEventArgs e)
        {
        }



        private void txtDownloadLocation_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Return current folders containing current path
        /// </summary>
        /// <param name="path">local file path</param>
        /// <returns>Current folders containing current path</returns>
        private List<string> GetCurrentFolders(string path)
        {
            // Keeps every folder whose path begins with the given text, using a case-sensitive
            // match. For example, "C:\Sa" keeps "C:\Samples" and "C:\Sales" but not "c:\samples".
            List<string> allFolders = FileHelper.GetAllFodersInComputer();
            List<string> currentFolders = new List<string>();
            foreach (string item in allFolders)
            {
                if (item.StartsWith(path))
                {
                    currentFolders.Add(item);
                }
            }
            return currentFolders;
        }

        //comboBoxLanguage choose
        private void comboBoxLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The counter is never reset here, so only the first selection change after start-up
            // is left out of the dirty check.
            CommonConstants.currentLanguageIndex = comboBoxLanguage.SelectedIndex;
            CommonConstants.languageUserChangedTimes++;

            //set the saveBtnEnable, set hasConfigChanged = true;when setting changed exit will prompt
            //there is a initialisation while start
            if (CommonConstants.languageUserChangedTimes > 1)
            {
                SetSaveButtonEnable(true);
            }

            System.Windows.Controls.ComboBoxItem item =
                comboBoxLanguage.SelectedItem as System.Windows.Controls.ComboBoxItem;
            // The item's Tag holds a culture name such as "de-DE". A name that .NET does not
            // recognise makes the CultureInfo constructor throw.
            CultureInfo culture = new CultureInfo(item.Tag as string);
            // The previous culture is kept before it is replaced. Then the strings, the
            // code-behind labels and the XAML properties are reloaded in turn, so the interface
            // switches language at once, while saving only persists the culture name.
            CommonConstants.OldCulture = CommonConstants.CurrentCultrue;
            CommonConstants.CurrentCultrue = culture;
            CommonConstants.LoadStringWithCulture(culture);
            CodeBehindLoc.QueryConditionLocUpdate(culture);
            XamlLoc.UpdateProperties();
            
        }
        #endregion
    }
}
