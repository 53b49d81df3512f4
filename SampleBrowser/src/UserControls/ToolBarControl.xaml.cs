/*
 * Switches the results list between the current search, the samples being downloaded and the
 * favourites, and keeps the main window's search flags, download-all bar and status bar in step
 * with the list shown. The two check boxes exclude each other: checking one clears the other, and
 * unchecking either returns, through ShowLastSearchResults, to the last search's collection. Each
 * view change goes through ShowResults, which swaps the items view's source and resets the bar,
 * and then through ShowStatusPanel, which leaves one status panel visible. Favourites load on a
 * background thread, which adds results through the dispatcher and stops once the static search
 * status or the current favourites list no longer matches the ones it started with.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SampleBrowser.Common;
using SampleBrowser.DataAccess;
using SampleBrowser.LocalStore;
using SampleBrowser.Models;

namespace SampleBrowser.UserControls
{
    /// <summary>
    /// The search box and the view switches above the results: newest samples, the samples
    /// downloading, and the favourite samples.
    /// </summary>
    public partial class ToolBarControl : UserControl
    {
        /// <summary>
        /// Width of the left column, bound to the filter column so the two line up.
        /// </summary>
        public static readonly DependencyProperty LeftColumnWidthProperty =
            DependencyProperty.Register("LeftColumnWidth", typeof(double), typeof(ToolBarControl), new PropertyMetadata(200.0));

        /// <summary>
        /// The owning window, whose fields and panels every handler here reads and sets; it is
        /// given once in the constructor and used without a null check.
        /// </summary>
        private MainWindow _mainWindow = null;

        /// <summary>
        /// The results of the favourites view; null until favourites are loaded.
        /// </summary>
        public ObservableCollection<SearchResult> _favoriteSearchResultList = null;

        public ToolBarControl(MainWindow mainWindow)
        {
            this.InitializeComponent();
            _mainWindow = mainWindow;
        }

        public double LeftColumnWidth
        {
            get { return (double)GetValue(LeftColumnWidthProperty); }
            set { SetValue(LeftColumnWidthProperty, value); }
        }

        /// <summary>
        /// The caller is recorded before BeginSearchResults is called, so it is already set when
        /// the search starts; Enter in the condition box takes this same path.
        /// </summary>
        private void searchBtn_Click(object sender, RoutedEventArgs e)
        {
            _mainWindow._searchCaller = SearchCaller.SearchButton;
            _mainWindow.BeginSearchResults();
        }

        private void conditionTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // The key event is passed on as the routed args; searchBtn_Click ignores both of
                // its arguments.
                searchBtn_Click(sender, e);
            }
        }

        /// <summary>
        /// Runs the current search again, keeping only the samples of the last 60 days or all.
        /// </summary>
        private void newestCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so comparing it with true turns both unchecked and the
            // indeterminate null into false.
            _mainWindow._isSearchNewestSamples = newestCheckBox.IsChecked == true;
            _mainWindow.BeginSearchResults();
        }

        /// <summary>
        /// Lists the results with a sample downloading or queued; unchecked, the last search's.
        /// </summary>
        private void downloadingCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Anything but a definite check, null included, counts as leaving this view.
            if (downloadingCheckBox.IsChecked != true)
            {
                ShowLastSearchResults();
                return;
            }
            // The two views exclude each other; setting IsChecked from code raises no Click, so
            // favoriteCheckBox_Click does not run here.
            favoriteCheckBox.IsChecked = false;
            // The static status changes before the list is built, so a favourites loader still
            // running sees it and stops after its current name.
            MainWindow._searchStatus = SearchStatus.IsDownloading;
            _mainWindow._isSearchDownloadingSamples = true;
            _mainWindow._isDownloadingClicked = true;
            _mainWindow._isSearchingFavorites = false;

            // A result is listed when it, or any of its samples, is Pending or Downloading, or
            // when any of its samples is still in the download queue; for example, a NotDownloaded
            // result with one queued sample is listed. The filter runs once, so the list does not
            // follow later status changes.
            ObservableCollection<SearchResult> downloading = new ObservableCollection<SearchResult>(MainWindow.cacheList.Where(sr =>
                sr.DownloadStatus == SampleDownloadStatus.Pending || sr.DownloadStatus == SampleDownloadStatus.Downloading
                || sr.Samples.Any(s => s.DownloadStatus == SampleDownloadStatus.Pending || s.DownloadStatus == SampleDownloadStatus.Downloading
                    || SamplesThreadPoolQueue.DownloadQueue.Contains(s))));
            // ShowResults collapses and empties the download-all bar, so the cancel-all state
            // below has to be set after it.
            ShowResults(downloading);
            _mainWindow._downloadAllStatus.DownloadCount = downloading.Count;
            // With no downloads the text stays empty and the bar collapsed; with 3, the bar shows
            // the cancel-all text and a count of 3.
            _mainWindow._downloadAllStatus.DisplayText = downloading.Count > 0 ? CommonConstants.CancelAllDisplayText : string.Empty;
            _mainWindow._downloadAllStatus.IsShow = downloading.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

            _mainWindow.downloadingCountTextBlock.Text = downloading.Count.ToString();
            _mainWindow._downloadCountShow.DownloadingShow = Visibility.Visible;
            // Of the five status panels, only the downloading count stays visible.
            ShowStatusPanel(_mainWindow.downloadingCountWrapPanel);
        }

        /// <summary>
        /// Loads each favourite by name from the gallery, off the UI thread, into the list shown;
        /// unchecked, the last search's results come back.
        /// </summary>
        private void favoriteCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if (favoriteCheckBox.IsChecked != true)
            {
                ShowLastSearchResults();
                return;
            }
            downloadingCheckBox.IsChecked = false;
            // The status and flags are set before the thread starts, because LoadFavorites stops
            // as soon as the status is anything else.
            MainWindow._searchStatus = SearchStatus.IsLoadingFavoriteSamples;
            _mainWindow._isSearchingFavorites = true;
            _mainWindow._isSearchDownloadingSamples = false;
            _mainWindow._isDownloadingClicked = false;

            // Each click makes a new collection. The loader compares its own collection with
            // _favoriteSearchResultList, so clicking again, or leaving the view (which sets the
            // field to null), makes an older loader stop adding.
            ObservableCollection<SearchResult> favorites = new ObservableCollection<SearchResult>();
            _favoriteSearchResultList = favorites;
            // The list is shown empty at once and fills as the loader adds to it on the UI thread.
            ShowResults(favorites);
            // Sorts the favourites by the chosen order, locally.
            _mainWindow._itemsListControl.itemListSortBy_Selected(this, null);
            // AddFavorite counts up from zero for each favourite that still needs downloading.
            _mainWindow._downloadAllStatus.FavoriteDownloadCount = 0;
            ShowStatusPanel(_mainWindow.favoriteLoadingWrapPanel);

            // The searches by name run on this thread so the UI stays responsive; as a background
            // thread, it does not keep the process alive on exit.
            new Thread(() => LoadFavorites(favorites)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Runs on the worker thread. Every change to the shown collection or the window goes
        /// through Dispatcher.Invoke, which waits for the UI thread to run it, so favourites are
        /// added in the stored order.
        /// </summary>
        private void LoadFavorites(ObservableCollection<SearchResult> favorites)
        {
            try
            {
                Searcher searcher = new Searcher();
                foreach (string name in FavoriteXmlStore.Open().GetFavoriteSrNameList())
                {
                    SearchResult found = searcher.BeginSearchByName(name);
                    // Checked after each search, which may take a while: if the user has left the
                    // favourites view or clicked again meanwhile, the loader returns without
                    // showing a count.
                    if (MainWindow._searchStatus != SearchStatus.IsLoadingFavoriteSamples || favorites != _favoriteSearchResultList)
                    {
                        return;
                    }
                    if (found != null)
                    {
                        // The same object as in the searches, so its download state is shared.
                        SearchResult sr = MainWindow.cacheList.Find(p => p.Name == found.Name);
                        // A result not yet cached is added to the shared cache, so the downloads
                        // view, which filters cacheList, finds this same object.
                        if (sr == null)
                        {
                            sr = found;
                            MainWindow.cacheList.Add(sr);
                        }
                        sr.IsAddedToFavorite = true;
                        // The collection is bound to the view, so it is changed only on the UI
                        // thread; sr is a new variable on each pass, so each lambda adds its own
                        // result.
                        Dispatcher.Invoke(new Action(() => AddFavorite(favorites, sr)));
                    }
                }
                // After the last name, the count is shown only if this load's list is still the
                // current one.
                Dispatcher.Invoke(new Action(() =>
                {
                    if (favorites == _favoriteSearchResultList)
                    {
                        // For example, "4 favorites" once four names have been found.
                        _mainWindow.favoriteResultMessageTextBlock.Text = string.Format("{0} favorites", favorites.Count);
                        ShowStatusPanel(_mainWindow.favoriteCountWrapPanel);
                    }
                }));
            }
            catch (Exception ex)
            {
                // A failure in reading the store or in a search ends the whole load. The message
                // call runs on this worker thread, not through the dispatcher.
                _mainWindow.ExceptionMessageShow(ex.Message);
            }
        }

        /// <summary>
        /// Runs on the UI thread for each favourite found. A result counts towards Download all
        /// when it is not downloaded or has an update, so 2 such results among 5 favourites give a
        /// count of 2.
        /// </summary>
        private void AddFavorite(ObservableCollection<SearchResult> favorites, SearchResult sr)
        {
            favorites.Add(sr);
            // Shown here because the list was still empty, and sorting hidden, when ShowResults
            // first ran.
            _mainWindow._downloadAllStatus.SortByIsShow = Visibility.Visible;
            if (sr.DownloadStatus == SampleDownloadStatus.NotDownloaded || sr.UpdateAvailable)
            {
                _mainWindow._downloadAllStatus.FavoriteDownloadCount++;
                _mainWindow._downloadAllStatus.DisplayText = CommonConstants.DownloadAllDisplayText;
                _mainWindow._downloadAllStatus.IsShow = Visibility.Visible;
            }
        }

        /// <summary>
        /// Back from the downloads or favourites view to the last search's results.
        /// </summary>
        private void ShowLastSearchResults()
        {
            // Only the two view statuses are ended, so a search still running keeps its own
            // status; ending the favourites status also makes a running loader stop.
            if (MainWindow._searchStatus == SearchStatus.IsDownloading || MainWindow._searchStatus == SearchStatus.IsLoadingFavoriteSamples)
            {
                MainWindow._searchStatus = SearchStatus.End;
            }
            _mainWindow._isSearchDownloadingSamples = false;
            _mainWindow._isDownloadingClicked = false;
            _mainWindow._isSearchingFavorites = false;
            // A favourites loader compares its list with this field, so nulling it stops any
            // loader still adding.
            _favoriteSearchResultList = null;

            // Before any search there is no list, so an empty collection is shown.
            ObservableCollection<SearchResult> results = MainWindow.searchConditionObservableList == null
                ? new ObservableCollection<SearchResult>() : MainWindow.searchConditionObservableList._observableCollection;
            ShowResults(results);
            // Counts the results that Download all would fetch: with 10 results, 3 not downloaded
            // and 1 other with an update, the count is 4.
            _mainWindow._downloadAllStatus.DownloadCount = results.Count(sr => sr.DownloadStatus == SampleDownloadStatus.NotDownloaded || sr.UpdateAvailable);
            _mainWindow._downloadAllStatus.DisplayText = _mainWindow._downloadAllStatus.DownloadCount > 0 ? CommonConstants.DownloadAllDisplayText : string.Empty;
            _mainWindow._downloadAllStatus.IsShow = _mainWindow._downloadAllStatus.DownloadCount > 0 ? Visibility.Visible : Visibility.Collapsed;
            _mainWindow._downloadAllStatus.SortByIsShow = results.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            ShowStatusPanel(_mainWindow.searchResultCountWrapPanel);
        }

        /// <summary>
        /// Shows the list in the items view, with the details panel at its default.
        /// </summary>
        private void ShowResults(ObservableCollection<SearchResult> results)
        {
            // From here on the items control's view source reads this collection, which is why the
            // loader changes it only through the dispatcher.
            _mainWindow._itemsListControl._collectionViewSource.Source = results;
            _mainWindow._downloadAllStatus.SortByIsShow = results.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            // The download-all bar is hidden and emptied; each caller shows it again afterwards if
            // its view needs it.
            _mainWindow._downloadAllStatus.IsShow = Visibility.Collapsed;
            _mainWindow._downloadAllStatus.DisplayText = string.Empty;
            _mainWindow._downloadCountShow.SuggestRequestShow.RequestVisible = Visibility.Collapsed;
            _mainWindow._detailPanelMode.ShowDefaultGrid = Visibility.Visible;
            _mainWindow._detailPanelMode.ShowDetailGrid = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the one status-bar panel of the view.
        /// </summary>
        private void ShowStatusPanel(UIElement panel)
        {
            // The status area itself is made visible first; a panel that is not one of the five
            // leaves all five collapsed.
            _mainWindow.statusBarSearchCount.Visibility = Visibility.Visible;
            foreach (UIElement p in new UIElement[] { _mainWindow.searchingResultWrapPanel, _mainWindow.searchResultCountWrapPanel, _mainWindow.downloadingCountWrapPanel, _mainWindow.favoriteLoadingWrapPanel, _mainWindow.favoriteCountWrapPanel })
            {
                p.Visibility = p == panel ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
