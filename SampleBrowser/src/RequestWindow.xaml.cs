/*
 * A user control that routes navigation out of the request view. The header's radio buttons and an
 * image button hand control to StartupWindow's static navigation methods, and each handler stores
 * the request view's name in StartupWindow._currentWindow. The hyperlink handlers pass the clicked
 * link's address to Process.Start. The static _requestWindow field exposes the first instance
 * created.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Security.Permissions;
using SampleBrowser.Models;
using System.Diagnostics;
using SampleBrowser.Common;
using Microsoft.VisualStudio.ExtensionManager;
using System.Windows.Threading;
using System.Net.NetworkInformation;

namespace SampleBrowser
{
    /// <summary>
    /// Interaction logic for RequestWindow.xaml
    /// </summary>
    public partial class RequestWindow : UserControl
    {
        /// <summary>
        /// Static, so every instance shares it; nothing in this class sets it back to null once the
        /// first constructor has filled it.
        /// </summary>
        public static RequestWindow _requestWindow = null;

        /// <summary>
        /// Only the first instance is kept in _requestWindow.
        /// </summary>
        public RequestWindow()
        {
            InitializeComponent();

            if (_requestWindow == null)
            {
                _requestWindow = this;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The header handlers are attached on Loaded, so the header buttons do nothing here
            // before the control first loads.
            this.headerControl.StartupWindowRdBtn.Click += StartupWindowRdBtn_Click;
            this.headerControl.BrowserWindowRdBtn.Click += BrowserWindowRdBtn_Click;

            LoadGuidelineToWebBrowser();
        }

        public void LoadGuidelineToWebBrowser()
        {

        }


        private void switchImgBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StartupWindow.NavigateToPreviousWindow();
            // The request view's name is stored after navigating away, as in the Startup button
            // handler.
            StartupWindow._currentWindow = CommonConstants.RequestWindowName;
        }

        private void StartupWindowRdBtn_Click(object sender, RoutedEventArgs e)
        {
            StartupWindow.NavigeteToStartupWindow();
            StartupWindow._currentWindow = CommonConstants.RequestWindowName;
        }

        private void BrowserWindowRdBtn_Click(object sender, RoutedEventArgs e)
        {
            // Here the name is stored before navigating, unlike the other two navigation handlers.
            StartupWindow._currentWindow = CommonConstants.RequestWindowName;
            StartupWindow.NavigateToMainWindow();
        }

        /// <summary>
        /// Opens the request page in the default browser through the shell.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void submitRequestBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("http://samples.example/workitem/list/basic");
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void guidlineWebBrowserLink_Click(object sender, RoutedEventArgs e)
        {
            // The 'as' cast yields null for any source that is not a Hyperlink, so such clicks are
            // ignored.
            Hyperlink hyperlink = e.OriginalSource as Hyperlink;
            if (hyperlink != null)
            {
                Process.Start(hyperlink.NavigateUri.ToString());
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void GuildlineHyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Works the same way as guidlineWebBrowserLink_Click.
            Hyperlink hyperlink = e.OriginalSource as Hyperlink;
            if (hyperlink != null)
            {
                Process.Start(hyperlink.NavigateUri.ToString());
            }
        }
    }
}
