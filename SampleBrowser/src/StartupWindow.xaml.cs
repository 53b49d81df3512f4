#region === Using directives ===

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using SampleBrowser.Common;
using System.Windows.Threading;
using System.Diagnostics;
using SampleBrowser.Models;
using SampleBrowser.Models.Enums;

#endregion

namespace SampleBrowser
{
    /// <summary>
    /// Represents the startup page which is container of  the header control 
    /// and the  left panel .
    /// </summary>
    public partial class StartupWindow : UserControl
    {
        #region === Fields ===

        /// <summary>
        /// This object is the DataContext of featuredButtonsGrid. The Visibility of the
        /// version-specific buttons is bound to its IsDev11OrLater and IsDev10 properties.
        /// </summary>
        public Dev10OrDev11Visibility buttonVisibility = new Dev10OrDev11Visibility();
        /// <summary>
        /// The first StartupWindow created is registered here and never replaced by later
        /// instances. The static navigation methods use it to check StartupWindowRdBtn.
        /// </summary>
        public static StartupWindow _startUpWindow = null;
        /// <summary>
        /// This names the view that NavigateToPreviousWindow returns to. An empty or unrecognised
        /// value falls back to the start page.
        /// </summary>
        public static string _currentWindow = string.Empty;
        public static bool _enterMainWindowAfterSetting = false;
        public static string _currentConfigPreviousWindow = string.Empty;
        public static string _navigateFromWindow = string.Empty;
        /// <summary>
        /// This names the view currently shown. Each Navigate method sets it together with the grid
        /// visibilities.
        /// </summary>
        public static string _stayWindow = string.Empty;
        /// <summary>
        /// This holds the technology area last chosen from the start page. It is null until a tile
        /// or search grid is used.
        /// </summary>
        public static EntryCaller? _entryCaller = null;
        /// <summary>
        /// This is the Samples folder under the user's Personal (Documents) folder, worked out once
        /// when the type is initialised. For example, a Personal folder of C:\Users\Name\Documents
        /// gives C:\Users\Name\Documents\Samples. It is created only when the DownloadLocation
        /// setting is empty or whitespace.
        /// </summary>
        public static string dowloadLocation = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Samples");
        /// <summary>
        /// This flag is true until the first entry to the main view through NavigateToMainWindow.
        /// It makes sure that path starts exactly one initial search.
        /// </summary>
        public static bool _initialSearch = true;

        private bool msdnGridHasClicked = false, windows8GridHasClicked = false,
            windowsAzureGridHasClicked = false, winPhone7GridHasClicked = false;

        #endregion

        #region Methods

        /// <summary>
        /// Initialize the StartupWindow object
        /// </summary>
        public StartupWindow()
        {
            // This must run first, because the named elements such as StartupWindowRdBtn exist
            // only after it.
            InitializeComponent();
            // Only the first instance is registered, so a later instance never takes over
            // navigation.
            if (_startUpWindow == null)
            {
                _startUpWindow = this;
            }
            // An existing value is kept when another instance is created. Only an empty value is
            // set to the start page, so a recorded previous view is not lost.
            if (_currentWindow == string.Empty)
            {
                _currentWindow = CommonConstants.StartupWindowName;
            }
        }

        /// <summary>
        /// Handles the Loaded event of the startupWindow control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void startupWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The DataContext is assigned before the flags change. The buttons show the new values
            // only if Dev10OrDev11Visibility raises change notifications.
            featuredButtonsGrid.DataContext = buttonVisibility;

            // Version 11 or later shows the Windows 8 button and the Dev11 Azure and SQL buttons.
            // Any lower version shows the Dev10 Azure and SQL buttons instead. For example,
            // version 10 makes windowsAzureGridDev10 and sqlGridDev10 visible and hides
            // windows8Dev11Grid. Exactly one of the two flags is Visible.
            if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
            {
                buttonVisibility.IsDev11OrLater = Visibility.Visible;
                buttonVisibility.IsDev10 = Visibility.Collapsed;
            }
            else
            {
                buttonVisibility.IsDev11OrLater = Visibility.Collapsed;
                buttonVisibility.IsDev10 = Visibility.Visible;
            }
        }

