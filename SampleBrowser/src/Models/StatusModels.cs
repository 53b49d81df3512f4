/*
 * Holds small bound state objects for the tool window: the search animation, the Download All
 * button and sort bar, the status bar, the details panel's grids, the result list's context menu
 * and the error panel. Each derives from NotifyPropertyChangedBase, and most setters store the
 * value and raise PropertyChanged for that property, so the view updates as callers assign them. A
 * few counters and one flag are plain properties that notify nothing. DownloadCountShow keeps a
 * single SuggestRequestShowModel for its whole life.
 */
using System.Windows;

namespace SampleBrowser.Models
{
    /// <summary>
    /// Whether the cancel-search image shows.
    /// </summary>
    public class LoadAnimatStatus : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Most Visibility fields here start Collapsed, so each piece stays hidden until a caller
        /// sets it; each setter raises PropertyChanged under its own property name.
        /// </summary>
        private Visibility animatShow = Visibility.Collapsed;

        public Visibility AnimatShow
        {
            get { return this.animatShow; }
            set { this.animatShow = value; this.NotifyPropertyChanged(p => p.AnimatShow); }
        }
    }

    /// <summary>
    /// The Download All button and the sort bar of the result list.
    /// </summary>
    public class DownloadAllStatus : NotifyPropertyChangedBase
    {
        private string displayText = string.Empty;

        public string DisplayText
        {
            get { return this.displayText; }
            set { this.displayText = value; this.NotifyPropertyChanged(p => p.DisplayText); }
        }

        private Visibility isShow = Visibility.Collapsed;

        public Visibility IsShow
        {
            get { return this.isShow; }
            set { this.isShow = value; this.NotifyPropertyChanged(p => p.IsShow); }
        }

        private Visibility sortByIsShow = Visibility.Collapsed;

        public Visibility SortByIsShow
        {
            get { return this.sortByIsShow; }
            set { this.sortByIsShow = value; this.NotifyPropertyChanged(p => p.SortByIsShow); }
        }

        /// <summary>
        /// Results of the favourites view still to download.
        /// </summary>
        public int FavoriteDownloadCount { get; set; }

        /// <summary>
        /// Results of the search still to download.
        /// </summary>
        public int DownloadCount { get; set; }
    }

    /// <summary>
    /// The status bar's texts.
    /// </summary>
    public class DownloadCountShow : NotifyPropertyChangedBase
    {
        /// <summary>
        /// This object is made along with its owner and exposed without a setter, so bindings
        /// through SuggestRequestShow always reach the same object and only its own properties
        /// change.
        /// </summary>
        private SuggestRequestShowModel suggestRequestShow = new SuggestRequestShowModel();

        public SuggestRequestShowModel SuggestRequestShow
        {
            get { return this.suggestRequestShow; }
        }

        private Visibility downloadingShow = Visibility.Collapsed;

        public Visibility DownloadingShow
        {
            get { return this.downloadingShow; }
            set { this.downloadingShow = value; this.NotifyPropertyChanged(p => p.DownloadingShow); }
        }

        private Visibility newestShow = Visibility.Collapsed;

        public Visibility NewestShow
        {
            get { return this.newestShow; }
            set { this.newestShow = value; this.NotifyPropertyChanged(p => p.NewestShow); }
        }
    }

    /// <summary>
    /// The searched condition as shown, and the suggestion to request a sample when nothing is
    /// found.
    /// </summary>
    public class SuggestRequestShowModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// This starts as null, not an empty string, until a condition is shown.
        /// </summary>
        private string currentSearchCondtionDisplay;

        public string CurrentSearchCondtionDisplay
        {
            get { return this.currentSearchCondtionDisplay; }
            set { this.currentSearchCondtionDisplay = value; this.NotifyPropertyChanged(p => p.CurrentSearchCondtionDisplay); }
        }

        private Visibility requestVisible = Visibility.Collapsed;

        public Visibility RequestVisible
        {
            get { return this.requestVisible; }
            set { this.requestVisible = value; this.NotifyPropertyChanged(p => p.RequestVisible); }
        }

        /// <summary>
        /// This is a plain property: setting it raises no PropertyChanged, so a bound view does not
        /// pick up later changes by itself.
        /// </summary>
        public int ResultCount { get; set; }
    }

    /// <summary>
    /// Which of the details panel's two grids shows.
    /// </summary>
    public class DetailPanelMode : NotifyPropertyChangedBase
    {
        private Visibility showDetailGrid = Visibility.Collapsed;

        public Visibility ShowDetailGrid
        {
            get { return this.showDetailGrid; }
            set { this.showDetailGrid = value; this.NotifyPropertyChanged(p => p.ShowDetailGrid); }
        }

        /// <summary>
        /// This is the only Visibility here that starts Visible, so the panel shows the default
        /// grid and hides the detail grid until a caller swaps them. The two setters are
        /// independent, so a swap takes both assignments.
        /// </summary>
        private Visibility showDefaultGrid = Visibility.Visible;

        public Visibility ShowDefaultGrid
        {
            get { return this.showDefaultGrid; }
            set { this.showDefaultGrid = value; this.NotifyPropertyChanged(p => p.ShowDefaultGrid); }
        }
    }

    /// <summary>
    /// The entries of the result list's context menu, set just before it opens.
    /// </summary>
    public class ItemsContextMenuVisibleModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The enabled flags start false, so every download entry of the menu is disabled until it
        /// is set.
        /// </summary>
        private bool downloadEnabled;

        public bool DownloadEnabled
        {
            get { return this.downloadEnabled; }
            set { this.downloadEnabled = value; this.NotifyPropertyChanged(p => p.DownloadEnabled); }
        }

        private bool downloadUpdateEnabled;

        public bool DownloadUpdateEnabled
        {
            get { return this.downloadUpdateEnabled; }
            set { this.downloadUpdateEnabled = value; this.NotifyPropertyChanged(p => p.DownloadUpdateEnabled); }
        }

        /// <summary>
        /// Unlike the other entries, this flag raises no PropertyChanged, so it has to be set
        /// before a view reads it; a change made while the menu is open is not pushed to the menu.
        /// </summary>
        public bool DownloadAgainEnabled { get; set; }

        private bool cancelDownloadEnabled;

        public bool CancelDownloadEnabled
        {
            get { return this.cancelDownloadEnabled; }
            set { this.cancelDownloadEnabled = value; this.NotifyPropertyChanged(p => p.CancelDownloadEnabled); }
        }

        private bool removeRepositoryEnabled;

        public bool RemoveRepositoryEnabled
        {
            get { return this.removeRepositoryEnabled; }
            set { this.removeRepositoryEnabled = value; this.NotifyPropertyChanged(p => p.RemoveRepositoryEnabled); }
        }

        /// <summary>
        /// These two fields have no initializer, so they start at default(Visibility), which is
        /// Visible: both favourite entries show until they are set.
        /// </summary>
        private Visibility addToFavoriteVisibility;

        public Visibility AddToFavoriteVisibility
        {
            get { return this.addToFavoriteVisibility; }
            set { this.addToFavoriteVisibility = value; this.NotifyPropertyChanged(p => p.AddToFavoriteVisibility); }
        }

        private Visibility deleteFromFavoriteVisibility;

        public Visibility DeleteFromFavoriteVisibility
        {
            get { return this.deleteFromFavoriteVisibility; }
            set { this.deleteFromFavoriteVisibility = value; this.NotifyPropertyChanged(p => p.DeleteFromFavoriteVisibility); }
        }
    }

    /// <summary>
    /// The error panel; hidden until an error is shown.
    /// </summary>
    public class ErrorInfo : NotifyPropertyChangedBase
    {
        private Visibility errorShow = Visibility.Collapsed;

        public Visibility ErrorShow
        {
            get { return this.errorShow; }
            set { this.errorShow = value; this.NotifyPropertyChanged(p => p.ErrorShow); }
        }

        /// <summary>
        /// The header and message start as null. Showing the panel also takes setting ErrorShow,
        /// since the texts alone do not change its visibility.
        /// </summary>
        private string errorHeader;

        public string ErrorHeader
        {
            get { return this.errorHeader; }
            set { this.errorHeader = value; this.NotifyPropertyChanged(p => p.ErrorHeader); }
        }

        private string errorMessage;

        public string ErrorMessage
        {
            get { return this.errorMessage; }
            set { this.errorMessage = value; this.NotifyPropertyChanged(p => p.ErrorMessage); }
        }
    }
}
