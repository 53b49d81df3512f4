/*
 * Hosts the sample browser's top-level control, which holds the start-up, main, settings and
 * request grids plus a shared error panel, and links them to other windows through static fields.
 * The first instance created is kept in _naviWindow, and the static helpers SetAllWindowsEnable
 * and ShowErrorMsgBox act on that instance rather than on the caller. On load it picks a UI
 * language index from the saved culture setting or, failing that, from CurrentVSLanguage, and
 * writes it to CommonConstants and to the configuration window's combo box. SearchFromEditor hands
 * an editor search to MainWindow and StartupWindow, and scroll changes keep the readme browser
 * sized to the visible viewport.
 */
using SampleBrowser.Common;
using SampleBrowser.Interfaces;
using SampleBrowser.Models;
using SampleBrowser.Properties;
using System;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace SampleBrowser
{
    /// <summary>
    /// Interaction logic for NavigateWindow.xaml
    /// </summary>
    public partial class NavigateWindow : UserControl, IBrowserToolWindow
    {
        private float currentVSVersion;
        private string currentVSLanguage;
        private bool supportSampleVSIX;
        private string devenvPath;

        public NavigateWindow()
        {
            InitializeComponent();

            // Only the first constructed instance becomes _naviWindow; later instances, for
            // example from BrowserToolWindow, leave it pointing at the first one.
            if (_naviWindow == null)
            {
                _naviWindow = this;
            }
        }

        /// <summary>
        /// Shared handle used by the static helpers in this class; it stays null until the first
        /// instance is constructed, so SetAllWindowsEnable and ShowErrorMsgBox depend on that
        /// having happened.
        /// </summary>
        public static NavigateWindow _naviWindow = null;
        /// <summary>
        /// Set by SearchFromEditor to the condition passed in from the editor, before MainWindow
        /// and StartupWindow are driven.
        /// </summary>
        public static SearchCondition _searchCondition = null;
        public static bool _isInitNavToCongfig = false;
        /// <summary>
        /// Created once with the type and bound as the error grid's DataContext in
        /// navigateWindow_Loaded, so ShowErrorMsgBox only has to change its properties to update
        /// the panel.
        /// </summary>
        public static ErrorInfo _errorInfo = new ErrorInfo();

        public float CurrentVSVersion
        {
            get { return this.currentVSVersion; }
            set { this.currentVSVersion = value; }
        }

        /// <summary>
        /// Compared in navigateWindow_Loaded as a numeric culture identifier in string form, such
        /// as "1041"; it is consulted only when no LastUICulture has been saved.
        /// </summary>
        public string CurrentVSLanguage
        {
            get { return this.currentVSLanguage; }
            set { this.currentVSLanguage = value; }
        }

        public bool SupportSampleVSIX
        {
            get { return this.supportSampleVSIX; }
            set { this.supportSampleVSIX = value; }
        }

        public string DevenvPath
        {
            get { return this.devenvPath; }
            set { this.devenvPath = value; }
        }

        /// <summary>
        /// Each branch writes the same index to CommonConstants.currentLanguageIndex and to the
        /// configuration combo box, so both stay in step; the indexes 0 to 13 must match the combo
        /// box item order. ConfigWindow._configWindow has to exist before this runs.
        /// </summary>
        private void navigateWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Bind global error message grid 
            ErrorMessageGrid.DataContext = _errorInfo;

            // Reset horizental scrollbar state
            outerScrollViewer.ScrollToHorizontalOffset(0);

            // A saved culture name takes precedence over the editor language; for example "ja-JP"
            // gives index 3 even if CurrentVSLanguage is "1031".
            if (!String.IsNullOrWhiteSpace(SampleBrowser.Properties.Settings.Default.LastUICulture))
            {
                switch (SampleBrowser.Properties.Settings.Default.LastUICulture)
                {
                    case "zh-CN": // Chinese(Simplified)_PRC
                        CommonConstants.currentLanguageIndex = 1;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 1;
                        break;
                    case "zh-TW": // Chinese(Traditional)_PRC
                        CommonConstants.currentLanguageIndex = 2;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 2;
                        break;
                    case "ja-JP": // Japanese_Japan
                        CommonConstants.currentLanguageIndex = 3;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 3;
                        break;
                    case "tr-TR": // Turkish_Turkey
                        CommonConstants.currentLanguageIndex = 4;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 4;
                        break;
                    case "pl-PL": // Polish_Poland
                        CommonConstants.currentLanguageIndex = 5;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 5;
                        break;
                    case "pt-BR": // Portuguese(Brazilian)_Brazil
                        CommonConstants.currentLanguageIndex = 6;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 6;
                        break;
                    case "ru-RU": // Russian_Russia
                        CommonConstants.currentLanguageIndex = 7;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 7;
                        break;
                    case "fr-FR": // French_France
                        CommonConstants.currentLanguageIndex = 8;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 8;
                        break;
                    case "it-IT": // Italian_Italy
                        CommonConstants.currentLanguageIndex = 9;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 9;
                        break;
                    case "ko-KR": // Korean_Korea
                        CommonConstants.currentLanguageIndex = 10;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 10;
                        break;
                    case "cs-CZ": // Czech_Czech Republic
                        CommonConstants.currentLanguageIndex = 11;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 11;
                        break;
                    case "de-DE": // German_Germany
                        CommonConstants.currentLanguageIndex = 12;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 12;
                        break;
                    case "es-ES": // Spanish_Spain
                        CommonConstants.currentLanguageIndex = 13;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 13;
                        break;
                    // Any saved culture not listed above, such as "en-GB", falls back to index 0.
                    default: // Default English(English_United States)
                        CommonConstants.currentLanguageIndex = 0;
                        ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 0;
                        break;
                }
            }
            else
            {
            // With no saved culture, the editor language picks the index: a blank setting with
            // CurrentVSLanguage "1031" gives 12, and a null or unlisted value gives 0.
            if (this.CurrentVSLanguage == "2052") // Chinese(Simplified)_PRC
            {
                CommonConstants.currentLanguageIndex = 1;
                ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 1;
            }
            else if (this.CurrentVSLanguage == "1028") // Chinese(Traditional)_PRC
            {
                CommonConstants.currentLanguageIndex = 2;
                ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 2;
            }
                else if (this.CurrentVSLanguage == "1041") // Japanese_Japan
            {
                CommonConstants.currentLanguageIndex = 3;
                ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 3;
            }
                else if (this.CurrentVSLanguage == "1055") // Turkish_Turkey
                {
                    CommonConstants.currentLanguageIndex = 4;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 4;
                }
                else if (this.CurrentVSLanguage == "1045") // Polish_Poland
                {
                    CommonConstants.currentLanguageIndex = 5;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 5;
                }
                else if (this.CurrentVSLanguage == "1046") // Portuguese(Brazilian)_Brazil
                {
                    CommonConstants.currentLanguageIndex = 6;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 6;
                }
                else if (this.CurrentVSLanguage == "1049") // Russian_Russia
                {
                    CommonConstants.currentLanguageIndex = 7;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 7;
                }
                else if (this.CurrentVSLanguage == "1036") // French_France
                {
                    CommonConstants.currentLanguageIndex = 8;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 8;
                }
                else if (this.CurrentVSLanguage == "1040") // Italian_Italy
                {
                    CommonConstants.currentLanguageIndex = 9;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 9;
                }
                else if (this.CurrentVSLanguage == "1042") // Korean_Korea
                {
                    CommonConstants.currentLanguageIndex = 10;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 10;
                }
                else if (this.CurrentVSLanguage == "1029") // Czech_Czech Republic
                {
                    CommonConstants.currentLanguageIndex = 11;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 11;
                }
                else if (this.CurrentVSLanguage == "1031") // German_Germany
                {
                    CommonConstants.currentLanguageIndex = 12;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 12;
                }
                else if (this.CurrentVSLanguage == "1034") // Spanish_Spain
                {
                    CommonConstants.currentLanguageIndex = 13;
                    ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 13;
                }
                else // Default English(English_United States)
            {
                CommonConstants.currentLanguageIndex = 0;
                ConfigWindow._configWindow.comboBoxLanguage.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Runs its work through the application dispatcher with Invoke, so it can be called from a
        /// background thread and returns only after the UI has been updated. All four grids are
        /// disabled whatever isVisible is; SetAllWindowsEnable(true) turns them back on.
        /// </summary>
        public static void ShowErrorMsgBox(bool isVisible, string errorHeader, string errorMessage)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SetAllWindowsEnable(false);
                    _errorInfo.ErrorShow = isVisible ? Visibility.Visible : Visibility.Collapsed;
                    _errorInfo.ErrorHeader = errorHeader;
                    _errorInfo.ErrorMessage = errorMessage;
                }
                ));
        }

        /// <summary>
        /// Acts on _naviWindow, not on the calling instance, and touches UI elements directly, so
        /// it must run on the UI thread, as it does inside ShowErrorMsgBox.
        /// </summary>
        public static void SetAllWindowsEnable(bool isEnable)
        {
            _naviWindow.startUpWindowGrid.IsEnabled = isEnable;
            _naviWindow.mainWindowGrid.IsEnabled = isEnable;
            _naviWindow.settingsWindowGrid.IsEnabled = isEnable;
            _naviWindow.requestWindowGrid.IsEnabled = isEnable;
        }

        /// <summary>
        /// Sets the shared search status before shutting down the application dispatcher, which
        /// ends message processing on the UI thread.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            //close search thread, when Sample browser Tool window closed.
            MainWindow._searchStatus = SearchStatus.End;

            //Exit thread
            Application.Current.Dispatcher.InvokeShutdown();
        }

        public void InitBrowser()
        {
        }

        /// <summary>
        /// The caller and initial-search flags and the static _searchCondition are all set before
        /// MainWindow_Loaded and NavigateToMainWindow run, so those calls find them already in
        /// place.
        /// </summary>
        public void SearchFromEditor(SearchCondition searchCondition)
        {
            MainWindow._mainWindow._searchCaller = SearchCaller.VsAddInSearch;
            StartupWindow._initialSearch = true;

            _searchCondition = searchCondition;
            MainWindow._mainWindow.MainWindow_Loaded();
            StartupWindow.NavigateToMainWindow();
        }

        /// <summary>
        /// Factory exposing the control through IBrowserToolWindow; the first instance it makes
        /// also becomes _naviWindow.
        /// </summary>
        public static IBrowserToolWindow BrowserToolWindow()
        {
            return new NavigateWindow();
        }

        /// <summary>
        /// Only resizes when a detail control exists and its document grid is visible; otherwise
        /// scrolling leaves the readme browser alone.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (MainWindow._mainWindow._detailControl != null)
            {
                if (MainWindow._mainWindow._detailControl.documentContentGrid.Visibility == Visibility.Visible)
                {
                    ResetWebBrowserWidth(MainWindow._mainWindow._detailControl.webBrowserReadMe);
                }
            }
        }

        public void ResetWebBrowserWidth(WebBrowser webBrowser)
        {
            // The browser's top-left corner is mapped into outerScrollViewer coordinates, so X is
            // its left offset within the scroll viewer. The width fills the viewport to its right,
            // less 15: a viewport of 800 with an offset of 200 gives 585.
            Point translatePoint = webBrowser.TranslatePoint(new Point(0, 0), this.outerScrollViewer);
            double newWidth = this.outerScrollViewer.ViewportWidth - translatePoint.X - 15;

            // When no room is left (an offset of 790 in an 800 viewport gives -5), the width is
            // kept and the browser is hidden through opacity instead.
            if (newWidth > 0)
            {
                webBrowser.Width = newWidth;
                webBrowser.Opacity = 1;
            }
            else
            {
                webBrowser.Opacity = 0;
            }

            // The empty Invoke at Render priority blocks until the dispatcher has processed
            // pending work at that priority or higher, so the new width and opacity are laid out
            // and rendered before the method returns.
            webBrowser.Dispatcher.Invoke(new Action(() => { }), DispatcherPriority.Render);
        }

    }


}