        /// <summary>
        /// Handles the Closed event of the Window object.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // The search status is set to End before the dispatcher shuts down, because nothing
            // queued on the dispatcher runs after InvokeShutdown. InvokeShutdown stops the
            // dispatcher of the current application, which ends all UI work on that thread.
            MainWindow._searchStatus = Models.SearchStatus.End;
            Application.Current.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Shows the error MSG.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        private void ShowErrorMsg(string msg)
        {
            // The title is read from the resources in the current culture, and msg becomes the
            // body text.
            NavigateWindow.ShowErrorMsgBox(true,
                CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue),
                msg);
        }

        /// <summary>
        /// Grid_s the mouse left button down.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Handles the Click event of the top_ShareHyLink control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void top_ShareHyLink_Click(object sender, RoutedEventArgs e)
        {
            // All four share hyperlinks route here. The sender tells the helper which link was
            // clicked.
            MainWindow._mainWindow.TopNavigateToShareUrlHelper(sender);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the settingsTxtBlock control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void settingsTxtBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a UriFormatException is shown to the user. Any other exception is rethrown with
            // its stack trace unchanged.
            try
            {
                NavigateToSettingsWindow();
                // This runs only when navigation did not throw. It records the start page as the
                // view to return to.
                _currentWindow = CommonConstants.StartupWindowName;

            }
            catch (UriFormatException ex)
            {
                ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the helpTxtBlock control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void helpTxtBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The shell opens the address in the default browser. Any failure to launch is not
            // caught here and propagates.
            Process.Start("http://aka.ms/samplebrowserhelp");
        }

        /// <summary>
        /// Handles the Click event of the RssHyLink control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void RssHyLink_Click(object sender, RoutedEventArgs e)
        {
            // The check is on the exact type, so any sender other than a Hyperlink itself is
            // ignored.
            if (sender.GetType() != typeof(Hyperlink))
                return;

            Uri navigateUri = ((Hyperlink)sender).NavigateUri;
            // A hyperlink without a NavigateUri leaves the event unhandled and starts nothing.
            if (navigateUri != null)
            {
                Process.Start(new System.Diagnostics.ProcessStartInfo(navigateUri.ToString()));
                // Marking the event handled stops it bubbling further once the browser has been
                // started.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles the Click event of the BrowserWindowRdBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void BrowserWindowRdBtn_Click(object sender, RoutedEventArgs e)
        {
            // The start page is recorded as the previous view before the main view is shown.
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindow();
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the portalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void portalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://aka.ms/onecode"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the videoGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void videoGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.microsoft.com/showcase/en/us/details/40015bbc-2ded-4aba-9613-2c5a47ee3084"));
        }

        /// <summary>
        /// Called when [request server window click].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void RequestServWindowRdBtn_Click(object sender, RoutedEventArgs e)
        {
            // The request view is shown first, and then the start page is recorded as the view to
            // return to.
            NavigateToRequestWindow();
            _currentWindow = CommonConstants.StartupWindowName;
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the feeBackGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void feeBackGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The shell opens the mailto address in the default mail client. A failure, such
                // as no registered client, is shown in the error box instead of being thrown.
                Process.Start(new System.Diagnostics.ProcessStartInfo("mailto:feedback@samples.example"));
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// Handles the Click event of the msdnGalleryGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void msdnGalleryGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.MsdnGallery);
        }

        /// <summary>
        /// Handles the Click event of the windows8Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void windows8Grid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Windows8);
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the windows8Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void windows8Grid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click takes the same path as a click on the Windows 8 search grid.
            windows8SearchGrid_MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// Handles the Click event of the windowsAzureGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void windowsAzureGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WindowsAzure);
        }

        /// <summary>
        /// Handles the Click event of the sqlGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void sqlGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            // Each technology tile records the start page as the previous view and then enters the
            // main view filtered by its area.
            NavigateToMainWindowFromEntryCaller(EntryCaller.Sql);

        }

        /// <summary>
        /// Handles the Click event of the winPhone7Grid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void winPhone7Grid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WindowsPhone7);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the msdnGalleryPortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void msdnGalleryPortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://code.msdn.microsoft.com"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the switchImgBtn control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void switchImgBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This goes back to the recorded view, then resets the record to the start page.
            NavigateToPreviousWindow();
            _currentWindow = CommonConstants.StartupWindowName;
        }

        /// <summary>
        /// OneCode Code Catalog click.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void oneCodeGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.OneCode);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the requestGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void requestGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            NavigateToRequestWindow();
            _currentWindow = CommonConstants.StartupWindowName;
        }

        /// <summary>
        /// Go back to previous window.
        /// </summary>
        public static void NavigateToPreviousWindow()
        {
            // The recorded name maps to one of four views. An empty or unknown name goes to the
            // start page, so this never leaves every grid hidden.
            if (_currentWindow == CommonConstants.StartupWindowName)
            {
                NavigeteToStartupWindow();
            }
            else if (_currentWindow == CommonConstants.MainWindowName)
            {
                NavigateToMainWindow();
            }
            else if (_currentWindow == CommonConstants.SettingsWindowName)
            {
                NavigateToSettingsWindow();
            }
            else if (_currentWindow == CommonConstants.RequestWindowName)
            {
                NavigateToRequestWindow();
            }
            else
            {
                NavigeteToStartupWindow();
            }
        }

        /// <summary>
        /// Navigates to Start page window.
        /// </summary>
        public static void NavigeteToStartupWindow()
        {
            // All four grids are set on every navigation, so exactly one view is visible
            // afterwards.
            NavigateWindow._naviWindow.startUpWindowGrid.Visibility = Visibility.Visible;
            NavigateWindow._naviWindow.mainWindowGrid.Visibility = Visibility.Collapsed;
            NavigateWindow._naviWindow.settingsWindowGrid.Visibility = Visibility.Collapsed;
            NavigateWindow._naviWindow.requestWindowGrid.Visibility = Visibility.Collapsed;
            // This keeps the header radio button in step with the shown view. It uses the first
            // registered instance, so that instance must exist before this is called.
            _startUpWindow.StartupWindowRdBtn.IsChecked = true;
            _stayWindow = CommonConstants.StartupWindowName;
        }

        /// <summary>
        /// Navigates to main window.
        /// </summary>
        public static void NavigateToMainWindow()
        {
            // will go to setting page, there is null value
            if (String.IsNullOrWhiteSpace(SampleBrowser.Properties.Settings.Default.DownloadLocation))
            {
                // The Samples folder is created whatever the version. The stored setting then
                // depends on the version below.
                if (!System.IO.Directory.Exists(dowloadLocation))
                    System.IO.Directory.CreateDirectory(dowloadLocation);

                // Version 11 or later stores CommonConstants.VSIXDefaultPath. Earlier versions
                // store the Samples path under Personal.
                if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                {
                    SampleBrowser.Properties.Settings.Default.DownloadLocation = CommonConstants.VSIXDefaultPath;
                }
                else
                {
                    SampleBrowser.Properties.Settings.Default.DownloadLocation = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Samples");
                }
            }

            // This check runs after the empty setting has been given a default, so an unset
            // location is first defaulted and then validated. When errors remain, the user is sent
            // to the settings view instead of the main view, and _enterMainWindowAfterSetting
            // records that detour.
            if (ConfigWindow._configWindow.HasDownloadSettingErrors())
            {
                // These grids are set here and then set again by NavigateToSettingsWindow, which
                // also reinitialises the config window.
                NavigateWindow._naviWindow.startUpWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.mainWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.settingsWindowGrid.Visibility = Visibility.Visible;
                NavigateWindow._naviWindow.requestWindowGrid.Visibility = Visibility.Collapsed;
                _enterMainWindowAfterSetting = true;
                NavigateToSettingsWindow();
            }
            else
            {
                // Only the first entry to the main view starts a search from here. If the caller
                // is the add-in search, that search runs with the caller left as is. The flag is
                // cleared before the call, so the InitialLoad block below is skipped. Later
                // entries start no search from this method.
                if (MainWindow._mainWindow._searchCaller == SearchCaller.VsAddInSearch && _initialSearch == true)
                {
                    _initialSearch = false;
                    MainWindow._mainWindow.BeginSearchResults();
                }
                // Any other caller is replaced with InitialLoad for the first search. Because
                // _initialSearch is cleared before BeginSearchResults, a re-entry during the
                // search cannot start a second one.
                if (_initialSearch == true)
                {
                    _initialSearch = false;
                    MainWindow._mainWindow._searchCaller = SearchCaller.InitialLoad;
                    MainWindow._mainWindow.BeginSearchResults();
                }

                NavigateWindow._naviWindow.startUpWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.mainWindowGrid.Visibility = Visibility.Visible;
                NavigateWindow._naviWindow.settingsWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.requestWindowGrid.Visibility = Visibility.Collapsed;
                // The main window's own header radio is checked here, not the start page's.
                MainWindow._mainWindow._headerControl.BrowserWindowRdBtn.IsChecked = true;
                // The init-navigation-to-config flag of NavigateWindow is cleared once the main
                // view is actually reached.
                NavigateWindow._isInitNavToCongfig = false;
                // Both the from-view and the shown view are recorded as main.
                _navigateFromWindow = CommonConstants.MainWindowName;
                _stayWindow = CommonConstants.MainWindowName;

            }
        }

        /// <summary>
        /// Navigates to main window from entry caller.
        /// </summary>
        /// <param name="entryCaller">The entry caller.</param>
        public static void NavigateToMainWindowFromEntryCaller(EntryCaller? entryCaller)
        {
            // The chosen area is stored before the settings check. It therefore survives a detour
            // to the settings view when the download settings have errors.
            _entryCaller = entryCaller;
            if (String.IsNullOrWhiteSpace(SampleBrowser.Properties.Settings.Default.DownloadLocation))
            {
                if (!System.IO.Directory.Exists(dowloadLocation))
                    System.IO.Directory.CreateDirectory(dowloadLocation);
                // In this method the default is the Samples folder under Personal for every
                // version. It does not use the version-dependent default chosen in
                // NavigateToMainWindow.
                SampleBrowser.Properties.Settings.Default.DownloadLocation = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Samples");
            }

            if (ConfigWindow._configWindow.HasDownloadSettingErrors())
            {
                NavigateWindow._naviWindow.startUpWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.mainWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.settingsWindowGrid.Visibility = Visibility.Visible;
                NavigateWindow._naviWindow.requestWindowGrid.Visibility = Visibility.Collapsed;
                _enterMainWindowAfterSetting = true;
                NavigateToSettingsWindow();
            }
            else
            {
                // Every entry from a technology tile starts a new search tagged FromEnryUI.
                // _initialSearch is left unchanged here. Both _entryCaller and the caller are in
                // place before the search begins.
                MainWindow._mainWindow._searchCaller = SearchCaller.FromEnryUI;
                MainWindow._mainWindow.BeginSearchResults();

                NavigateWindow._naviWindow.startUpWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.mainWindowGrid.Visibility = Visibility.Visible;
                NavigateWindow._naviWindow.settingsWindowGrid.Visibility = Visibility.Collapsed;
                NavigateWindow._naviWindow.requestWindowGrid.Visibility = Visibility.Collapsed;
                MainWindow._mainWindow._headerControl.BrowserWindowRdBtn.IsChecked = true;
                _navigateFromWindow = CommonConstants.MainWindowName;
                _stayWindow = CommonConstants.MainWindowName;

            }
        }

        /// <summary>
        /// Navigates to Setting page.
        /// </summary>
        public static void NavigateToSettingsWindow()
        {
            // Only the settings grid is left visible.
            NavigateWindow._naviWindow.startUpWindowGrid.Visibility = Visibility.Collapsed;
            NavigateWindow._naviWindow.mainWindowGrid.Visibility = Visibility.Collapsed;
            NavigateWindow._naviWindow.settingsWindowGrid.Visibility = Visibility.Visible;
            NavigateWindow._naviWindow.requestWindowGrid.Visibility = Visibility.Collapsed;
            _stayWindow = CommonConstants.SettingsWindowName;
            // The config window is reinitialised on every entry to the settings view, after its
            // grid is made visible.
            ConfigWindow._configWindow.InitConfigWindow();
        }

        /// <summary>
        /// Navigates to Request Service page.
        /// </summary>
        public static void NavigateToRequestWindow()
        {
            // Only the request grid is left visible.
            NavigateWindow._naviWindow.startUpWindowGrid.Visibility = Visibility.Collapsed;
            NavigateWindow._naviWindow.mainWindowGrid.Visibility = Visibility.Collapsed;
            NavigateWindow._naviWindow.settingsWindowGrid.Visibility = Visibility.Collapsed;
            NavigateWindow._naviWindow.requestWindowGrid.Visibility = Visibility.Visible;
            // The checked radio belongs to the request window's header control, not the start
            // page's own header.
            RequestWindow._requestWindow.headerControl.RequestServWindowRdBtn.IsChecked = true;
            // The request view is recorded as both the from-view and the shown view.
            _navigateFromWindow = SampleBrowser.Common.CommonConstants.RequestWindowName;
            _stayWindow = SampleBrowser.Common.CommonConstants.RequestWindowName;
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the msdnGallerySearchGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void msdnGallerySearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each search grid behaves like its tile: it records the start page and searches the
            // matching area.
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.MsdnGallery);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windows8PortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void windows8PortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://code.msdn.microsoft.com/windowsapps"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windows8SearchGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void windows8SearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Windows8);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windowsAzurePortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void windowsAzurePortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://code.msdn.microsoft.com/windowsazure"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windowsAzureSearchGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void windowsAzureSearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WindowsAzure);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windowsPhone7PortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void windowsPhone7PortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://code.msdn.microsoft.com/site/search?f%5B0%5D.Type=Technology&f%5B0%5D.Value=Windows%20Phone%207"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windowsPhone7SearchGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void windowsPhone7SearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WindowsPhone7);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the oneCodePortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void oneCodePortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://aka.ms/onecode"));
        }

        /// <summary>
        /// Called when OneCode MouseLeftButtonUp event occured.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void oneCodeSearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.OneCode);
        }

        /// <summary>
        /// Called when OneCode feedback MouseLeftButtonUp event occured.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void oneCodeFeedbackGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This is the same mail launch and error handling as the feedback grid.
                Process.Start(new System.Diagnostics.ProcessStartInfo("mailto:feedback@samples.example"));
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// Called when OneCode video MouseLeftButtonUp event occured.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void oneCodeVedioGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.microsoft.com/showcase/en/us/details/40015bbc-2ded-4aba-9613-2c5a47ee3084"));
        }

        /// <summary>
        /// Called when Windows SDK clicked.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void windowsSdkGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WindowsSDK);
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the windowsSdkGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void windowsSdkGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The same value is set again by the delegated handler, so only the target area
            // matters here.
            _currentWindow = CommonConstants.StartupWindowName;
            windowsSDKSearchGrid_MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// Called when Asp.net clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void aspnetGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Aspnet);
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the aspnetGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void aspnetGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // This delegates to the ASP.NET search grid handler, which sets the same previous
            // view.
            _currentWindow = CommonConstants.StartupWindowName;
            aspnetSearchGrid_MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// Called when Silverlight clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void silverlightGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Silverlight);
        }

        /// <summary>
        /// Handles the MouseDoubleClick event of the silverlightGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void silverlightGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // This delegates to the Silverlight search grid handler, which sets the same previous
            // view.
            _currentWindow = CommonConstants.StartupWindowName;
            silverlightSearchGrid_MouseLeftButtonUp(sender, e);
        }

        /// <summary>
        /// Called when HTML5 clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void html5Grid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Html5);
        }

        /// <summary>
        /// Called when WDK clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void wdkGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WDK);
        }

        /// <summary>
        /// Called when WPF clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void wpfGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WPF);
        }

        /// <summary>
        /// Called when WinForm clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void winformGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WinForm);
        }

        /// <summary>
        /// Called when IE clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ieGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.IE);
        }

        /// <summary>
        /// Called when lightswitch clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void lightSwitchGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.LightSwitch);
        }

        /// <summary>
        /// Handles the Click event of the officeGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void officeGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Office);
        }
     
        /// <summary>
        ///Handles the Click event of the sharePointGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void sharePointGrid_Click(object sender, RoutedEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.SharePoint);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windowsSDKPortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void windowsSDKPortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://msdn.microsoft.com/en-us/library/ms717483.aspx"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the windowsSDKSearchGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void windowsSDKSearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.WindowsSDK);
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the aspnetPortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void aspnetPortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.asp.net"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the aspnetSearchGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void aspnetSearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Aspnet);
        }

        /// <summary>
        /// Handles the Click event of the msdnGalleryHyLink control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void msdnGalleryHyLink_Click(object sender, RoutedEventArgs e)
        {
            // As above, only an exact Hyperlink is acted on.
            if (sender.GetType() != typeof(Hyperlink))
                return;

            try
            {
                // A missing NavigateUri or a failed launch is caught below and shown in the error
                // box.
                Process.Start(((Hyperlink)sender).NavigateUri.ToString());
            }
            catch (Exception ex)
            {
                ShowErrorMsg(ex.Message);
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the silverlightPortalGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void silverlightPortalGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start(new System.Diagnostics.ProcessStartInfo("http://www.silverlight.net"));
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the silverlightSearchGrid control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        private void silverlightSearchGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _currentWindow = CommonConstants.StartupWindowName;
            NavigateToMainWindowFromEntryCaller(EntryCaller.Silverlight);
        }

        #endregion
    }
}
