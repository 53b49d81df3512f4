/*
 * Code-behind for a WPF list of search results. Each SearchResult row holds Samples, and buttons,
 * context-menu items and links act on them. A handler finds its target through the sender's
 * DataContext, either a SearchResult (row level) or a Sample (single sample). It then starts,
 * repeats, updates or cancels downloads, or opens a downloaded sample through a Visual Studio
 * project template or by shell-executing its entry file. The control reads and writes shared state
 * it does not own: the MainWindow passed in (also reached through the static
 * MainWindow._mainWindow), NavigateWindow._naviWindow, the favorites XML store, and the collection
 * view that drives "download all" and local re-sorting.
 */
using SampleBrowser.Common;
using SampleBrowser.DataAccess;
using SampleBrowser.LocalStore;
using SampleBrowser.Models;
using SampleBrowser.Properties;
using SampleBrowser.WebDownload;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Web;
using System.Text;
using System.IO;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections;
using System.ComponentModel;
using System.Security.Permissions;
using Microsoft.Internal.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.ExtensionManager;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
namespace SampleBrowser.UserControls
{
    /// <summary>
    /// Interaction logic for ItemsListControl.xaml
    /// </summary>
    public partial class ItemsListControl : UserControl
    {
        /// <summary>
        /// These three template parts are filled by the constructors from itemsListBox's
        /// ControlTemplate. They stay null when ApplyTemplate returns false;
        /// itemListSortBy_Selected checks itemListSortBy for null for that reason.
        /// </summary>
        public ToggleButton downloadAllBtn;
        public ComboBox itemListSortBy;
        public StackPanel sortByPanel;
        /// <summary>
        /// Only the MainWindow constructor sets this. Nearly every handler below dereferences it,
        /// so a control built with the parameterless constructor has no main window to report
        /// errors or update menus through.
        /// </summary>
        MainWindow _mainWindow = null;
        /// <summary>
        /// Static, so one sort key is shared by every instance. itemListSortBy_Selected sets it to
        /// one of six keys and falls back to "Popularity" for an unknown index.
        /// </summary>
        public static string sortBy = "Popularity";
        /// <summary>
        /// Opened once per control instance when the field is initialized. The favorite handlers
        /// below add to and remove from this same store and write it back with Save.
        /// </summary>
        FavoriteXmlStore favoriteXmlStore = FavoriteXmlStore.Open();
        /// <summary>
        /// Set only by the MainWindow constructor. downloadAllBtn_Click enumerates its View, and
        /// itemListSortBy_Selected edits its SortDescriptions.
        /// </summary>
        public CollectionViewSource _collectionViewSource = null;
        /// <summary>
        /// Static cache for the template-provider assembly. GetTemplateProviders loads it on first
        /// use, and later calls in the process reuse it instead of calling LoadFrom again.
        /// </summary>
        private static Assembly templateProviderAssembly = null;
        /// <summary>
        /// Builds the control without a main window or collection view source; only the template
        /// parts are looked up.
        /// </summary>
        public ItemsListControl()
        {
            InitializeComponent();

            // ApplyTemplate builds the list box's visual tree so the template's named parts exist.
            // FindName is given itemsListBox as the templated parent because names inside a
            // template are scoped to that parent.
            if (itemsListBox.ApplyTemplate())
            {
                ControlTemplate itemsListTemplate = itemsListBox.Template;
                downloadAllBtn = (ToggleButton)itemsListTemplate.FindName("downloadAllBtn", itemsListBox);
                itemListSortBy = (ComboBox)itemsListTemplate.FindName("itemListSortBy", itemsListBox);
                sortByPanel = (StackPanel)itemsListTemplate.FindName("sortByPanel", itemsListBox);
            }
        }
        public ItemsListControl(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
            // FindResource searches this control's resources and its ancestors; the "as" cast
            // leaves the field null if the resource has another type.
            _collectionViewSource = this.FindResource("collectionViewSource") as CollectionViewSource;

            if (itemsListBox.ApplyTemplate())
            {
                ControlTemplate itemsListTemplate = itemsListBox.Template;
                downloadAllBtn = (ToggleButton)itemsListTemplate.FindName("downloadAllBtn", itemsListBox);
                itemListSortBy = (ComboBox)itemsListTemplate.FindName("itemListSortBy", itemsListBox);
                sortByPanel = (StackPanel)itemsListTemplate.FindName("sortByPanel", itemsListBox);
            }
        }
        /// <summary>
        /// A link demand asks for full trust from the immediate caller when the method is bound.
        /// This attribute appears on each method here that starts a process.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void ListBoxItem_DoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Here the sender is the ListBoxItem's Content, passed in by
            // itemsListBox_MouseDoubleClick, not the control that raised the event.
            SearchResult sr = sender as SearchResult;
            // Only absolute http or https links are handed to Process.Start. A relative string, a
            // file path or another scheme is ignored.
            if (IsWebLink(sr.Link))
            {
                System.Diagnostics.Process.Start(sr.Link);
            }
        }

        private static bool IsWebLink(string link)
        {
            Uri uri;
            // TryCreate returns false for anything that does not parse as an absolute URI. For
            // example, "samples/x" fails here before the scheme is checked.
            return Uri.TryCreate(link, UriKind.Absolute, out uri) && IsWebUri(uri);
        }

        private static bool IsWebUri(Uri uri)
        {
            // Uri.Scheme is lower-case, so comparing it with the lower-case scheme constants is
            // enough; "ftp" or "file" returns false.
            return uri != null && uri.IsAbsoluteUri
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }


