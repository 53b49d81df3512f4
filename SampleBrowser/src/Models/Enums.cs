/*
 * Names the states and sources that the models switch on: a search's progress, what started it, a
 * sample package's download stage and the search mode. A second namespace holds the entry points
 * that a search can begin from.
 */
namespace SampleBrowser.Models
{
    public enum SearchStatus
    {
        Starting,
        IsSearching,
        IsCanceling,
        IsDownloading,
        IsLoadingFavoriteSamples,
        End
    }

    public enum SearchCaller
    {
        SearchButton,
        InitialLoad,
        FromEnryUI,
        VsAddInSearch,
        SearchHistoryItem,
        SearchFavoriteItem
    }

    public enum SampleDownloadStatus
    {
        /// <summary>
        /// This is the first member and so the value 0, which a new field of this type holds; a
        /// SearchResult's status field therefore begins as NotDownloaded.
        /// </summary>
        NotDownloaded,
        Pending,
        Downloading,
        Downloaded
    }

    public enum SearchMode
    {
        OnlineSearch
    }
}

namespace SampleBrowser.Models.Enums
{
    /// <summary>
    /// Where a search starts: a tile of the start page, or an entry of the package's toolbar.
    /// </summary>
    public enum EntryCaller
    {
        UnknownEntry,
        OneCode,
        MsdnGallery,
        Windows8,
        WindowsSDK,
        WDK,
        WindowsAzure,
        Sql,
        WPF,
        WinForm,
        Html5,
        WindowsPhone7,
        Aspnet,
        Silverlight,
        IE,
        LightSwitch,
        Office,
        SharePoint,
        BeginnersGuide,
        Template,
        Task,
        APIMethod,
        APIProperty,
        APIField,
        APIClass,
        APIEvent,
        APIStruct,
        APIEnum,
        APIInterface,
        APIAttribute,
        APIDelegate,
        Both
    }
}
