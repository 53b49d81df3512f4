/*
 * Shows the currently selected search result in one of three sub-panels picked by radio buttons:
 * details, documentation and social. The download, open, cancel and update buttons forward to the
 * main window's items list control, so those handlers need the constructor that takes a
 * MainWindow. The documentation panel renders a local description file when a sample is downloaded
 * and the VS version is below 11; otherwise it fetches the description through Searcher and wraps
 * it in HTML. After each documentation navigation a script is injected that silences script
 * errors. The social panel downloads an Atom feed asynchronously into an observable collection
 * bound to the tweet list box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using SampleBrowser.Models;
using SampleBrowser.Common;
using System.IO;
using System.Xml.Linq;
using System.Net;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace SampleBrowser.UserControls
{
    /// <summary>
    /// Interaction logic for DetailsControl.xaml
    /// </summary>
    public partial class DetailsControl : UserControl
    {
        /// <summary>
        /// Script text appended to the head of each rendered README page by
        /// SupressWebbrowserScriptError; because the onerror handler returns true, the browser
        /// control does not report script errors.
        /// </summary>
        private const string supressScriptError = @"function supressError(){
                    return true;
              }
            
            window.onerror=supressError;";

        /// <summary>
        /// Its Name builds the social search query, so it must be set before the social panel is
        /// shown; if it is null, the resulting exception is caught in ShowDetailsSubPanel and shown
        /// as the error text.
        /// </summary>
        public SearchResult _currentSearchResult = null;
        /// <summary>
        /// Stays null when the parameterless constructor is used, yet the button handlers and the
        /// catch in detailsValueHypeLink_Click dereference it.
        /// </summary>
        private MainWindow _mainWindow = null;
        /// <summary>
        /// The same instance is bound once in each constructor and then cleared and refilled by
        /// GetTweets, so the list box follows collection change notifications without rebinding.
        /// </summary>
        private ObservableCollection<Tweet> _tweets = new ObservableCollection<Tweet>();

        public DetailsControl()
        {
            // The binding must come after InitializeComponent, because tweetListBox exists only
            // once the XAML has been loaded.
            InitializeComponent();
            //Binding tweets to ListBox
            tweetListBox.ItemsSource = _tweets;
        }

        public DetailsControl(MainWindow mainWindow)
        {
            InitializeComponent();
            _mainWindow = mainWindow;
            //Binding tweets to ListBox
            tweetListBox.ItemsSource = _tweets;
        }

        /// <summary>
        /// For VS version 11 or later the sample location text and link are hidden; that is the
        /// same threshold at which BindReadMeToDetailsDocumentPanel stops reading local description
        /// files.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ShowDetailsSubPanel();

            // The static window may be null, in which case the location elements keep the
            // visibility set in XAML.
            if (NavigateWindow._naviWindow != null)
            {
                if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                {
                    sampleLocationTextBlock.Visibility = Visibility.Collapsed;
                    sampleLocationLink.Visibility = Visibility.Collapsed;
                }
            }
        }

        private void detailsDownloadBtn_Click(object sender, RoutedEventArgs e)
        {

            // The download and update-available buttons both route to the same items list method,
            // with the sender passed through unchanged.
            _mainWindow._itemsListControl.DownloadOrUpdateAvailableBtnClick(sender); 
        }

        private void detailsOpenBtn_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow._itemsListControl.OpenBtnClick(sender);
        }

        private void detailCancelBtn_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow._itemsListControl.CancelBtnClick(sender);
        }

        private void detailUpdateValableBtn_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow._itemsListControl.DownloadOrUpdateAvailableBtnClick(sender);
        }


        /// <summary>
        /// Handle the Details panel radio button clicked event
        /// </summary>
        private void DetailsPanelRdBtn_Click(object sender, RoutedEventArgs e)
        {
            // Re-evaluates all three radio buttons instead of reading the sender, so the same
            // method serves both this handler and Loaded.
            ShowDetailsSubPanel();
        }


        /// <summary>
        /// Show proper content according to the current radio button clicked state
        /// </summary>
        public void ShowDetailsSubPanel()
        {
            // All three grids are collapsed first, so at most one is visible afterwards; if no
            // radio button is checked, all three stay collapsed.
            detailsContentGrid.Visibility = Visibility.Collapsed;
            documentContentGrid.Visibility = Visibility.Collapsed;
            socialContentGrid.Visibility = Visibility.Collapsed;

            // The checks run in a fixed order (details, document, social), and the first checked
            // button wins.
            if (detailsRdBtn.IsChecked.GetValueOrDefault() && detailsRdBtn.IsChecked.HasValue)
            {
                detailsContentGrid.Visibility = Visibility.Visible;
            }
            else if (documentRdBtn.IsChecked.GetValueOrDefault() && documentRdBtn.IsChecked.HasValue)
            {
                documentContentGrid.Visibility = Visibility.Visible;
                // The README is rebound every time the document tab is chosen, so files or remote
                // content are reloaded on each switch.
                BindReadMeToDetailsDocumentPanel();
            }
            else if (socialRdBtn.IsChecked.GetValueOrDefault() && socialRdBtn.IsChecked.HasValue)
            {
                socialContentGrid.Visibility = Visibility.Visible;

                // The loading text stays visible until the GetTweets completion callback swaps it
                // for the list, the suggestions or an error.
                socialLoadingTextBlock.Visibility = Visibility.Visible;
                tweetListBox.Visibility = Visibility.Collapsed;
                socialErrorTextBlock.Visibility = Visibility.Collapsed;
                socialSuggestWrapPanel.Visibility = Visibility.Collapsed;

                //Change the Twitter list size
                tweetListBox.Height = detailsGrid.ActualHeight - 82;

                try
                {
                    // The name is escaped so spaces and symbols become percent codes; for example
                    // "Hello World" becomes "Hello%20World" in the query.
                    string url = string.Format("http://search.twitter.com/search.atom?q={0}", Uri.EscapeDataString(_currentSearchResult.Name));
                    GetTweets(url);
                }
                catch (Exception exc)
                {
                    socialLoadingTextBlock.Visibility = Visibility.Collapsed;
                    tweetListBox.Visibility = Visibility.Collapsed;

                    socialErrorTextBlock.Visibility = Visibility.Visible;
                    // Shows the inner exception's message when there is one, because the outer
                    // exception often only wraps the real cause.
                    socialErrorTextBlock.Text = string.Format("Cannot connect to Twitter with the error \"{0}\"",
                        exc.InnerException != null ? exc.InnerException.Message : exc.Message);

                    socialSuggestWrapPanel.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Starts an asynchronous download and returns at once; the completion lambda parses Atom
        /// entries into Tweet objects and then switches the panel to the list, the suggestions or
        /// the error text.
        /// </summary>
        private void GetTweets(string twitterUrl)
        {
            try
            {
                // Cleared before the request, so tweets from an earlier result do not linger even
                // when this request fails.
                _tweets.Clear();
                WebClient client = new WebClient();
                // Uses the proxy configured in ConfigWindow, so the feed download goes through the
                // same proxy settings.
                client.Proxy = ConfigWindow.Proxy;
                client.DownloadStringCompleted += (s, ea) =>
                {
                    try
                    {
                        // Reading ea.Result throws when the download failed, and the exception
                        // wraps the original error, which is why the catch below prefers
                        // InnerException.Message.
                        XDocument xd = XDocument.Parse(ea.Result);
                        XNamespace ns = "http://www.w3.org/2005/Atom";
                        // The query is deferred and only runs in the foreach below. An entry
                        // without a title or without links typed image/png and text/html makes
                        // First or Value throw there, inside the try, and the whole list is then
                        // reported as an error.
                        var entries = from item in xd.Descendants(ns + "entry")
                                      select new Tweet()
                                      {
                                          Title = item.Element(ns + "title").Value,
                                          Image = new Uri((from xe in item.Descendants(ns + "link")
                                                           where xe.Attribute("type").Value == "image/png"
                                                           select xe.Attribute("href").Value).First()),
                                          Link = new Uri((from xe in item.Descendants(ns + "link")
                                                          where xe.Attribute("type").Value == "text/html"
                                                          select xe.Attribute("href").Value).First())
                                      };
                        foreach (Tweet item in entries)
                        {
                            _tweets.Add(item);
                        }
                        // A feed that parses but has no entries shows the suggestion panel instead
                        // of an empty list.
                        if (_tweets.Count > 0)
                        {
                            // Visibility changes go through Dispatcher.Invoke so that they run on
                            // the control's UI thread.
                            Dispatcher.Invoke(new Action(() =>
                                {
                                    socialLoadingTextBlock.Visibility = Visibility.Collapsed;
                                    tweetListBox.Visibility = Visibility.Visible;
                                    socialErrorTextBlock.Visibility = Visibility.Collapsed;
                                    socialSuggestWrapPanel.Visibility = Visibility.Collapsed;
                                }));
                        }
                        else
                        {
                            Dispatcher.Invoke(new Action(() =>
                                {
                                    socialLoadingTextBlock.Visibility = Visibility.Collapsed;
                                    tweetListBox.Visibility = Visibility.Collapsed;
                                    socialErrorTextBlock.Visibility = Visibility.Collapsed;
                                    socialSuggestWrapPanel.Visibility = Visibility.Visible;
                                }));
                        }

                    }
                    catch (Exception exc)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                            {
                                socialLoadingTextBlock.Visibility = Visibility.Collapsed;
                                tweetListBox.Visibility = Visibility.Collapsed;

                                socialErrorTextBlock.Visibility = Visibility.Visible;
                                socialErrorTextBlock.Text = string.Format("Cannot connect to Twitter with the error \"{0}\"",
                                    exc.InnerException != null ? exc.InnerException.Message : exc.Message);

                                socialSuggestWrapPanel.Visibility = Visibility.Collapsed;
                            }));
                    }
                };

                // Exceptions thrown synchronously here, such as a malformed URI, are caught below;
                // network failures arrive later through ea.Result in the callback.
                client.DownloadStringAsync(new Uri(twitterUrl));
            }
            catch (Exception exc)
            {
                this.Dispatcher.Invoke(new Action(() =>
                    {
                        socialLoadingTextBlock.Visibility = Visibility.Collapsed;
                        tweetListBox.Visibility = Visibility.Collapsed;

                        socialErrorTextBlock.Visibility = Visibility.Visible;
                        socialErrorTextBlock.Text = string.Format("Cannot connect to Twitter with the error \"{0}\"",
                            exc.InnerException != null ? exc.InnerException.Message : exc.Message);

                        socialSuggestWrapPanel.Visibility = Visibility.Collapsed;
                    }));
            }
        }

        /// <summary>
        /// Chooses between a local description file and the remote gallery description, then shows
        /// it either as HTML in the web browser or as plain text. Any failure replaces both viewers
        /// with the header and a message.
        /// </summary>
        private void BindReadMeToDetailsDocumentPanel()
        {
            try
            {
                // Each path below adds the handler once, so the one a previous call added goes.
                webBrowserReadMe.Navigated -= webBrowserReadMe_Navigated;
                webBrowserReadMe.Visibility = System.Windows.Visibility.Collapsed;
                textBoxReadMe.Visibility = System.Windows.Visibility.Collapsed;
                textBlockReadMeHeader.Visibility = System.Windows.Visibility.Collapsed;
                textBlockReadMeContent.Visibility = System.Windows.Visibility.Collapsed;
                // Both viewers are sized 55 units shorter than the details grid.
                webBrowserReadMe.Height = detailsGrid.ActualHeight - 55;
                textBoxReadMe.Height = detailsGrid.ActualHeight - 55;
                // If the DataContext is not a SearchResult, the null reference thrown below
                // reaches the general catch, and its message is shown in the panel.
                SearchResult searchResult = detailsScrollviewer.DataContext as SearchResult;
                bool isAnyDownloaded = false;
                // Stops at the first downloaded sample; a single downloaded sample is enough to
                // try the local files.
                foreach (Sample item in searchResult.Samples)
                {
                    if (item.DownloadStatus == SampleDownloadStatus.Downloaded)
                    {
                        isAnyDownloaded = true;
                        break;
                    }
                }
                if (isAnyDownloaded && NavigateWindow._naviWindow.CurrentVSVersion < 11)
                {
                    string[] htmlFileExtensions = { ".htm", ".html", ".mht" };
                    string downloadFolder = Properties.Settings.Default.DownloadLocation;
                    // For example, a download location of C:\Samples, a first version of X and the
                    // name Foo give C:\Samples\X\Foo\description.
                    string descriptionPath = Path.Combine(downloadFolder, searchResult.VsVersions[0], searchResult.Name, "description");

                    if (Directory.Exists(descriptionPath))
                    {
                        DirectoryInfo directoryInfo = new DirectoryInfo(descriptionPath);
                        // Looks for descriptionframe.* under the description folder first, then
                        // falls back to description.* anywhere under the sample folder, which is
                        // the parent.
                        FileInfo[] files = directoryInfo.GetFiles("descriptionframe.*", SearchOption.AllDirectories);

                        if (files == null || files.Length == 0)
                        {
                            files = directoryInfo.Parent.GetFiles("description.*", SearchOption.AllDirectories);
                        }

                        string fileName = string.Empty;

                        // Only the first file found is used, because every path through the body
                        // ends in a break or a return.
                        foreach (FileInfo file in files)
                        {
                            fileName = file.Name;

                            // Encoding.Default is the system's ANSI code page, so the file is
                            // decoded with that page and not detected from its content.
                            string text = File.ReadAllText(file.FullName, Encoding.Default);
                            // The extension match is case-sensitive, so .htm, .html and .mht files
                            // render as HTML, while any other extension, including upper-case
                            // ones, is shown as raw text.
                            if (htmlFileExtensions.Contains(file.Extension))
                            {
                                webBrowserReadMe.Visibility = System.Windows.Visibility.Visible;
                                textBoxReadMe.Visibility = System.Windows.Visibility.Collapsed;

                                // Get core HTML with min errors.
                                string htmlWithErrors = text;
                                try
                                {
                                    // The first pattern strips the project info block down to its
                                    // four closing divs; the second drops everything from a
                                    // Courier New paragraph up to the first h2, keeping the h2.
                                    htmlWithErrors = Regex.Replace(htmlWithErrors, @"<div\s+id=""projectInfo""[\s\S]*?class=""viewonlinecont""[\s\S]*?/a>\s+</div>\s+</div>\s+</div>\s+</div>", "");
                                    htmlWithErrors = Regex.Replace(htmlWithErrors, @"<p\sstyle=""font-family:Courier\sNew""[\s\S]*?<h2>", "<h2>");

                                    // Rewrites stylesheet hrefs to full paths under the sample
                                    // folder, with slashes turned into backslashes; for example
                                    // css/site.css becomes C:\Samples\X\Foo\css\site.css.
                                    htmlWithErrors = Regex.Replace(htmlWithErrors, @"<link\s+[^>]*\s*href\s*=\s*""(?<csspath>.*?)""",
                                        match =>
                                        {
                                            return match.Value.Replace(match.Groups["csspath"].Value, Path.Combine(downloadFolder, searchResult.VsVersions[0], searchResult.Name, match.Groups["csspath"].Value).Replace("/", "\\"));
                                        });

                                    // Rewrites image sources the same way as the stylesheets
                                    // above. Replace acts on the matched tag text, so every copy
                                    // of the path inside that tag changes.
                                    htmlWithErrors = Regex.Replace(htmlWithErrors, @"<img\s+[^>]*\s*src\s*=\s*""(?<imagepath>.*?)""",
                                        match =>
                                        {
                                            return match.Value.Replace(match.Groups["imagepath"].Value, Path.Combine(downloadFolder, searchResult.VsVersions[0], searchResult.Name, match.Groups["imagepath"].Value).Replace("/", "\\"));
                                        });
                                }
                                catch (Exception)
                                {
                                    //When a sample exist in local cache but not exist on server
                                    //Try Searching Details Information For NonBinary Source Code
                                    SampleBrowser.DataAccess.Searcher searcher = new SampleBrowser.DataAccess.Searcher();
                                    // Any exception in the rewriting falls back to the remote
                                    // description. A WebException thrown here is not handled by
                                    // this catch, so it reaches the outer WebException handler.
                                    SearchResult resultDetails = searcher.SearchSingleSearchResultDetails(searchResult.Name);

                                    // Image sources starting with "http:" are kept as they are;
                                    // any other source gets the gallery URL prefixed, so for
                                    // example /img/a.png becomes the gallery URL followed by
                                    // /img/a.png.
                                    htmlWithErrors = Regex.Replace(resultDetails.Description, @"<img\s+[^>]*\s*src\s*=\s*""(?<imagepath>.*?)""",
                                            match =>
                                            {
                                                if (match.Groups["imagepath"].Value.StartsWith("http:"))
                                                {
                                                    return match.Value;
                                                }
                                                else
                                                {
                                                    return match.Value.Replace(match.Groups["imagepath"].Value, CommonConstants.GalleryURL + match.Groups["imagepath"].Value);

                                                }
                                            });

                                    webBrowserReadMe.Visibility = System.Windows.Visibility.Visible;
                                    textBoxReadMe.Visibility = System.Windows.Visibility.Collapsed;
                                    // The fragment is wrapped in a head with a stylesheet link, a
                                    // body and a longDesc div, so the markup given to the browser
                                    // has a head for the error-suppressing script to go into.
                                    htmlWithErrors = @"<head><link href='http://i1.code.msdn.s-msft.com/RequestReduceContent/58624bba6f9a865ff785e54bad2a962f-2103f31607dc2be57085999194b6c06e-RequestReducedStyle.css' rel='Stylesheet' type='text/css' /></head>" + @"<body>" + @"<div id='longDesc'>" + htmlWithErrors;
                                    htmlWithErrors += @"</div>" + @"</body>";
                                    webBrowserReadMe.NavigateToString(ConvertExtendedASCII(htmlWithErrors));
                                    // The handler is added after the navigation starts; Navigated
                                    // fires later, so the script goes into the new document.
                                    webBrowserReadMe.Navigated += new System.Windows.Navigation.NavigatedEventHandler(webBrowserReadMe_Navigated);
                                    // Returning here skips the second NavigateToString call for
                                    // the local HTML below.
                                    return;
                                }


                                // Non-ASCII characters are turned into HTML character references
                                // before the string is handed to NavigateToString.
                                webBrowserReadMe.NavigateToString(ConvertExtendedASCII(htmlWithErrors));
                                webBrowserReadMe.Navigated += new System.Windows.Navigation.NavigatedEventHandler(webBrowserReadMe_Navigated);
                            }
                            else
                            {
                                // Files that are not HTML are shown unchanged in the text box.
                                textBoxReadMe.Visibility = System.Windows.Visibility.Visible;
                                webBrowserReadMe.Visibility = System.Windows.Visibility.Collapsed;
                                textBoxReadMe.Text = text;
                            }

                            break;
                        }
                    }
                }
                else
                {
                    //Try Searching Details Information For NonBinary Source Code
                    SampleBrowser.DataAccess.Searcher searcher = new SampleBrowser.DataAccess.Searcher();
                    // Used when nothing is downloaded or the VS version is 11 or later; this is
                    // the same fallback the catch above takes when rewriting local HTML fails.
                    SearchResult resultDetails = searcher.SearchSingleSearchResultDetails(searchResult.Name);

                    string htmlWithErrors = Regex.Replace(resultDetails.Description, @"<img\s+[^>]*\s*src\s*=\s*""(?<imagepath>.*?)""",
                            match =>
                            {
                                if (match.Groups["imagepath"].Value.StartsWith("http:"))
                                {
                                    return match.Value;
                                }
                                else
                                {
                                    return match.Value.Replace(match.Groups["imagepath"].Value, CommonConstants.GalleryURL + match.Groups["imagepath"].Value);

                                }
                            });

                    webBrowserReadMe.Visibility = System.Windows.Visibility.Visible;
                    textBoxReadMe.Visibility = System.Windows.Visibility.Collapsed;
                    htmlWithErrors = @"<head><link href='http://i1.code.msdn.s-msft.com/RequestReduceContent/58624bba6f9a865ff785e54bad2a962f-2103f31607dc2be57085999194b6c06e-RequestReducedStyle.css' rel='Stylesheet' type='text/css' /></head>" + @"<body>" + @"<div id='longDesc'>" + htmlWithErrors;
                    htmlWithErrors += @"</div>" + @"</body>";
                    webBrowserReadMe.NavigateToString(ConvertExtendedASCII(htmlWithErrors));
                    webBrowserReadMe.Navigated += new System.Windows.Navigation.NavigatedEventHandler(webBrowserReadMe_Navigated);
                }
            }
            catch (WebException)
            {
                // A network failure from the gallery lookup replaces both viewers with a fixed
                // message.
                webBrowserReadMe.Visibility = System.Windows.Visibility.Collapsed;
                textBoxReadMe.Visibility = System.Windows.Visibility.Collapsed;
                textBlockReadMeHeader.Visibility = System.Windows.Visibility.Visible;
                textBlockReadMeContent.Visibility = System.Windows.Visibility.Visible;
                textBlockReadMeContent.Text = "Failed to retrieve the sample documentation from MSDN Samples Gallery.";
                return;
            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing file or a null reference, shows that
                // exception's message instead.
                webBrowserReadMe.Visibility = System.Windows.Visibility.Collapsed;
                textBoxReadMe.Visibility = System.Windows.Visibility.Collapsed;
                textBlockReadMeHeader.Visibility = System.Windows.Visibility.Visible;
                textBlockReadMeContent.Visibility = System.Windows.Visibility.Visible;
                textBlockReadMeContent.Text = ex.Message;
                return;
            }
        }


        /// <summary>
        /// Replaces every character above code 127 with a decimal HTML character reference and
        /// keeps the rest unchanged; for example "café" becomes "caf&amp;#233;". It works on UTF-16
        /// code units, one per char.
        /// </summary>
        public string ConvertExtendedASCII(string content)
        {


            string chReturn = "";

            char[] charArray = content.ToCharArray();

            foreach (char item in charArray)
            {
                if (Convert.ToInt32(item) > 127)
                {
                    chReturn += "&#" + Convert.ToInt32(item) + ";";
                }
                else
                    chReturn += item;
            }

            return chReturn;
        }

        /// <summary>
        /// Suppress Webbrowser ScriptError Messages
        /// </summary>
        private void SupressWebbrowserScriptError()
        {

            // The same COM document is cast twice: once for getElementsByTagName and once for
            // createElement.
            mshtml.HTMLDocumentClass document = webBrowserReadMe.Document as mshtml.HTMLDocumentClass;
            mshtml.HTMLDocument doc = webBrowserReadMe.Document as mshtml.HTMLDocument;

            // Builds a script element holding supressScriptError.
            mshtml.IHTMLScriptElement scriptElement = (mshtml.IHTMLScriptElement)((mshtml.DispHTMLDocument)doc).createElement("SCRIPT");
            scriptElement.type = "text/javascript";

            //supress errors
            scriptElement.text = supressScriptError;

            // The element is appended to every head element found; a document without a head gets
            // no script.
            mshtml.IHTMLElementCollection collection = document.getElementsByTagName("head");

            foreach (mshtml.IHTMLElement element in collection)
            {
                mshtml.HTMLHeadElement head = (mshtml.HTMLHeadElement)element;
                ((mshtml.DispHTMLHeadElement)head).appendChild((mshtml.IHTMLDOMNode)scriptElement);
            }
        }

        #region Event Triggers and Handlers

        void webBrowserReadMe_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Runs after every navigation that BindReadMeToDetailsDocumentPanel starts, so each
            // newly loaded page gets the error-suppressing script.
            this.SupressWebbrowserScriptError();
        }

        /// <summary>
        /// The LinkDemand requires the immediate caller to have full trust under code access
        /// security.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void detailsValueHypeLink_Click(object sender, RoutedEventArgs e)
        {
            // Senders that are not exactly a Hyperlink are ignored, and errors from starting the
            // process are reported through the main window.
            if (sender.GetType() != typeof(Hyperlink))
            {
                return;
            }

            try
            {
                Hyperlink link = sender as System.Windows.Documents.Hyperlink;
                string path = link.NavigateUri.ToString();
                // Process.Start with a URI string lets the shell open it with the default handler,
                // usually the browser.
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception exception)
            {
                this._mainWindow.ExceptionMessageShow(exception.Message);
            }

        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void licenseHyLink_Click(object sender, RoutedEventArgs e)
        {
            // Unlike detailsValueHypeLink_Click, this handler neither checks the sender type nor
            // catches exceptions from Process.Start.
            Hyperlink link = sender as System.Windows.Documents.Hyperlink;
            string path = link.NavigateUri.ToString();
            System.Diagnostics.Process.Start(path);
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void HyLink_Click(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() != typeof(Hyperlink)) return;

            Hyperlink link = sender as System.Windows.Documents.Hyperlink;
            // AbsoluteUri gives the escaped absolute form and throws for a relative URI.
            System.Diagnostics.Process.Start(link.NavigateUri.AbsoluteUri);
        }
        void SampleHyLinkMenu_Click(object sender, RoutedEventArgs e)
        {
            // The menu's parent is the ContextMenu, whose PlacementTarget is the TextBlock it was
            // opened on; that TextBlock's text is copied to the clipboard.
            MenuItem menu = sender as MenuItem;


            TextBlock text = null;

            if (menu != null)
            {
                text = ((ContextMenu)menu.Parent).PlacementTarget as TextBlock;
            }

            
            Clipboard.SetText(text.Text);

        }
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void SampleHyLink_Click(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() != typeof(Hyperlink)) return;

            Hyperlink link = sender as System.Windows.Documents.Hyperlink;
            // Opens the sample link the same way as HyLink_Click.
            System.Diagnostics.Process.Start(link.NavigateUri.AbsoluteUri);
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void RatingImage_Click(object sender, MouseButtonEventArgs e)
        {
            // The clicked panel's DataContext supplies the search result whose Link string is
            // opened through the shell.
            Panel panel = sender as System.Windows.Controls.Panel;

            SearchResult searchResult = panel.DataContext as SearchResult;

            System.Diagnostics.Process.Start(searchResult.Link);
        }
        #endregion
        
    }
}
