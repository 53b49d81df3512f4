/*
 * Drives the sample search screen. It hosts the header, toolbar, filter, result-list and detail
 * controls, builds a SearchCondition from whichever source _searchCaller names, and runs each
 * search on its own worker thread. That thread fills an ObservableList bound to the result view.
 * The UI thread and the worker coordinate through the static _searchStatus: BeginSearchResults
 * starts a search from Starting or End, or marks a running one IsCanceling, so the worker raises
 * SearchCompleteEvent and the UI thread starts the newer search when it finishes. Completed result
 * lists are kept in static history tables keyed by a cache key, and results are merged by Name
 * into a static cacheList, so download and favorite state carries across searches.
 * MainWindow_Loaded hooks SearchCompleteEvent, which the worker invokes without a null check, so
 * it has to run before any search.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SampleBrowser.Common;
using SampleBrowser.Factory;
using SampleBrowser.Models;
using SampleBrowser.Models.Enums;
using SampleBrowser.UserControls;
using SampleBrowser.Common.AsyncController;
using System.ComponentModel;
using SampleBrowser.DataAccess;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Net;
using SampleBrowser.Properties;
using System.Linq;
using System.Web;
using System.Collections.Generic;
using System.Collections;
using SampleBrowser.LocalStore;

namespace SampleBrowser
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The first instance constructed registers itself here, and later instances leave it
        /// unchanged. The default branch of GetSearchConditionFromEntryUIHelper reaches the filter
        /// control through it.
        /// </summary>
        public static MainWindow _mainWindow = null;
        /// <summary>
        /// Set by the cancel buttons to mark a cancel from the user, as opposed to a search
        /// superseded by a newer request. The worker reads it to decide whether to restart, and
        /// BeginSearchResults clears it.
        /// </summary>
        public static bool _isCancelSearch = false;
        /// <summary>
        /// BackWorker enumerates this searcher's BeginSearch results on the worker thread.
        /// </summary>
        private Searcher _searcher = (Searcher)SearchFactory.CreateSearchInstance(SearchMode.OnlineSearch);

        public HeaderControl _headerControl = null;
        public ToolBarControl _tooBarControl = null;
        public QueryConditionsControl _queryConditonControl = null;
        public ItemsListControl _itemsListControl = null;
        public DetailsControl _detailControl = null;

        /// <summary>
        /// Holds every result seen in any search, matched by Name and shared across searches.
        /// BackWorker reuses the stored object instead of a new one with the same Name, so its
        /// download, favorite and update flags persist.
        /// </summary>
        public static List<SearchResult> cacheList = new List<SearchResult>();
        /// <summary>
        /// BeginSearching replaces this with a new list for each search and points the items list's
        /// CollectionViewSource at its inner collection.
        /// </summary>
        public static ObservableList<SearchResult> searchConditionObservableList = null;

        public LoadAnimatStatus _loadAnimateStatus = new LoadAnimatStatus();
        /// <summary>
        /// Search state shared between the UI thread and the worker thread. This file uses
        /// Starting, IsSearching, IsCanceling, End, IsDownloading and IsLoadingFavoriteSamples.
        /// </summary>
        public static SearchStatus _searchStatus = SearchStatus.Starting;
        public DownloadAllStatus _downloadAllStatus = new DownloadAllStatus();
        public DownloadCountShow _downloadCountShow = new DownloadCountShow();
        public DetailPanelMode _detailPanelMode = new DetailPanelMode();

        /// <summary>
        /// Chooses the source GetSearchCondition builds the condition from. BeginSearching also
        /// reads it to skip reloading the history list for history-item searches.
        /// </summary>
        public SearchCaller _searchCaller = SearchCaller.SearchButton;
        public ItemsContextMenuVisibleModel _itemsContextMenuVisibleModel = new ItemsContextMenuVisibleModel();

        public bool _isSearchNewestSamples = false;
        public bool _isSearchDownloadingSamples = false;
        public bool _isSearchingFavorites = false;
        public bool _isDownloadingClicked = false;
        public bool _isDownloadAllChecked = false;

        public bool _configErrorOccur = false;

        /// <summary>
        /// Maps the key from GetSearchCacheKey to the list a finished search filled. A hit lets
        /// BackWorker replay that list without calling the searcher.
        /// </summary>
        public static Hashtable _searchHistoryHashTable = new Hashtable();
        /// <summary>
        /// Records, for each key in _searchHistoryHashTable, whether the sort was Popularity when
        /// the list was stored. Both tables are written together, so after a non-null hit in the
        /// hashtable this indexer finds the key.
        /// </summary>
        public static Dictionary<string, bool> _searchHistoryForPopularity = new Dictionary<string, bool>();

        public delegate void SearchCompleteEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised from the worker thread when a search ends while IsCanceling without a user
        /// cancel. The handler hooked in MainWindow_Loaded restarts searching on the UI thread.
        /// </summary>
        public event SearchCompleteEventHandler SearchCompleteEvent;

        delegate void UICanlcelSearchEventHandler(EventArgs e);

        delegate void UIExceptionShowEventHandler(SampleExceptionEventArgs e);

        /// <summary>
        /// Makes the setup in MainWindow_Loaded run once per instance, even if Loaded fires again.
        /// </summary>
        bool windowLoaded = false;

        bool _eventHandlerAdded = false;

        public MainWindow()
        {
            // The child controls are created here but are attached to their grids only in
            // MainWindow_Loaded. The toolbar, query, list and details controls receive this window
            // so they can call back into it.
            InitializeComponent();

            if (MainWindow._mainWindow == null)
            {
                MainWindow._mainWindow = this;
            }

            _headerControl = new HeaderControl();
            _tooBarControl = new ToolBarControl(this);
            _queryConditonControl = new QueryConditionsControl(this);
            _itemsListControl = new ItemsListControl(this);
            _detailControl = new DetailsControl(this);
            _headerControl.BrowserWindowRdBtn.IsChecked = true;

            // Keeps the toolbar's left column as wide as the filter panel, so the two stay aligned
            // when QueryConditionGrid resizes.
            _tooBarControl.SetBinding(ToolBarControl.LeftColumnWidthProperty, new Binding("ActualWidth") { Source = this.QueryConditionGrid });
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            MainWindow_Loaded();
        }

        /// <summary>
        /// Attaches each child control to its grid only if the grid is still empty. It binds
        /// IsEnabled of the header, filter, list and details controls to the navigation window's
        /// IsEnable so they enable and disable together. It then sets data contexts and the
        /// placeholder search text, hooks the handlers once, and navigates to this window.
        /// </summary>
        public void MainWindow_Loaded()
        {
            if (!windowLoaded)
            {
                windowLoaded = true;
                CommonConstants.LoadStringWithCulture(CommonConstants.CurrentCultrue);

                Binding isEnableBind = new Binding() { Source = NavigateWindow._naviWindow.mainWindowUI, Path = new System.Windows.PropertyPath("IsEnable") };
                if (HeaderGrid.Children.Count == 0)
                {
                    HeaderGrid.Children.Add(_headerControl);
                }
                if (TooBarGrid.Children.Count == 0)
                {
                    TooBarGrid.Children.Add(_tooBarControl);
                }
                if (QueryConditionGrid.Children.Count == 0)
                {
                    QueryConditionGrid.Children.Add(_queryConditonControl);
                    // Fills the filter lists while the query control is first attached, before any
                    // search reads them through GetListBoxConditions.
                    _queryConditonControl.LoadAllQueryCoditions(false);
                }
                if (ItemsListGrid.Children.Count == 0)
                {
                    ItemsListGrid.Children.Add(_itemsListControl);
                }
                if (DetailsGrid.Children.Count == 0)
                {
                    DetailsGrid.Children.Add(_detailControl);
                }

                _itemsListControl.SetBinding(ItemsListControl.IsEnabledProperty, isEnableBind);
                _headerControl.SetBinding(HeaderControl.IsEnabledProperty, isEnableBind);
                _queryConditonControl.SetBinding(QueryConditionsControl.IsEnabledProperty, isEnableBind);
                _detailControl.SetBinding(DetailsControl.IsEnabledProperty, isEnableBind);

                this.searchingNewestShowTextBlock.DataContext = _downloadCountShow;
                this.newestShowTextBlock.DataContext = _downloadCountShow;
                this.downloadingShowTextBlock.DataContext = _downloadCountShow;

                _headerControl.BrowserWindowRdBtn.IsChecked = true;

                _itemsListControl.itemsListContextMenu.DataContext = _itemsContextMenuVisibleModel;

                // The placeholder is used only when the box is empty.
                // GetCurrentSearchConditionDisplay and GetSearchConditionInitialLoad remove it
                // again, so it never appears as a search term in the display.
                if (string.IsNullOrEmpty(_tooBarControl.conditionTextBox.Text))
                {
                    _tooBarControl.conditionTextBox.Text = CommonConstants.defaultSearchConditionText;
                }

                if (!_eventHandlerAdded)
                {
                    _eventHandlerAdded = true;
                    _headerControl.StartupWindowRdBtn.Click += new RoutedEventHandler(StartupWindowRdBtn_Click);
                    _headerControl.RequestServWindowRdBtn.Click += new RoutedEventHandler(RequestServWindowRdBtn_Click);

                    // SearchCompleteEvent and the download queue's ExceptionShowEvent are raised
                    // off the UI thread, and their handlers marshal back with Dispatcher.Invoke.
                    _searcher.CancelSearchEvent += new Searcher.CancelSearchEventHandler(_searcher_CancelSearchEvent);
                    SearchCompleteEvent += new SearchCompleteEventHandler(MainWindow_SearchCompleteEvent);

                    SamplesThreadPoolQueue.DownloadQueue.ExceptionShowEvent += new SamplesThreadPoolQueue.ExceptionShowEventHandler(DownloadQueue_ExceptionShowEvent);
                }

                StartupWindow.NavigateToMainWindow();
                // Background priority runs this after pending work queued at higher priorities,
                // such as layout and render, so the outer border appears only after the navigation
                // and child setup have been processed.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(
                    delegate()
                    {
                        this.MainOutBorder.Visibility = System.Windows.Visibility.Visible;
                    }
                    ));
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The search is marked as ended before the application's dispatcher shuts down, which
            // stops its message loop.
            MainWindow._searchStatus = SearchStatus.End;
            System.Windows.Application.Current.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Entry point for every search request. It resets the download-all count and status
        /// panels, clears the downloading and favorite toggles, builds the condition from
        /// _searchCaller and syncs the filter controls to it, then advances _searchStatus. From
        /// Starting or End it starts a worker. From IsSearching it only marks IsCanceling. From
        /// IsCanceling it does nothing, because the running worker will already trigger a restart.
        /// </summary>
        public void BeginSearchResults()
        {
            try
            {
                _downloadAllStatus.DownloadCount = 0;
                _itemsListControl.downloadAllBtn.IsChecked = false;

                this.ItemsListGrid.Visibility = System.Windows.Visibility.Visible;

                this.statusBarSearchCount.Visibility = Visibility.Visible;
                this.searchingResultWrapPanel.Visibility = Visibility.Collapsed;
                this.searchResultCountWrapPanel.Visibility = Visibility.Hidden;
                this.favoriteLoadingWrapPanel.Visibility = System.Windows.Visibility.Collapsed;
                this.favoriteCountWrapPanel.Visibility = System.Windows.Visibility.Collapsed;

                _downloadCountShow.DownloadingShow = System.Windows.Visibility.Collapsed;
                if (_mainWindow._isSearchNewestSamples)
                {
                    _downloadCountShow.NewestShow = Visibility.Visible;
                }
                else
                {
                    _downloadCountShow.NewestShow = Visibility.Collapsed;
                }
                _tooBarControl.downloadingCheckBox.IsChecked = false;
                _tooBarControl.favoriteCheckBox.IsChecked = false;

                SearchCondition searchCondition = GetSearchCondition();
                // Pushes the condition back into the checkboxes and text box, so the filter panel
                // shows what is being searched, for example after choosing a history item or an
                // entry preset.
                _queryConditonControl.ResetAllConditonsCheckBoxAndConditionTextBox(searchCondition);
                // After a user cancel the worker that is still finishing stays IsCanceling, and
                // with the mark cleared it restarts this search when done; one that has finished
                // left End.
                if (_isCancelSearch)
                {
                    _isCancelSearch = false;
                }

                if (_isCancelSearch)
                {
                    _isCancelSearch = false;
                    _searchStatus = SearchStatus.Starting;
                }
                // A download view or favorites load in progress does not block a new search;
                // resetting to Starting lets the next check start one.
                if (_searchStatus == SearchStatus.IsDownloading || _searchStatus == SearchStatus.IsLoadingFavoriteSamples)
                {
                    _searchStatus = SearchStatus.Starting;
                }
                if (_searchStatus == SearchStatus.Starting || _searchStatus == SearchStatus.End)
                {
                    _searchStatus = SearchStatus.IsSearching;
                    BeginSearching(searchCondition);
                }
                else if (_searchStatus == SearchStatus.IsSearching)
                {
                    // The running worker is not stopped here. When it finishes it sees IsCanceling
                    // with no user-cancel mark and raises SearchCompleteEvent.
                    // SearchCancelUIHandler then reads the condition again, so only the latest
                    // request runs.
                    _searchStatus = SearchStatus.IsCanceling;
                }
                if (_searchCaller == SearchCaller.FromEnryUI)
                {
                    // For entry-UI searches the filter panel is synced a second time with a newly
                    // built condition, after the search has been started.
                    _queryConditonControl.ResetAllConditonsCheckBoxAndConditionTextBox(GetSearchCondition());
                }

            }
            catch (Exception excp)
            {
                // Any failure while preparing the search shows the error and sets End, so the next
                // request can start a search.
                NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue), excp.Message);
                _searchStatus = SearchStatus.End;
                _loadAnimateStatus.AnimatShow = Visibility.Collapsed;
            }
        }

        void MainWindow_SearchCompleteEvent(object sender, EventArgs e)
        {
            // Runs on the worker thread; Invoke blocks it until the UI thread has started the
            // replacement search.
            this.Dispatcher.Invoke(new UICanlcelSearchEventHandler(SearchCancelUIHandler), e);
        }
        void _searcher_CancelSearchEvent(object sender, EventArgs e)
        {
        }
        void DownloadQueue_ExceptionShowEvent(object sender, SampleExceptionEventArgs e)
        {
            // Raised by the download queue off the UI thread; Invoke shows the error on the UI
            // thread and waits until that is done.
            this.Dispatcher.Invoke(new UIExceptionShowEventHandler(UIExceptionShowEvent), e);
        }

        // The event handler that will be run in UI thead.
        private void SearchCancelUIHandler(EventArgs e)
        {
            // Reads the condition at restart time, so filter changes made after the superseded
            // request are the ones searched.
            _searchStatus = SearchStatus.IsSearching;
            BeginSearching(GetSearchCondition());
        }

        private void UIExceptionShowEvent(SampleExceptionEventArgs e)
        {
            // Runs on the UI thread. Like ExceptionMessageShow, it ends the search state and hides
            // the loading animation after showing the error.
            NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue), e.ErrorMessage);
            _searchStatus = SearchStatus.End;
            _loadAnimateStatus.AnimatShow = Visibility.Collapsed;
        }

        private void BeginSearching(SearchCondition searchCondition)
        {
            // Builds a fresh result list on the UI thread's dispatcher; this is called on the UI
            // thread, so Dispatcher.CurrentDispatcher is that one. It wires the list to the view
            // and to AddItemWithDownloadAll, applies the sort, and resets the panels and
            // download-all state. Then it starts BackWorker on a new thread with the condition,
            // saves the condition to settings, and reloads the history list.
            _isDownloadingClicked = false;

            searchConditionObservableList = new ObservableList<SearchResult>(Dispatcher.CurrentDispatcher);

            // Every item added to this list passes through AddItemWithDownloadAll, which shows the
            // sort and download-all controls and may start the item's download.
            searchConditionObservableList.DownloadAllAddCallback = new ObservableList<SearchResult>.AddCallback(AddItemWithDownloadAll);

            // The worker finds its target list through the condition, so an older worker that is
            // still running keeps writing into its own list, not the one now shown.
            searchCondition.obervableList = searchConditionObservableList;
            _itemsListControl._collectionViewSource.Source = searchConditionObservableList._observableCollection;

            // Sort descriptions are rebuilt for each search. Date, downloads and rating sort
            // descending; title and author sort ascending. Any other sortBy value, such as
            // "Popularity", adds none and keeps the arrival order.
            _itemsListControl._collectionViewSource.SortDescriptions.Clear();
            switch (ItemsListControl.sortBy)
            {
                case "Date":
                    _itemsListControl._collectionViewSource.SortDescriptions.Add(new SortDescription("UpdateDate", ListSortDirection.Descending));
                    break;
                case "Downloads":
                    _itemsListControl._collectionViewSource.SortDescriptions.Add(new SortDescription("Downloads", ListSortDirection.Descending));
                    break;
                case "Ratings":
                    _itemsListControl._collectionViewSource.SortDescriptions.Add(new SortDescription("Rating", ListSortDirection.Descending));
                    break;
                case "TitleAsc":
                    _itemsListControl._collectionViewSource.SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));
                    break;
                case "AuthorAsc":
                    _itemsListControl._collectionViewSource.SortDescriptions.Add(new SortDescription("Author.DisplayName", ListSortDirection.Ascending));
                    break;

                default: break;
            }

            this.searchingResultWrapPanel.Visibility = System.Windows.Visibility.Visible;
            this.searchResultCountWrapPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.favoriteLoadingWrapPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.favoriteCountWrapPanel.Visibility = System.Windows.Visibility.Collapsed;
            this.downloadingCountWrapPanel.Visibility = System.Windows.Visibility.Collapsed;

            resultMessageTextBlock.DataContext = searchConditionObservableList._observableCollection;
            searchingConditionDisplayTextBlock.DataContext = _downloadCountShow;
            searchConditionDisplayTextBlock.DataContext = _downloadCountShow;

            _itemsListControl.sugguestToRequestGrid.DataContext = _downloadCountShow;
            // The request suggestion stays hidden while searching; BackWorker fills ResultCount
            // and shows it at the end.
            _downloadCountShow.SuggestRequestShow.RequestVisible = Visibility.Collapsed;
            _downloadCountShow.SuggestRequestShow.CurrentSearchCondtionDisplay = GetCurrentSearchConditionDisplay(searchCondition);
            cancelSearchBtn.DataContext = _loadAnimateStatus;
            _itemsListControl.downloadAllBtn.DataContext = _downloadAllStatus;
            _itemsListControl.sortByPanel.DataContext = _downloadAllStatus;
            _detailControl.DataContext = _detailPanelMode;

            _detailPanelMode.ShowDetailGrid = Visibility.Collapsed;
            _detailPanelMode.ShowDefaultGrid = Visibility.Visible;

            _downloadAllStatus.IsShow = Visibility.Collapsed;
            _downloadAllStatus.SortByIsShow = Visibility.Collapsed;
            _downloadAllStatus.DisplayText = string.Empty;
            _isDownloadAllChecked = false;
            _isSearchDownloadingSamples = false;
            _isSearchingFavorites = false;

            // A new Thread is a foreground thread by default; BackWorker receives the condition as
            // its object argument.
            Thread thread = new Thread(BackWorker);
            thread.Start(searchCondition);

            _queryConditonControl.SaveSearchConditionIntoSettings(searchCondition);
            // The history list is reloaded after saving, except when the search was started from a
            // history item.
            if (_searchCaller != SearchCaller.SearchHistoryItem)
            {
                _queryConditonControl.LoadHistory();
            }
        }

        /// <summary>
        /// Runs on the worker thread and either replays a cached list for the condition's key or
        /// enumerates the online searcher. Along the way it applies the language filter, skips
        /// duplicate names, merges results with cacheList, and for newest searches keeps only
        /// results published within 60 days. Results needing download are counted into
        /// DownloadCount. Afterwards it updates the panels and raises SearchCompleteEvent if the
        /// search was superseded. Errors go to ExceptionMessageShow.
        /// </summary>
        private void BackWorker(object searchCondition)
        {
            SearchCondition condition = searchCondition as SearchCondition;
            ObservableList<SearchResult> observableList = condition.obervableList;
            // Set on this thread; it is hidden again after the results are processed, or by
            // ExceptionMessageShow on failure.
            _loadAnimateStatus.AnimatShow = Visibility.Visible;
            int searchCountResult = 0;
            try
            {
                //check cache first
                {
                    string uniqueKeyCache = _queryConditonControl.GetSearchCacheKey(condition);
                    // A hit needs a stored list and either a Popularity sort at store time or a
                    // current sort other than Popularity. A list stored under "Date" is not
                    // replayed while sorting by "Popularity", but a list stored under Popularity
                    // serves any sort.
                    if (_searchHistoryHashTable[uniqueKeyCache] != null &&
                        (_searchHistoryForPopularity[uniqueKeyCache] || ItemsListControl.sortBy != "Popularity"))
                    {
                        ObservableList<SearchResult> results = _searchHistoryHashTable[uniqueKeyCache] as ObservableList<SearchResult>;

                        #region addHistoryItemsToBoard

                        // Replayed results are refiltered for this condition's languages, because
                        // the SearchResult objects are shared with cacheList and other searches
                        // set their IsDisplay flags too.
                        foreach (SearchResult sr in results)
                        {
                            foreach (Sample sample in sr.Samples)
                            {
                                bool isDisplay = false;
                                foreach (string sampleLanguage in sample.Languages)
                                {
                                    // Example: a sample language "C#,VB.NET" becomes the tokens
                                    // "C#" and "VB". A condition listing "VB" shows it, one
                                    // listing only "F#" hides it, and an empty entry or the
                                    // all-languages value in the condition shows every sample.
                                    string[] langStrings = sampleLanguage.Replace("VB.NET", "VB").Split(',');
                                    foreach (string langString in langStrings)
                                    {
                                        if (condition.LanguagesCondition.Contains("") ||
                                         condition.LanguagesCondition.Contains(CommonConstants.defaultAllLanguagesValue) ||
                                         condition.LanguagesCondition.Contains(langString)
                                        )
                                        {
                                            sample.IsDisplay = Visibility.Visible;
                                            isDisplay = true;
                                            break;
                                        }
                                    }
                                }
                                // A result is set to NotDownloaded when any visible sample is not
                                // downloaded, which makes it count toward DownloadCount; the
                                // status is left as is otherwise.
                                sample.IsDisplay = isDisplay ? Visibility.Visible : Visibility.Collapsed;
                                if (sample.IsDisplay == Visibility.Visible && sample.DownloadStatus == SampleDownloadStatus.NotDownloaded)
                                {
                                    sr.DownloadStatus = SampleDownloadStatus.NotDownloaded;
                                }
                            }

                            // For newest searches the stored list holds every result, so the
                            // 60-day cut is applied again on replay: a result published 45 days
                            // ago is added, one published 61 days ago is skipped.
                            if (condition.IsSearchNewest)
                            {
                                if ((DateTime.Now - sr.PublishDate).TotalDays <= 60)
                                {
                                    observableList.Add(sr);
                                    if (sr.DownloadStatus == SampleDownloadStatus.NotDownloaded || sr.UpdateAvailable)
                                        _downloadAllStatus.DownloadCount++;
                                }
                            }
                            else
                            {
                                observableList.Add(sr);
                                if (sr.DownloadStatus == SampleDownloadStatus.NotDownloaded || sr.UpdateAvailable)
                                    _downloadAllStatus.DownloadCount++;
                            }
                        }

                        // We need to inform UI the last SampleCount.
                        Thread.Sleep(100);

                        searchCountResult = observableList.Count;

                        // Only a search still IsSearching is ended here; IsCanceling is left for
                        // the restart check below.
                        if (_searchStatus == SearchStatus.IsSearching)
                        {
                            _searchStatus = SearchStatus.End;
                        }

                        #endregion
                    }
                    else
                    {
                        // Results arrive one at a time from the enumeration; the favorite names
                        // are read once up front to flag matching results.
                        IEnumerable<SearchResult> srIEnumerable = _searcher.BeginSearch(condition);
                        List<string> sampleNames = FavoriteXmlStore.Open().GetFavoriteSrNameList();
                        SearchResult retriveFromCache = null;

                        // Testing collection for not return same item if cached!
                        ObservableList<SearchResult> orgObservableList = new ObservableList<SearchResult>(Dispatcher.CurrentDispatcher);

                        if (srIEnumerable != null)
                        {
                            foreach (SearchResult sr in srIEnumerable)
                            {
                                if (sr != null)
                                {
                                    // Add to Favorites
                                    if (sampleNames.Contains(sr.Name))
                                    {
                                        sr.IsAddedToFavorite = true;
                                    }

                                    // Added already?
                                    if (condition.IsSearchNewest)
                                    {
                                        if (orgObservableList._list.Find(p => p.Name == sr.Name) != null)
                                        { continue; }
                                    }
                                    else
                                    {
                                        if (observableList._list.Find(p => p.Name == sr.Name) != null)
                                        { continue; }
                                    }

                                    // Reuses the shared object with the same Name so its download
                                    // and favorite state persists; a name not seen before is
                                    // stored as it arrived.
                                    retriveFromCache = cacheList.Find(p => p.Name == sr.Name);
                                    if (retriveFromCache == null)
                                    {   // New sr
                                        retriveFromCache = sr;
                                        cacheList.Add(retriveFromCache);
                                    }
                                    else
                                    {
                                        // copy
                                        retriveFromCache.Score = sr.Score;

                                        // A newer UpdateDate marks UpdateAvailable on the cached
                                        // object if it was already downloaded. If it was never
                                        // downloaded, the fresh object is shown in its place.
                                        if (sr.UpdateDate > retriveFromCache.UpdateDate)
                                        {
                                            if(retriveFromCache.DownloadStatus != SampleDownloadStatus.NotDownloaded)
                                            {
                                                retriveFromCache.UpdateAvailable = true;
                                            }
                                            else
                                            {
                                                retriveFromCache = sr;
                                            }
                                        }

                                        // Same language filter as the replay path, except that
                                        // every token is checked instead of stopping at the first
                                        // match.
                                        foreach (Sample sample in retriveFromCache.Samples)
                                        {
                                            bool isDisplay = false;
                                            foreach (string sampleLanguage in sample.Languages)
                                            {
                                                string[] langStrings = sampleLanguage.Replace("VB.NET", "VB").Split(',');
                                                foreach (string langString in langStrings)
                                                {
                                                    if (condition.LanguagesCondition.Contains("") ||
                                                     condition.LanguagesCondition.Contains(CommonConstants.defaultAllLanguagesValue) ||
                                                     condition.LanguagesCondition.Contains(langString)
                                                    )
                                                    {
                                                        sample.IsDisplay = Visibility.Visible;
                                                        isDisplay = true;
                                                    }
                                                }
                                            }
                                            if (!isDisplay)
                                            {
                                                sample.IsDisplay = Visibility.Collapsed;
                                            }
                                            if (sample.IsDisplay == Visibility.Visible && sample.DownloadStatus == SampleDownloadStatus.NotDownloaded)
                                            {
                                                retriveFromCache.DownloadStatus = SampleDownloadStatus.NotDownloaded;
                                            }
                                        }
                                    }
                                    if (condition.IsSearchNewest)
                                    {
                                        // The 60-day cut uses the fresh result's PublishDate.
                                        // Every result, old or recent, still goes into
                                        // orgObservableList, so later duplicates and the stored
                                        // history entry include it.
                                        if ((DateTime.Now - sr.PublishDate).TotalDays <= 60)
                                        {
                                            if (retriveFromCache.DownloadStatus == SampleDownloadStatus.NotDownloaded || retriveFromCache.UpdateAvailable)
                                                _downloadAllStatus.DownloadCount++;
                                            observableList.Add(retriveFromCache);
                                            searchCountResult++;
                                        }

                                        orgObservableList.Add(retriveFromCache);
                                    }
                                    else
                                    {
                                        // DownloadCount counts each added result that is not
                                        // downloaded or has an update; searchCountResult counts
                                        // the results this enumeration added.
                                        if (retriveFromCache.DownloadStatus == SampleDownloadStatus.NotDownloaded || retriveFromCache.UpdateAvailable)
                                            _downloadAllStatus.DownloadCount++;
                                        observableList.Add(retriveFromCache);
                                        searchCountResult++;
                                    }

                                    // Each added result pauses the worker 80 ms, so 50 results
                                    // take at least 4 seconds to arrive.
                                    Thread.Sleep(80);
                                }
                            }

                            // Results are stored only if the status reads End once enumeration
                            // stops, so a search still IsSearching or IsCanceling is not cached.
                            // Newest searches store the full unfiltered list, so the 60-day cut
                            // can be reapplied on replay.
                            if (_searchStatus == SearchStatus.End)
                            {
                                // Add to History Hash table
                                if (!condition.IsSearchNewest)
                                {
                                    _searchHistoryHashTable[uniqueKeyCache] = observableList;
                                    _searchHistoryForPopularity[uniqueKeyCache] = ItemsListControl.sortBy == "Popularity";
                                }
                                else
                                {
                                    _searchHistoryHashTable[uniqueKeyCache] = orgObservableList;
                                    _searchHistoryForPopularity[uniqueKeyCache] = ItemsListControl.sortBy == "Popularity";
                                }

                            }
                        }
                    }
                }

                #region Initial view and other logic

                // Download-all appears only when this search produced results and neither the
                // downloading nor the favorites view is active; otherwise the details panel
                // returns to its default grid.
                if (searchCountResult > 0 && !_isSearchDownloadingSamples && !_isSearchingFavorites)
                {
                    _downloadAllStatus.IsShow = Visibility.Visible;
                }
                else
                {
                    _detailPanelMode.ShowDefaultGrid = Visibility.Visible;
                    _detailPanelMode.ShowDetailGrid = Visibility.Collapsed;
                }

                #endregion
                _loadAnimateStatus.AnimatShow = Visibility.Collapsed;
                _downloadCountShow.SuggestRequestShow.ResultCount = observableList.Count;

                // The request suggestion is shown unless a download click or a favorites load has
                // taken over the view.
                if (!_isDownloadingClicked && _searchStatus != SearchStatus.IsLoadingFavoriteSamples)
                {
                    _downloadCountShow.SuggestRequestShow.RequestVisible = Visibility.Visible;
                }

                // A search requested while another was running left the status at IsCanceling.
                // Raising SearchCompleteEvent here makes the UI thread start that newer search
                // once this worker is done. A user cancel also sets IsCanceling but sets
                // _isCancelSearch too, so nothing is restarted and the search ends.
                if (_searchStatus == SearchStatus.IsCanceling && !_isCancelSearch)
                {
                    SearchCompleteEvent(this, null);
                }
                else if (_searchStatus == SearchStatus.IsCanceling)
                {
                    // A user cancel finishes here as End, with no restart.
                    _searchStatus = SearchStatus.End;
                }
            }
            catch (System.Net.WebException exception)
            {
                // Network failures get a connection hint appended. Every catch ends the search
                // state and hides the animation through ExceptionMessageShow.
                ExceptionMessageShow(exception.Message + "\r\nPlease check your network connection and settings.");
            }
            catch (System.IO.IOException exception)
            {
                ExceptionMessageShow(exception.Message);
            }
            catch (Exception exception)
            {
                ExceptionMessageShow(exception.Message);
            }
            finally
            {
                // Runs after errors too. The panel switches to the result count unless a download
                // click or favorites load took over the view, or the status is IsSearching again.
                // That happens after SearchCompleteEvent has synchronously started the replacement
                // search, whose "searching" panel then stays up.
                if (!_isDownloadingClicked && _searchStatus != SearchStatus.IsLoadingFavoriteSamples)
                {
                    if (_searchStatus != SearchStatus.IsSearching)
                    {
                        // Invoke blocks the worker until the UI thread has swapped the panels.
                        this.Dispatcher.Invoke(new Action(
                            delegate()
                            {
                                this.searchingResultWrapPanel.Visibility = System.Windows.Visibility.Collapsed;
                                this.searchResultCountWrapPanel.Visibility = System.Windows.Visibility.Visible;
                            }
                        ));
                    }
                }
            }
        }

        public void ExceptionMessageShow(string errorMessage)
        {
            // Shows a localized error box with the message, then sets End, which
            // BeginSearchResults treats as free to start a new search.
            NavigateWindow.ShowErrorMsgBox(true, CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue), errorMessage);
            _searchStatus = SearchStatus.End;
            _loadAnimateStatus.AnimatShow = Visibility.Collapsed;
        }

        public SearchCondition GetSearchCondition()
        {
            // Dispatches on _searchCaller; any caller not named in these branches falls through to
            // the favorite-searches condition.
            if (_searchCaller == SearchCaller.InitialLoad)
            {
                return GetSearchConditionInitialLoad();
            }
            else if (_searchCaller == SearchCaller.SearchButton)
            {
                return GetSearchConditionFromSearchButtonCaller();
            }
            else if (_searchCaller == SearchCaller.FromEnryUI)
            {
                return GetSearchConditionFromEntryUI();
            }
            else if (_searchCaller == SearchCaller.VsAddInSearch)
            {
                return GetSearchConditionFromVsAddIn();
            }
                //From HistoryItem
            else if (_searchCaller == SearchCaller.SearchHistoryItem)
            {
                return _queryConditonControl.GetSearchConditionFromHistory(_queryConditonControl._history);
            }
            else
            {
                return _queryConditonControl.GetSearchConditionFromFavoriteSearches(_queryConditonControl._favoriteSearches);
            }
        }

        public string GetCurrentSearchConditionDisplay(SearchCondition currentSearchCondition)
        {
            // Builds a quoted summary of the condition for display. Placeholder and "all" values
            // are removed, and the nonempty parts are joined with ", " in the order text, author,
            // affiliations, technologies, languages, versions. Example: placeholder text, all
            // authors, technologies ["WPF"], languages ["C#", "VB"] and all other lists give
            // "\"WPF, C#, VB\"".
            string txtCondition = currentSearchCondition.TxtCondition.Replace(CommonConstants.defaultSearchConditionText, "");
            string authorCondition = currentSearchCondition.AuthorCondition.Replace(CommonConstants.defaultAllAuthorValue, "");
            // The trim drops commas and spaces left at either end after the all-value is removed;
            // for example, joining [all-value, "C#"] and removing the all-value leaves ", C#",
            // which trims to "C#".
            string technologiesCondition = String.Join(", ", currentSearchCondition.TechnologiesCondition).Replace(CommonConstants.defaultAllTechonologiesValue, "").Trim(new char[] { ',', ' ' });
            string languagesCondition = String.Join(", ", currentSearchCondition.LanguagesCondition).Replace(CommonConstants.defaultAllLanguagesValue, "").Trim(new char[] { ',', ' ' });
            string vsVersions = String.Join(", ", currentSearchCondition.VsVersions).Replace(CommonConstants.defaultAllVsVersionsValue, "").Trim(new char[] { ',', ' ' });
            string affiliationsCondition = String.Join(", ", currentSearchCondition.AffiliationsCondition).Replace(CommonConstants.defaultAllAffiliationValue, "").Trim(new char[] { ',', ' ' });

            string displayCondition = string.Empty;
            if (!string.IsNullOrEmpty(txtCondition))
            {
                // Prefixing ", " and trimming means the first nonempty part starts without a
                // separator and each later one is joined by ", ".
                displayCondition = string.Format("{0}, {1}", displayCondition, txtCondition).Trim(new char[] { ',', ' ' });
            }
            if (!string.IsNullOrEmpty(authorCondition))
            {
                displayCondition = string.Format("{0}, {1}", displayCondition, authorCondition).Trim(new char[] { ',', ' ' });
            }
            if (!string.IsNullOrEmpty(affiliationsCondition))
            {
                displayCondition = string.Format("{0}, {1}", displayCondition, affiliationsCondition).Trim(new char[] { ',', ' ' });
            }
            if (!string.IsNullOrEmpty(technologiesCondition))
            {
                displayCondition = string.Format("{0}, {1}", displayCondition, technologiesCondition).Trim(new char[] { ',', ' ' });
            }
            if (!string.IsNullOrEmpty(languagesCondition))
            {
                displayCondition = string.Format("{0}, {1}", displayCondition, languagesCondition).Trim(new char[] { ',', ' ' });
            }
            if (!string.IsNullOrEmpty(vsVersions))
            {
                displayCondition = string.Format("{0}, {1}", displayCondition, vsVersions).Trim(new char[] { ',', ' ' });
            }
            // If every part was empty, the default featured-samples text and the localized
            // "samples" word are shown instead, joined by a space.
            return string.Format("\"{0}\"", string.IsNullOrEmpty(displayCondition) ? CommonConstants.defaultAllFeaturedSamples + ' ' + CommonConstants.CurrentResourceManager.GetString("Condition_Samples", CommonConstants.CurrentCultrue) : displayCondition);
        }

        /// <summary>
        /// When page is starting up.
        /// Get the searching conditions.
        /// 1. use the most recent history entry if there is one;
        /// 2. otherwise use the conditions from the toolbar and the filter lists.
        /// </summary>
        /// <returns></returns>
        public SearchCondition GetSearchConditionInitialLoad()
        {
            // History is stored as one condition per CRLF-separated line. After empty lines are
            // dropped and the order is reversed, index 0 is the last line saved, the most recent.
            string historyItemsString = Settings.Default.searchConditions;
            if (!string.IsNullOrEmpty(historyItemsString))
            {
                string[] historyItems = historyItemsString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Reverse().ToArray();
                SearchHistory history = new SearchHistory();
                history.HistoryConditions = historyItems[0];
                // The display name strips the field prefixes and every placeholder or all-value,
                // leaving only the terms the user chose.
                history.HistoryDisplayName = historyItems[0].Replace("C:", "").Replace("A:", "").Replace("AF:", "").Replace("T:", "").Replace("L:", "").Replace("V:", "").Replace(CommonConstants.defaultSearchConditionText, "").Replace(CommonConstants.defaultAllAuthorValue, "").Replace(CommonConstants.defaultAllAffiliationValue, "").Replace(CommonConstants.defaultAllTechonologiesValue, "").Replace(CommonConstants.defaultAllLanguagesValue, "").Replace(CommonConstants.defaultAllVsVersionsValue, "").Trim();
                return _queryConditonControl.GetSearchConditionFromHistory(history);
            }
            else
            {
                return GetSearchConditionFromSearchButtonCaller();
            }
        }

        /// <summary>
        /// Get the search condition from the toolbar text and the filter lists.
        /// </summary>
        /// <returns></returns>
        public SearchCondition GetSearchConditionFromSearchButtonCaller()
        {
            SearchCondition sc = new SearchCondition();
            sc.TxtCondition = _tooBarControl.conditionTextBox.Text.Trim();
            // Only the first entry of the author list becomes the author condition.
            sc.AuthorCondition = _queryConditonControl.GetListBoxConditions("Author")[0];
            sc.VsVersions = _queryConditonControl.GetListBoxConditions("Vs");
            sc.AffiliationsCondition = _queryConditonControl.GetListBoxConditions("AF");
            sc.LanguagesCondition = _queryConditonControl.GetListBoxConditions("Lan");
            sc.TechnologiesCondition = _queryConditonControl.GetListBoxConditions("Tech");
            // IsSearchNewest is set only when the newest toggle is on; otherwise it keeps the
            // value SearchCondition starts with.
            if (_isSearchNewestSamples)
                sc.IsSearchNewest = true;
            return sc;
        }

        /// <summary>
        /// Get the input UI Parameters then return the search condition.
        /// </summary>
        /// <returns>A SearchCondition instance</returns>
        public SearchCondition GetSearchConditionFromEntryUI()
        {
            return GetSearchConditionFromEntryUIHelper(StartupWindow._entryCaller);
        }

        /// <summary>
        /// Maps each entry caller to its preset format string. A null or unlisted value falls to
        /// the all-featured preset, which is read through the static first instance rather than
        /// this one.
        /// </summary>
        public SearchCondition GetSearchConditionFromEntryUIHelper(EntryCaller? currentEntryCaller)
        {
            switch (currentEntryCaller)
            {
                case EntryCaller.OneCode:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.oneCodeFeatureSamplesFormateString);
                    }
                case EntryCaller.Windows8:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.windows8FeatureSamplesFormateString);
                    }
                case EntryCaller.WindowsSDK:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.windowsSDKSamplesFormateString);
                    }
                case EntryCaller.WDK:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.wdkSamplesFormateString);
                    }
                case EntryCaller.WindowsAzure:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.windowsAzureFeatureSamplesFormateString);
                    }
                case EntryCaller.Sql:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.SqlServerSamplesFormateString);
                    }
                case EntryCaller.WPF:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.wpfFeatureSamplesFormateString);
                    }
                case EntryCaller.WinForm:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.winformSamplesFormateString);
                    }
                case EntryCaller.Html5:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.html5FeatureSampleFormateString);
                    }
                case EntryCaller.WindowsPhone7:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.windowsPhone7FeatureSampleFormateString);
                    }
                case EntryCaller.Aspnet:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.aspnetSamplesFormateString);
                    }
                case EntryCaller.Silverlight:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.silverlightSamplesFormateString);
                    }
                case EntryCaller.IE:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.ieSamplesFormateString);
                    }
                case EntryCaller.LightSwitch:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.lightSwitchFormateString);
                    }
                case EntryCaller.Office:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.officeFormateString);
                    }
                case EntryCaller.SharePoint:
                    {
                        return _queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.sharePointFormateString);
                    }
                default:
                    {
                        return _mainWindow._queryConditonControl.GetSearchConditionFromFormateString(CommonConstants.allFeatureSamplesFormateString);
                    }
            }
        }

        public SearchCondition GetSearchConditionFromVsAddIn()
        {
            SearchCondition sc = new SearchCondition();
            // Copies the add-in's condition. Nonempty lists are assigned, so sc shares those list
            // objects with NavigateWindow._searchCondition; empty ones are filled in sc with the
            // matching all-value instead.
            sc.TxtCondition = NavigateWindow._searchCondition.TxtCondition;
            // A null or empty author becomes an empty string.
            sc.AuthorCondition = string.IsNullOrEmpty(NavigateWindow._searchCondition.AuthorCondition) ? string.Empty : NavigateWindow._searchCondition.AuthorCondition;
            if (NavigateWindow._searchCondition.LanguagesCondition.Count != 0)
            {
                sc.LanguagesCondition = NavigateWindow._searchCondition.LanguagesCondition;
            }
            else
            {
                sc.LanguagesCondition.Add(CommonConstants.defaultAllLanguagesValue);
            }
            if (NavigateWindow._searchCondition.VsVersions.Count != 0)
            {
                sc.VsVersions = NavigateWindow._searchCondition.VsVersions;
            }
            else
            {
                sc.VsVersions.Add(CommonConstants.defaultAllVsVersionsValue);
            }
            if (NavigateWindow._searchCondition.TechnologiesCondition.Count != 0)
            {
                sc.TechnologiesCondition = NavigateWindow._searchCondition.TechnologiesCondition;
            }
            else
            {
                sc.TechnologiesCondition.Add(CommonConstants.defaultAllTechonologiesValue);
            }
            if (NavigateWindow._searchCondition.AffiliationsCondition.Count != 0)
            {
                sc.AffiliationsCondition = NavigateWindow._searchCondition.AffiliationsCondition;
            }
            else
            {
                sc.AffiliationsCondition.Add(CommonConstants.defaultAllAffiliationValue);
            }
            if (_isSearchNewestSamples)
                sc.IsSearchNewest = true;
            return sc;
        }

        private void settingsTxtBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A new ConfigWindow replaces whatever the settings grid held before navigating
                // there. A UriFormatException is shown as an error, and any other exception is
                // rethrown.
                ConfigWindow configWindow = new ConfigWindow();
                NavigateWindow._naviWindow.settingsWindowGrid.Children.Clear();
                NavigateWindow._naviWindow.settingsWindowGrid.Children.Add(configWindow);
                StartupWindow.NavigateToSettingsWindow();
                StartupWindow._currentWindow = CommonConstants.MainWindowName;
            }
            catch (UriFormatException exception)
            {
                ExceptionMessageShow(exception.Message);
            }
            catch { throw; }
        }

        /// <summary>
        /// LinkDemand requires the immediate caller to have full trust under code access security
        /// before this handler can be linked.
        /// </summary>
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        private void helpTxtBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the help page through the shell's default handler.
            System.Diagnostics.Process.Start("http://help.example/samplebrowserhelp");
        }

        /// <summary>
        /// Called for each item added to the current result list. It shows the sort controls, and
        /// for a not-downloaded item shows the download-all button with its default text if none is
        /// set yet.
        /// </summary>
        private void AddItemWithDownloadAll(SearchResult sr)
        {
            _downloadAllStatus.SortByIsShow = Visibility.Visible;
            if (sr.DownloadStatus == SampleDownloadStatus.NotDownloaded)
            {
                _downloadAllStatus.IsShow = Visibility.Visible;

                if (_downloadAllStatus.DisplayText == string.Empty)
                {
                    _downloadAllStatus.DisplayText = CommonConstants.DownloadAllDisplayText;
                }
            }
            // With download-all on, each newly added result starts downloading at once. The button
            // text then reads cancel-all while the favorite or general download count, depending
            // on the view, is above zero, and becomes empty at zero.
            if (_isDownloadAllChecked)
            {
                sr.BeginDownload();
                if (_isSearchingFavorites)
                {
                    _downloadAllStatus.DisplayText = _downloadAllStatus.FavoriteDownloadCount > 0 ? CommonConstants.CancelAllDisplayText : string.Empty;
                }
                else
                {
                    _downloadAllStatus.DisplayText = _downloadAllStatus.DownloadCount > 0 ? CommonConstants.CancelAllDisplayText : string.Empty;
                }
            }
        }

        private void switchImgBtn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Returns to the previous window and then records the main window's name in
            // _currentWindow, as the other navigation handlers here do.
            StartupWindow.NavigateToPreviousWindow();
            StartupWindow._currentWindow = CommonConstants.MainWindowName;
        }

        private void StartupWindowRdBtn_Click(object sender, RoutedEventArgs e)
        {
            StartupWindow.NavigeteToStartupWindow();
            StartupWindow._currentWindow = CommonConstants.MainWindowName;
        }

        private void RequestServWindowRdBtn_Click(object sender, RoutedEventArgs e)
        {
            StartupWindow.NavigateToRequestWindow();
            StartupWindow._currentWindow = CommonConstants.MainWindowName;
        }

        private void top_ShareHyLink_Click(object sender, RoutedEventArgs e)
        {
            TopNavigateToShareUrlHelper(sender);
        }

        private void TopNavigateToShareUrl(object sender, RoutedEventArgs e)
        {
            TopNavigateToShareUrlHelper(sender);
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.LinkDemand, Name = "FullTrust")]
        public void TopNavigateToShareUrlHelper(Object sender)
        {
            //socialshare spec
            string url = "http://codesamples.example";
            string title = "Sharing Example All-In-One Code Framework - a centralized code sample library for developers";

            //href spec
            if (sender.GetType() != typeof(System.Windows.Documents.Hyperlink)) return;

            string href_facebookUrl = string.Format("http://www.facebook.com/share.php?u={0}", url);
            string href_twitterUrl = string.Format("http://twitter.com/share?url={0}&text={1}", url, title);
            string href_deliciousUrl = string.Format("http://www.delicious.com/save?v=5&noui&jump=close&url={0}&title={1}", url, title);
            string href_diggUrl = string.Format("http://digg.com/submit?url={0}&title={1}", url, title);
            string hyperlinkName = (sender as System.Windows.Documents.Hyperlink).Name;
            switch (hyperlinkName)
            {
                case "top_twitterShareHyLink":
                    System.Diagnostics.Process.Start(href_twitterUrl);
                    break;
                case "top_deliciousShareHyLink":
                    System.Diagnostics.Process.Start(href_deliciousUrl);
                    break;
                case "top_diggShareHyLink":
                    System.Diagnostics.Process.Start(href_diggUrl);
                    break;
                case "top_facebookShareHyLink":
                    System.Diagnostics.Process.Start(href_facebookUrl);
                    break;
                default:
                    break;
            }
        }

        private void MainOutBorder_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        private void cancelSearchTgBtn_Click(object sender, RoutedEventArgs e)
        {
            // Cancel applies only while IsSearching. It marks IsCanceling together with
            // _isCancelSearch, so the worker ends without a restart when it finishes.
            if (_searchStatus == SearchStatus.IsSearching)
            {
                _searchStatus = SearchStatus.IsCanceling;
                _isCancelSearch = true;
            }
        }

        private void cancelSearchBtn_Click(object sender, RoutedEventArgs e)
        {
            if (_searchStatus == SearchStatus.IsSearching)
            {
                _searchStatus = SearchStatus.IsCanceling;
                _isCancelSearch = true;
            }
        }

        private void downloadAgainYesButton_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            // Hides the dialog before handing the confirmed re-download to the items list.
            downloadAgainDialogueBox.Visibility = Visibility.Collapsed;
            _itemsListControl.downloadAgainYesButtonClick();
        }

        private void downloadAgainBoxNoButton_MouseLeftButtonUp_1(object sender, MouseButtonEventArgs e)
        {
            downloadAgainDialogueBox.Visibility = Visibility.Collapsed;
        }
    }
}