        #region Query Control Event Handler
        /// <summary>
        /// Download sample or update available samples
        /// </summary>
        /// <param name="sender"></param>
        public void DownloadOrUpdateAvailableBtnClick(object sender)
        {
            try
            {
                // An exact type check, so a sender whose type derives from Button is ignored
                // without any message. Each handler in this region begins the same way.
                if (sender.GetType() != typeof(Button)) return;
                //user clicked download and the sample is not downloaded yet, call Downloader's BeginDownload
                SearchResult sr = GetSearchResultWhenListItemBtnClick(sender);
                Searcher searcher = new Searcher();
                // The button's DataContext picks the branch: a SearchResult means a row-level
                // button, otherwise the Sample path below is tried.
                if (sr != null)
                {
                    // Before downloading an outdated result, its samples' links are refreshed from
                    // fresh search details fetched by name. A sample is matched to a fresh one by
                    // an equal language set.
                    if (sr.UpdateAvailable)
                    {
                        SearchResult latestSR = searcher.SearchSingleSearchResultDetails(sr.Name);
                        foreach (Sample sample in sr.Samples)
                        {
                            foreach (Sample s in latestSR.Samples)
                            {
                                // When several fresh samples have equal languages, the last one
                                // wins. When none match, the sample keeps its old DownloadLink,
                                // VSIXLink and VSIXID.
                                if (s.Languages.IsEqual(sample.Languages))
                                {
                                    sample.DownloadLink = s.DownloadLink;
                                    sample.VSIXLink = s.VSIXLink;
                                    sample.VSIXID = s.VSIXID;
                                }
                            }
                        }
                    }
                    // The result-level download starts whether or not an update was found, so an
                    // up-to-date row also reaches BeginDownload.
                    sr.BeginDownload();
                }
                else
                {
                    Sample sample = GetSampleWhenListItemBtnClick(sender);
                    // Only samples whose IsDisplay is Visible are acted on; a hidden sample's
                    // button does nothing.
                    if (sample != null && sample.IsDisplay == Visibility.Visible)
                    {
                        //when download single sample, if the file is not downloaded yet
                        if (sample.DownloadStatus != SampleDownloadStatus.Downloaded)
                        {
                            // OpenBtnClick makes the same call with true after opening by VSIX ID
                            // fails.
                            sample.Downloader.BeginDownload(false);
                        }
                        //when download single sample, the sample is update available, use the new download link to download
                        else if (sample.UpdateAvailable)
                        {
                            SearchResult latestSR = searcher.SearchSingleSearchResultDetails(sample.SR.Name);
                            foreach (Sample s in latestSR.Samples)
                            {
                                if (s.Languages.IsEqual(sample.Languages))
                                {
                                    sample.DownloadLink = s.DownloadLink;
                                    sample.VSIXLink = s.VSIXLink;
                                    sample.VSIXID = s.VSIXID;
                                }
                            }
                            sample.Downloader.BeginDownload(false);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The message is shown, then the exception is rethrown, so it still reaches WPF's
                // event dispatch after the user has seen it.
                _mainWindow.ExceptionMessageShow(e.Message);
                throw;
            }
        }
        /// <summary>
        /// Download Again
        /// </summary>
        /// <param name="sender"></param>
        private void DownloadAgain(object sender)
        {
            try
            {
                if (sender.GetType() != typeof(Button)) return;

                // Only a row-level button acts here; a Sample DataContext yields null and the
                // click is ignored.
                SearchResult sr = GetSearchResultWhenListItemBtnClick(sender);
                if (sr != null)
                {
                    //user clicked download again menu item, call Downloader's BeginDownloadAgain
                    sr.BeginDownloadAgain();
                }
            }
            catch (Exception e)
            {
                _mainWindow.ExceptionMessageShow(e.Message);
                throw;
            }
        }
        /// <summary>
        /// Cancel Button Click
        /// </summary>
        /// <param name="sender"></param>
        public void CancelBtnClick(object sender)
        {
            try
            {
                if (sender.GetType() != typeof(Button)) return;
                SearchResult sr = GetSearchResultWhenListItemBtnClick(sender);
                if (sr != null)
                {
                    // Row-level cancel is delegated entirely to the SearchResult.
                    sr.BeginCancel();
                }
                else
                {
                    Sample sp = GetSampleWhenListItemBtnClick(sender);
                    if (sp != null)
                    {
                        // Only a pending or running single-sample download is cancelled.
                        // Afterwards the parent SearchResult is asked to restore its earlier
                        // status, since the sample's cancel alone does not touch the row.
                        if (sp.DownloadStatus == SampleDownloadStatus.Pending || sp.DownloadStatus == SampleDownloadStatus.Downloading)
                        {
                            sp.Downloader.BeginCancel();
                            sp.SR.SwitchBackOldDownloadStatus();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _mainWindow.ExceptionMessageShow(e.Message);
                throw;
            }
        }
        /// <summary>
        /// Open button click
        /// </summary>
        /// <param name="sender"></param>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public void OpenBtnClick(object sender)
        {
            try
            {
                if (sender.GetType() != typeof(Button)) return;
                Sample s = GetSampleWhenListItemBtnClick(sender);

                if (s.DownloadStatus == SampleDownloadStatus.Downloaded)
                {
                    // The VSIX route is used only when the sample has a VSIX link and the current
                    // Visual Studio version number is 11 or higher. Otherwise the plain download
                    // link and entry file are used.
                    if (!string.IsNullOrEmpty(s.VSIXLink) && NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                    {
                        // On success the project is being created from the installed template, so
                        // nothing else is done. On failure the sample is downloaded again with
                        // BeginDownload(true).
                        bool result = OpenSampleWithVSIXID(s.VSIXID);
                        if (result)
                        {
                            return;
                        }
                        s.Downloader.BeginDownload(true);
                    }
                    else if (!string.IsNullOrEmpty(s.DownloadLink))
                    {
                        string path = null;
                        // EntryFile is used as is when it is an absolute path to an existing file.
                        // Otherwise it is taken as relative to the download folder; for example
                        // "C:\Samples" plus "Foo\Foo.sln" gives "C:\Samples\Foo\Foo.sln".
                        if (Path.IsPathRooted(s.EntryFile) && File.Exists(s.EntryFile))
                        {
                            path = s.EntryFile;
                        }
                        else
                        {
                            string filePath = Settings.Default.DownloadLocation + "\\" + s.EntryFile;
                            if (File.Exists(filePath))
                            {
                                path = filePath;
                            }
                        }

                        if (path != null)
                        {
                            // UseShellExecute makes the operating system open the file with its
                            // associated program, such as a solution file in Visual Studio.
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                                {
                                    FileName  = path,
                                    UseShellExecute=true
                                });
                        }
                        else
                            NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue)
                                                          , CommonConstants.CurrentResourceManager.GetString("Error_EntryFileNotExist", CommonConstants.CurrentCultrue));
                    }
                }
            }
            catch (Exception e)
            {
                // Unlike the other button handlers, this one does not rethrow after showing the
                // message.
                _mainWindow.ExceptionMessageShow(e.Message);
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public static bool OpenSampleWithVSIXID(string vsixID)
        {
            dynamic templateProviders = GetTemplateProviders();
            dynamic installedTemplatesProvider = null;
            foreach (var provider in templateProviders)
            {
                if (provider.GetType().Name == "InstalledTemplatesProvider")
                    installedTemplatesProvider = provider;
            }
            if (installedTemplatesProvider != null)
            {
                dynamic tree = installedTemplatesProvider.ExtensionsTree;
                foreach (var node in tree.Nodes)
                {
                    if (node.GetType().Name == "SampleTree")
                    {
                        foreach (var extension in node.Extensions)
                        {
                            if (extension.Id == vsixID)
                            {
                                IVsDialogService2 svc = (IVsDialogService2)Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(SVsDialogService));
                                // Finds the first project name not already taken as a folder under
                                // CommonConstants.VSIXDefaultPath. For example, with DefaultName
                                // "Foo" and folder "Foo1" present, x rises to 2 and the name
                                // becomes "Foo2".
                                int x = 1;
                                string name = extension.DefaultName + x;
                                while (Directory.Exists(Path.Combine(CommonConstants.VSIXDefaultPath, name)))
                                {
                                    x++;
                                    name = extension.DefaultName + x;
                                }

                                // Each field is URL-encoded so a value holding "|" or spaces
                                // cannot split the pipe-separated list; UrlEncode turns "|" into
                                // "%7c" and a space into "+". The fields are, in order: template
                                // name, new name, extension Id, two empty strings, download
                                // location, solution file name and three fixed flags.
                                string[] commandFields = new string[] { HttpUtility.UrlEncode(extension.DefaultName),
                                                                        HttpUtility.UrlEncode(name),
                                                                        HttpUtility.UrlEncode(extension.Id),
                                                                        HttpUtility.UrlEncode(string.Empty),
                                                                        HttpUtility.UrlEncode(string.Empty),
                                                                        HttpUtility.UrlEncode(Settings.Default.DownloadLocation),
                                                                        HttpUtility.UrlEncode(name+".sln"),
                                                                        HttpUtility.UrlEncode("0"),
                                                                        HttpUtility.UrlEncode("1"),
                                                                        HttpUtility.UrlEncode("0")
                                };
                                // The doubled quotes in the verbatim string put one pair of quotes
                                // around the whole command, giving /command
                                // "File.NewProjectFromTemplate f1|f2|...".
                                string arguments = string.Format(@"/command ""File.NewProjectFromTemplate {0}""", string.Join("|", commandFields));
                                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(DownloadManager.DevenvPath(), arguments)
                                {
                                    UseShellExecute = true
                                });
                                // Returns after launching for the first matching extension; later
                                // nodes are not searched.
                                return true;
                            }
                        }



                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a MEF container over the Visual Studio component model's default catalog and asks
        /// it for every export of the IVsTemplateProvider interface type. The type is taken from
        /// the template-provider assembly next to devenv. The provider instances are returned as a
        /// List&lt;object&gt; typed object, which OpenSampleWithVSIXID walks dynamically.
        /// </summary>
        public static object GetTemplateProviders()
        {
            IComponentModel componentModel = (IComponentModel)Microsoft.VisualStudio.Shell.Package.GetGlobalService(typeof(SComponentModel));
            List<object> providers = new List<object>();
            using (var container = new CompositionContainer(componentModel.DefaultCatalog))
            {
                if (templateProviderAssembly == null)
                {
                    string devenvPath = NavigateWindow._naviWindow.DevenvPath;
                    // The devenv folder is the DevenvPath text before its last backslash. For
                    // example "C:\VS\IDE\devenv.exe" gives "C:\VS\IDE", and the fixed relative
                    // path to the implementation DLL is appended.
                    string templateProviderPath = devenvPath.Substring(0, devenvPath.LastIndexOf('\\')) + @"\CommonExtensions\Microsoft\TemplateProviders\Microsoft.VisualStudio.TemplateProviders.Implementation.dll";
                    templateProviderAssembly = Assembly.LoadFrom(templateProviderPath);
                }
                Type templateProviderInterface = templateProviderAssembly.GetType("Microsoft.VisualStudio.TemplateProviders.IVsTemplateProvider");
                // This GetExports overload takes the contract type, a metadata view type and a
                // contract name; passing null for the name uses the default name for the type.
                dynamic exports = container.GetExports(templateProviderInterface, typeof(IDictionary<string, object>), null);
                foreach (var export in exports)
                {
                    // Reading Value creates each provider. This happens inside the using block, so
                    // the instances exist before the container is disposed.
                    providers.Add(export.Value);
                }

            }
            return providers;
        }

        /// <summary>
        /// Get the SearchResult object when the button(Download, UpdateAvailable, Cancel) clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private SearchResult GetSearchResultWhenListItemBtnClick(object sender)
        {
            // Both helpers return null when the button's DataContext is of the other type. The
            // handlers use that null to choose between the row-level and sample-level paths.
            Button btn = sender as Button;
            return btn.DataContext as SearchResult;
        }
        /// <summary>
        /// Get the Sample object when the button(Download, UpdateAvailable, Cancel, OPen) clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private Sample GetSampleWhenListItemBtnClick(object sender)
        {
            Button btn = sender as Button;
            return btn.DataContext as Sample;
        }
        #endregion

        #region SortBy Event
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void NavigateToShareUrl(object sender, RoutedEventArgs e)
        {
            // Only a sender of exactly type Hyperlink is handled, and only an absolute http or
            // https NavigateUri is opened in the browser.
            if (sender.GetType() != typeof(Hyperlink)) return;

            Hyperlink hl = sender as Hyperlink;
            Uri nuri = hl.NavigateUri;
            if (IsWebUri(nuri))
            {
                System.Diagnostics.Process.Start(hl.NavigateUri.AbsoluteUri);
            }
        }

        /// <summary>
        /// When Sample Item selected
        /// </summary>
        /// <param name="sender"></param>
        private void ItemSelected(object sender)
        {
            // Pushes the selected SearchResult to the detail control, as both its current result
            // and the scroll viewer's DataContext. It then swaps the detail panel from the default
            // grid to the detail grid before showing the sub-panel, so the panel appears already
            // bound to the new result.
            ListBoxItem lbi = sender as ListBoxItem;
            SearchResult currentSR = lbi.DataContext as SearchResult;
            _mainWindow._detailControl._currentSearchResult = currentSR;
            _mainWindow._detailControl.detailsScrollviewer.DataContext = currentSR;
            _mainWindow._detailPanelMode.ShowDefaultGrid = Visibility.Collapsed;
            _mainWindow._detailPanelMode.ShowDetailGrid = Visibility.Visible;
            _mainWindow._detailControl.ShowDetailsSubPanel();
        }

        private void itemsListBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion











       
        #region XAML Events handler
        /// <summary>
        /// Share Facebook Hylink
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fbShareHyLink_Click(object sender, RoutedEventArgs e)
        {
            // All four share links run through NavigateToShareUrl, which applies the same
            // Hyperlink and http/https checks.
            NavigateToShareUrl(sender, e);
        }
        /// <summary>
        /// Share Twitter Hylink
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void twitterShareHyLink_Click(object sender, RoutedEventArgs e)
        {
            NavigateToShareUrl(sender, e);
        }
        /// <summary>
        /// Share Delicious Hylink
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void deliciousShareHyLink_Click(object sender, RoutedEventArgs e)
        {
            NavigateToShareUrl(sender, e);
        }
        /// <summary>
        /// Share Digg Hylink
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void diggShareHyLink_Click(object sender, RoutedEventArgs e)
        {
            NavigateToShareUrl(sender, e);
        }
        /// <summary>
        /// ListBox's mouse doubleclick event.
        /// Split the user clicks from the space between each 
        /// item when traversing the visual tree.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemsListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Hit-tests at the mouse position and walks up the visual tree. A double-click inside
            // an item reaches a ListBoxItem and opens its link, while a click in the gap between
            // items climbs to the list box itself and does nothing.
            UIElement element = (UIElement)itemsListBox.InputHitTest(e.GetPosition(itemsListBox));

            while (element != itemsListBox)
            {
                if (element is ListBoxItem)
                {
                    object child = ((ListBoxItem)element).Content;
                    // The item's Content, normally its SearchResult, is passed as the sender so
                    // ListBoxItem_DoubleClick can read its Link.
                    ListBoxItem_DoubleClick(child, e);                       
                    return;
                }
                else
                {
                    element = (UIElement)VisualTreeHelper.GetParent(element);
                }
            }
        }

        /// <summary>
        /// Item ListBoc Item's Download Btn Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downloadBtn_Click(object sender, RoutedEventArgs e)
        {
            // The download and update buttons share one method, which decides from UpdateAvailable
            // whether to refresh links first.
            DownloadOrUpdateAvailableBtnClick(sender);
        }
        /// <summary>
        /// Item ListBox Item's Download Again Btn Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downloadAgainBtn_Click(object sender, RoutedEventArgs e)
        {
            DownloadAgain(sender);
        }
        /// <summary>
        /// Item List Item's Cancel Btn Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            CancelBtnClick(sender);
        }
        /// <summary>
        /// Item ListBox Item's UpdateAvailable Btn Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updateAvailableBtn_Click(object sender, RoutedEventArgs e)
        {
            DownloadOrUpdateAvailableBtnClick(sender);
        }



        private void itemsListBox_Selected(object sender, RoutedEventArgs e)
        {
            ItemSelected(sender);
        }

        private void sugguestRequestHyLink_Click(object sender, RoutedEventArgs e)
        {
            // Navigates first and then records the main window's name as the current window.
            StartupWindow.NavigateToRequestWindow();
            StartupWindow._currentWindow = CommonConstants.MainWindowName;
        }


        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void authorHyLink_Click(object sender, RoutedEventArgs e)
        {

            // The type check is outside the try, so only failures from reading the URI or starting
            // the process are caught and shown.
            if (sender.GetType() != typeof(Hyperlink)) return;
            try
            {
                Uri authorUri = (sender as Hyperlink).NavigateUri;
                if (IsWebUri(authorUri))
                {
                    System.Diagnostics.Process.Start(authorUri.ToString());
                }
            }
            catch (Exception ex)
            {
                _mainWindow.ExceptionMessageShow(ex.Message);
            }
        }
        #endregion
        #region ItemsContextMenu Event Handlers

        private void itemsListBox_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Every enable flag is reset first, so the menu reflects only the current selection.
            // With nothing selected all download actions stay disabled, "add to favorite" is
            // visible and "delete from favorite" is hidden.
            _mainWindow._itemsContextMenuVisibleModel.DownloadEnabled = 
            _mainWindow._itemsContextMenuVisibleModel.DownloadUpdateEnabled = 
            _mainWindow._itemsContextMenuVisibleModel.DownloadAgainEnabled = 
            _mainWindow._itemsContextMenuVisibleModel.DownloadAgainEnabled =
            _mainWindow._itemsContextMenuVisibleModel.DownloadAgainEnabled =
            _mainWindow._itemsContextMenuVisibleModel.CancelDownloadEnabled =
            _mainWindow._itemsContextMenuVisibleModel.RemoveRepositoryEnabled = false;

            _mainWindow._itemsContextMenuVisibleModel.AddToFavoriteVisibility = Visibility.Visible;
            _mainWindow._itemsContextMenuVisibleModel.DeleteFromFavoriteVisibility = Visibility.Collapsed;

            int itemContextMenuSelectedCount = itemsListBox.SelectedItems.Count;
            bool hasNonFavoriteSearchResult = true;
            if (itemContextMenuSelectedCount > 0)
            {
                // Stays true only if every sample of every selected result is Downloaded; a
                // selected result with no samples leaves it unchanged.
                bool downloadAgainEnabled = true;
                foreach (var selectedItem in itemsListBox.SelectedItems)
                {
                    SearchResult sr = selectedItem as SearchResult;
                    foreach (Sample sample in sr.Samples)
                    {
                        if (sample.DownloadStatus != SampleDownloadStatus.Downloaded)
                        {
                            downloadAgainEnabled = false;
                        }

                        // The other flags are "any" tests across all selected samples. For
                        // example, one Downloaded sample and one Pending sample enable download,
                        // remove and cancel, but not download-again.
                        if (sample.DownloadStatus == SampleDownloadStatus.NotDownloaded || sample.DownloadStatus == SampleDownloadStatus.Downloaded)
                        {
                            _mainWindow._itemsContextMenuVisibleModel.DownloadEnabled = true;
                        }

                        if (sample.UpdateAvailable)
                        {
                            _mainWindow._itemsContextMenuVisibleModel.DownloadUpdateEnabled = true;
                        }

                        if (sample.DownloadStatus == SampleDownloadStatus.Downloaded)
                        {
                            _mainWindow._itemsContextMenuVisibleModel.RemoveRepositoryEnabled = true;
                        }

                        if (sample.DownloadStatus == SampleDownloadStatus.Pending || sample.DownloadStatus == SampleDownloadStatus.Downloading)
                        {
                            _mainWindow._itemsContextMenuVisibleModel.CancelDownloadEnabled = true;
                        }
                    }
                    // One favorite in the selection is enough to show "delete from favorite". Any
                    // non-favorite clears hasNonFavoriteSearchResult, so the flag stays true only
                    // when every selected result is already a favorite.
                    if (sr.IsAddedToFavorite)
                    {
                        _mainWindow._itemsContextMenuVisibleModel.DeleteFromFavoriteVisibility = Visibility.Visible;
                    }
                    else
                        hasNonFavoriteSearchResult = false;
                }
                _mainWindow._itemsContextMenuVisibleModel.DownloadAgainEnabled = downloadAgainEnabled;
                // "Add to favorite" is hidden when all selected results are favorites or the
                // favorites view is checked. For example, one favorite plus one non-favorite,
                // outside the favorites view, shows both favorite actions.
                if (hasNonFavoriteSearchResult || _mainWindow._tooBarControl.favoriteCheckBox.IsChecked == true)
                {
                    _mainWindow._itemsContextMenuVisibleModel.AddToFavoriteVisibility = Visibility.Collapsed;
                }
            }
            // For a single selection the check is repeated directly on the selected item.
            if (itemContextMenuSelectedCount == 1)
            {
                SearchResult sr = itemsListBox.SelectedItem as SearchResult;
                if (sr.IsAddedToFavorite)
                {
                    _mainWindow._itemsContextMenuVisibleModel.AddToFavoriteVisibility = Visibility.Collapsed;
                }
            }
        }
        #region Items list context menu

        private void downloadMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Uses the flag computed when the menu opened. If every selected sample is already
            // downloaded, the confirmation box is shown instead of downloading;
            // downloadAgainYesButtonClick walks the same selection to do the re-download.
            if (_mainWindow._itemsContextMenuVisibleModel.DownloadAgainEnabled == true)
            {
                _mainWindow.downloadAgainDialogueBox.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                foreach (var selectedItem in itemsListBox.SelectedItems)
                {
                    SearchResult sr = selectedItem as SearchResult;
                    sr.BeginDownload();
                }
            }
        }
        public void downloadAgainYesButtonClick()
        {
            // Each selected item is cast to SearchResult; the list box's items are expected to be
            // SearchResult objects, as in the other menu handlers.
            foreach (var selectedItem in itemsListBox.SelectedItems)
            {
                SearchResult sr = selectedItem as SearchResult;
                sr.BeginDownloadAgain();
            }
        }
        private void downloadUpdateMenuItem_Click(object sender, RoutedEventArgs e)
        {
            foreach (var selectedItem in itemsListBox.SelectedItems)
            {
                SearchResult sr = selectedItem as SearchResult;
                sr.BeginDownloadUpdateAvailable();
            }
        }

        private void cancelDownloadMenuItem_Click(object sender, RoutedEventArgs e)
        {
            foreach (var selectedItem in itemsListBox.SelectedItems)
            {
                SearchResult sr = selectedItem as SearchResult;
                sr.BeginCancel();
            }
        }

        private void removeRepositoryMenuItem_Click(object sender, RoutedEventArgs e)
        {
            string resultFilePath;
            // From Visual Studio version 11, downloaded results are recorded in the Dev11 samples
            // XML path; earlier versions keep the store in the download location.
            if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
            {
                resultFilePath = CommonConstants.SamplesXMLDev11Path;
            }
            else
            {
                resultFilePath = Settings.Default.DownloadLocation;
            }
            SampleXMLStore sampleXMLStore = null;
            try
            {
                sampleXMLStore = SampleXMLStore.Open(resultFilePath);
                // Each selected result is removed in its own try, so a failure on one shows a
                // message and the loop goes on to the next.
                foreach (var selectedItem in itemsListBox.SelectedItems)
                {
                    SearchResult searchResult = selectedItem as SearchResult;
                    try
                    {
                        // The result's folder is deleted, an active or pending download is
                        // cancelled, and the result and its visible samples are marked
                        // NotDownloaded before the XML entry is removed.
                        if (System.IO.Directory.Exists(searchResult.SamplesLocation))
                        {
                            FileHelper.DeleteFolder(searchResult.SamplesLocation);
                        }
                        if (searchResult.DownloadStatus == SampleDownloadStatus.Downloading || searchResult.DownloadStatus == SampleDownloadStatus.Pending)
                        {
                            searchResult.BeginCancel();
                        }
                        searchResult.DownloadStatus = SampleDownloadStatus.NotDownloaded;

                        foreach (Sample sample in searchResult.Samples)
                        {
                            if (sample.IsDisplay == Visibility.Visible)
                            {
                                sample.DownloadStatus = SampleDownloadStatus.NotDownloaded;
                            }
                        }
                        if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                        {
                            string vsixPath = string.Empty;
                            foreach (var sample in searchResult.Samples)
                            {
                                if (!string.IsNullOrEmpty(sample.VSIXID))
                                {
                                    // The VSIX file name is the result name followed by each
                                    // language, joined with hyphens. For example, "Foo" with
                                    // languages C# and VB gives DownloadLocation\Foo-C#-VB.vsix.
                                    vsixPath = Settings.Default.DownloadLocation + "\\" + sample.SR.Name;
                                    foreach (var language in sample.Languages)
                                    {
                                        vsixPath += "-" + language;
                                    }
                                    vsixPath += ".vsix";
                                    if (File.Exists(vsixPath))
                                    {
                                        File.Delete(vsixPath);
                                    }
                                    // The installed extension is uninstalled by its VSIX ID even
                                    // when no .vsix file was found on disk.
                                    DownloadManager.UninstallVSIXID(sample.VSIXID); 
                                }
                            }
                        }
                        sampleXMLStore.RemoveSearchResultFromXml(searchResult);
                    }
                    catch (IOException)
                    {
                        NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue)
                                                                     , CommonConstants.CurrentResourceManager.GetString("Error_CanNotDelete", CommonConstants.CurrentCultrue) + searchResult.Name + "\r\n" + CommonConstants.CurrentResourceManager.GetString("Error_AnotherProcess", CommonConstants.CurrentCultrue));
                    }
                    catch (Exception ex)
                    {
                        NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue), ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue), ex.Message);
            }
            finally
            {

                // The store is saved in finally, so entries removed before a later failure are
                // still written. When Open itself failed, the store is null and nothing is saved.
                if (sampleXMLStore != null)
                {
                    sampleXMLStore.Save(sampleXMLStore.FilePath);
                }
            }
        }

        private void addTofavoriteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // Each selected result is added to the favorites XML and flagged, so the row's
            // favorite state updates at once.
            foreach (var selectedItem in itemsListBox.SelectedItems)
            {
                SearchResult sr = selectedItem as SearchResult;
                favoriteXmlStore.AddSearchResultElementToXML(sr);
                sr.IsAddedToFavorite = true;
            }
        }

