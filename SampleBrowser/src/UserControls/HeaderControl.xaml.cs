/*
 * Code-behind for the shared page header, which opens web addresses through Process.Start, builds
 * share addresses for several social sites from one fixed page address and title, and switches to
 * the settings window. The share handler picks its target from the Name of the clicked Hyperlink,
 * so the link names in the markup must match the switch cases exactly. The settings handler
 * navigates first and then records which window is current, based on the origin window stored in
 * StartupWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SampleBrowser.Common;
using System.Windows.Documents;
using System.Diagnostics;
using System.Security.Permissions;

namespace SampleBrowser.UserControls
{
    /// <summary>
    /// Interaction logic for HeaderControl.xaml
    /// </summary>
    public partial class HeaderControl : UserControl
    {
        private MainWindow _mainWindow = null;
        string defaultSearchConditionText = CommonConstants.defaultSearchConditionText;

        public HeaderControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Handles the Click event of the Hyperlink control.  
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        void OpenHyperLink(object sender, RoutedEventArgs e)
        {
            // Only a sender whose exact type is Hyperlink is accepted; a subclass fails this type
            // comparison, and the click is then left unhandled.
            if (sender.GetType() != typeof(Hyperlink)) return;

            // The link's NavigateUri is handed to the operating system as a start target, so the
            // program registered for that scheme opens it.
            Process.Start(new ProcessStartInfo(((Hyperlink)sender).NavigateUri.ToString()));

            // Marking the event handled stops the routed click from travelling further up the
            // tree.
            e.Handled = true;
        }

        /// <summary>
        /// Opens the share page of the clicked share hyperlink.  
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void TopNavigateToShareUrl(object sender, RoutedEventArgs e)
        {
            string url = "http://1code.codeplex.com";

            string title = "Sharing Microsoft All-In-One Code Framework - a centralized code sample library for developers";

            if (sender.GetType() != typeof(Hyperlink)) return;

            // All four share addresses are built on every click, though at most one of them is
            // opened.
            string facebook = string.Format(@"http://www.facebook.com/share.php?u={0}", url);
            string twitter = string.Format(@"http://twitter.com/share?url={0}&text={1}", url, title);
            string Delicious = string.Format(@"http://www.delicious.com/save?v=5&noui&jump=close&url={0}&title={1}", url, title);
            string digg = string.Format(@"http://digg.com/submit?url={0}&title={1}", url, title);

            string hyperlinkName = (sender as Hyperlink).Name;
            switch (hyperlinkName)
            {
                case "top_twitterShareHyLink":
                    Process.Start(twitter);
                    break;
                case "top_deliciousShareHyLink":
                    Process.Start(Delicious);
                    break;
                case "top_diggShareHyLink":
                    Process.Start(digg);
                    break;
                case "top_facebookShareHyLink":
                    Process.Start(facebook);
                    break;
                // A Hyperlink with any other name opens nothing.
                default:
                    break;
            }
        }

        private void seetingsTxtBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A UriFormatException thrown here skips the current-window update below and goes
                // straight to the catch block.
                StartupWindow.NavigateToSettingsWindow();

                // Example: if the settings window was opened from the request window, the current
                // window becomes the request window; any origin other than the main or request
                // window falls back to the startup window.
                if (StartupWindow._navigateFromWindow == CommonConstants.MainWindowName)
                {
                    StartupWindow._currentWindow = CommonConstants.MainWindowName;
                }
                else if (StartupWindow._navigateFromWindow == CommonConstants.RequestWindowName)
                {
                    StartupWindow._currentWindow = CommonConstants.RequestWindowName;
                }
                else
                {
                    StartupWindow._currentWindow = CommonConstants.StartupWindowName;
                }
            }
            catch (UriFormatException ue)
            {
                // The exception text is shown through the static MainWindow instance.
                MainWindow._mainWindow.ExceptionMessageShow(ue.Message);
            }
        }

        /// <summary>
        /// Handles the MouseLeftButtonUp event of the helpTxtBlock control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void helpTxtBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://aka.ms/samplebrowserhelp");
        }

        private void top_ShareHyLink_Click(object sender, RoutedEventArgs e)
        {
            // One handler serves every share link, and the link's Name decides which address is
            // opened.
            TopNavigateToShareUrl(sender, e);
        }
    }
}