        private void deleteFromFavoriteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            foreach (var selectedItem in itemsListBox.SelectedItems)
            {
                SearchResult sr = selectedItem as SearchResult;
                // When the favorites view is showing, the result is also taken out of the
                // toolbar's favorite list so it leaves the displayed list.
                favoriteXmlStore.RemoveSearchResultFromXml(sr);
                if (_mainWindow._tooBarControl.favoriteCheckBox.IsChecked == true)
                {
                    if (_mainWindow._tooBarControl._favoriteSearchResultList != null)
                    {
                        _mainWindow._tooBarControl._favoriteSearchResultList.Remove(sr);
                    }
                }
                sr.IsAddedToFavorite = false;
            }
            if (favoriteXmlStore != null)
            {
                // The store is saved once after the whole selection has been processed.
                favoriteXmlStore.Save(favoriteXmlStore.FilePath);
            }
            if (_mainWindow._tooBarControl.favoriteCheckBox.IsChecked == true)
            {
                // In the favorites view the count of favorites still needing download is rebuilt.
                // The "download all" text is then shown only when that count is above zero, and
                // cleared otherwise.
                ResetFavoriteDownloadCount();
                _mainWindow._downloadAllStatus.DisplayText = _mainWindow._downloadAllStatus.FavoriteDownloadCount > 0 ? CommonConstants.DownloadAllDisplayText : string.Empty;
            }

        }
        #endregion

        /// <summary>
        /// when toggle button is clicked to mark or
        /// cancle favorite status
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void favoriteTogBtn_Click(object sender, RoutedEventArgs e)
        {
            // Checked adds the bound result to the favorites XML. Unchecked removes it, clears its
            // flag, saves, and in the favorites view also drops it from the list and refreshes the
            // download-all count and text, as deleteFromFavoriteMenuItem_Click does.
            ToggleButton favoiteTog = sender as ToggleButton;
            SearchResult curSR = favoiteTog.DataContext as SearchResult;
            if (favoiteTog.IsChecked == true)
            {
                favoriteXmlStore.AddSearchResultElementToXML(curSR);
            }
            else
            {
                favoriteXmlStore.RemoveSearchResultFromXml(curSR);
                curSR.IsAddedToFavorite = false;
                if (favoriteXmlStore != null)
                {
                    favoriteXmlStore.Save(favoriteXmlStore.FilePath);
                }
                if (_mainWindow._tooBarControl.favoriteCheckBox.IsChecked == true)
                {
                    if (_mainWindow._tooBarControl._favoriteSearchResultList != null)
                    {
                        _mainWindow._tooBarControl._favoriteSearchResultList.Remove(curSR);
                    }
                    ResetFavoriteDownloadCount();
                    _mainWindow._downloadAllStatus.DisplayText = _mainWindow._downloadAllStatus.FavoriteDownloadCount > 0 ? CommonConstants.DownloadAllDisplayText : string.Empty;
                }
            }
        }


        /// <summary>
        /// Recounts favorites that are NotDownloaded or have an update available, starting from
        /// zero. For example, three favorites, one not downloaded, one downloaded with an update
        /// and one fully downloaded, give 2. The sort panel is collapsed when the favorite list is
        /// null or empty.
        /// </summary>
        private void ResetFavoriteDownloadCount()
        {
            if (_mainWindow._tooBarControl._favoriteSearchResultList == null || _mainWindow._tooBarControl._favoriteSearchResultList.Count <= 0)
            {
                _mainWindow._downloadAllStatus.SortByIsShow = Visibility.Collapsed;
            }
            _mainWindow._downloadAllStatus.FavoriteDownloadCount = 0;
            if (_mainWindow._tooBarControl._favoriteSearchResultList != null)
            {
                foreach (SearchResult favoriteSearchResult in _mainWindow._tooBarControl._favoriteSearchResultList)
                {
                    if (favoriteSearchResult.DownloadStatus == SampleDownloadStatus.NotDownloaded || favoriteSearchResult.UpdateAvailable)
                    {
                        _mainWindow._downloadAllStatus.FavoriteDownloadCount++;
                    }
                }
            }
        }

        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        private void RatingImage_Click(object sender, MouseButtonEventArgs e)
        {
            // The rating panel's DataContext is its SearchResult, whose Link opens only when it is
            // an absolute http or https URI.
            StackPanel panel = sender as StackPanel;
            SearchResult curResult = panel.DataContext as SearchResult;
            if (IsWebLink(curResult.Link))
            {
                System.Diagnostics.Process.Start(curResult.Link);
            }
        }

        /// <summary>
        /// Toggles between "download all" and "cancel all" based on the text currently shown. It
        /// acts on the results in the collection view, so only items passing the view's filter are
        /// affected. The counts and display text are updated to match the new state.
        /// </summary>
        private void downloadAllBtn_Click(object sender, RoutedEventArgs e)
        {

            IEnumerable<SearchResult> results = null;

            try
            {
                string currentDisplayText = MainWindow._mainWindow._downloadAllStatus.DisplayText;
                // Cast is lazy, so each loop below enumerates the view again.
                results = _collectionViewSource.View.Cast<SearchResult>();
                if (currentDisplayText.Contains(CommonConstants.DownloadAllDisplayText))
                {
                    foreach (SearchResult result in results)
                    {
                        result.BeginDownload();
                    }
                    // After starting every download the button offers "cancel all" if the relevant
                    // count is above zero; otherwise its text is cleared. The favorites view reads
                    // FavoriteDownloadCount and other views read DownloadCount.
                    if (MainWindow._mainWindow._isSearchingFavorites)
                    {
                        MainWindow._mainWindow._downloadAllStatus.DisplayText = MainWindow._mainWindow._downloadAllStatus.FavoriteDownloadCount > 0 ? CommonConstants.CancelAllDisplayText : string.Empty;
                    }
                    else
                    {
                        MainWindow._mainWindow._downloadAllStatus.DisplayText = MainWindow._mainWindow._downloadAllStatus.DownloadCount > 0 ? CommonConstants.CancelAllDisplayText : string.Empty;
                    }
                    MainWindow._mainWindow._isDownloadAllChecked = true;
                }
                else
                {
                    MainWindow._mainWindow._isDownloadAllChecked = false;
                    // Both counts are zeroed and then rebuilt from results that are still not
                    // downloaded after the cancel. Each such result is added to the count for the
                    // current view.
                    MainWindow._mainWindow._downloadAllStatus.DownloadCount = 0;
                    MainWindow._mainWindow._downloadAllStatus.FavoriteDownloadCount = 0;
                    foreach (SearchResult result in results)
                    {
                        result.BeginCancel();
                        if (!result.Downloaded())
                        {
                            if (MainWindow._mainWindow._isSearchingFavorites)
                            {
                                MainWindow._mainWindow._downloadAllStatus.FavoriteDownloadCount++;
                            }
                            else
                            {
                                MainWindow._mainWindow._downloadAllStatus.DownloadCount++;
                            }
                        }
                    }

                    // In the downloading-samples view DownloadCount decides the text, whatever the
                    // favorites flag says.
                    if (MainWindow._mainWindow._isSearchDownloadingSamples)
                    {
                        MainWindow._mainWindow._downloadAllStatus.DisplayText = MainWindow._mainWindow._downloadAllStatus.DownloadCount > 0 ? CommonConstants.DownloadAllDisplayText : string.Empty;
                    }
                    else
                    {
                        if (MainWindow._mainWindow._isSearchingFavorites)
                        {
                            MainWindow._mainWindow._downloadAllStatus.DisplayText = MainWindow._mainWindow._downloadAllStatus.FavoriteDownloadCount > 0 ? CommonConstants.DownloadAllDisplayText : string.Empty;
                        }
                        else
                        {
                            MainWindow._mainWindow._downloadAllStatus.DisplayText = MainWindow._mainWindow._downloadAllStatus.DownloadCount > 0 ? CommonConstants.DownloadAllDisplayText : string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure every result in the view is cancelled so no download is left
                // half-started. The error is then shown and rethrown.
                if (results != null)
                {
                    foreach (SearchResult result in results)
                    {
                        result.BeginCancel();
                    }
                }
                NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue)
                                                     , ex.Message);
                throw;
            }
        }

        public void itemListSortBy_Selected(object sender, SelectionChangedEventArgs e)
        {
            if (itemListSortBy != null)
            {
                #region Resort collectionViewSource
                // Maps the combo box index to a sort key. Any index outside 0 to 5, including -1
                // when nothing is selected, falls back to "Popularity".
                switch (itemListSortBy.SelectedIndex)
                {
                    case 0:
                        sortBy = "Popularity";
                        break;
                    case 1:
                        sortBy = "Date";
                        break;
                    case 2:
                        sortBy = "Downloads";
                        break;
                    case 3:
                        sortBy = "Ratings";
                        break;
                    case 4:
                        sortBy = "TitleAsc";
                        break;
                    case 5:
                        sortBy = "AuthorAsc";
                        break;
                    default: sortBy = "Popularity";
                        break;
                }


                // In the favorites view the list is re-sorted locally: old sort descriptions are
                // cleared and at most one is added. "Popularity" adds none, so items keep their
                // source order.
                if (MainWindow._mainWindow._isSearchingFavorites)
                {
                    _collectionViewSource.SortDescriptions.Clear();
                    switch (sortBy)
                    {
                        case "Date":
                            _collectionViewSource.SortDescriptions.Add(new SortDescription("UpdateDate", ListSortDirection.Descending));
                            break;
                        case "Downloads":
                            _collectionViewSource.SortDescriptions.Add(new SortDescription("Downloads", ListSortDirection.Descending));
                            break;
                        case "Ratings":
                            _collectionViewSource.SortDescriptions.Add(new SortDescription("Rating", ListSortDirection.Descending));
                            break;
                        case "TitleAsc":
                            _collectionViewSource.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
                            break;
                        case "AuthorAsc":
                            // A dotted property path sorts by the DisplayName of each result's
                            // Author.
                            _collectionViewSource.SortDescriptions.Add(new SortDescription("Author.DisplayName", ListSortDirection.Ascending));
                            break;
                    }
                }
                # endregion
                // Outside the favorites and downloading-samples views, a new search is started
                // through the main window instead of re-sorting locally. The search needs the
                // query condition control to exist.
                if (MainWindow._mainWindow._queryConditonControl != null && MainWindow._mainWindow._isSearchDownloadingSamples == false && MainWindow._mainWindow._isSearchingFavorites == false)
                {
                    MainWindow._mainWindow.BeginSearchResults();
                }
            }

        }

        #endregion

      
    }
}
