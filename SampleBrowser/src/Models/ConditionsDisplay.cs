/*
 * Holds the state that the filter panel binds to: one observable check list per filter, the
 * history and favourite-search lists, and a header text for each. Every header raises
 * PropertyChanged when it is set. The constructor creates every list once and copies the
 * class-wide defaults into the header fields. After that, callers fill the lists and assign the
 * header texts, and the bound view follows through the change notifications and the collections'
 * own events.
 */
using System.Collections.ObjectModel;
using SampleBrowser.Common;

namespace SampleBrowser.Models
{
    /// <summary>
    /// What the filter panel shows: each filter's header, its check list, the favourite searches
    /// and the history. A header shows its default, the "All" text, until something is chosen.
    /// </summary>
    public class ConditionsDisplay : NotifyPropertyChangedBase
    {
        /// <summary>
        /// These statics are public and not readonly, and the constructor copies them, so assigning
        /// one changes the header only of instances built afterwards; existing instances keep the
        /// text they were given.
        /// </summary>
        public static string defaultVsVersionsDisplayText = CommonConstants.defaultAllVsVersions;
        public static string defaultAuthorDisplayText = CommonConstants.defaultAllAuthor;
        public static string defaultAffiliationDisplayText = CommonConstants.defaultAllAffiliation;
        public static string defaultLanguagesConditionDisplayText = CommonConstants.defaultAllLanguages;
        public static string defaultTechnologiesConditionDisplayText = CommonConstants.defaultAllTechonologies;
        public static string defaultFeaturedSamplesDisplayText = CommonConstants.defaultAllFeaturedSamples;

        public ConditionsDisplay()
        {
            // Every list is made here and exposed with a private setter, so a view bound to one
            // keeps the same collection object for the life of this instance; callers change the
            // contents, never the list itself.
            this.VsVersionCollection = new ObservableCollection<VsVersionItem>();
            this.AffiliationCollection = new ObservableCollection<AffiliationItem>();
            this.LanguagesColletion = new ObservableCollection<LanguageItem>();
            this.TechnologiesColletion = new ObservableCollection<TechnologyItem>();
            this.FeaturedSamplesCollection = new ObservableCollection<FeaturedSamplesItem>();
            this.HistoryColletion = new ObservableCollection<SearchHistory>();
            this.FavoriteSearchesColletion = new ObservableCollection<FavoriteSearchesItem>();
            // The backing fields are written directly, so no PropertyChanged is raised while the
            // object is being built.
            this.vsVersionsDisplayText = defaultVsVersionsDisplayText;
            this.authorConditionDisplayText = defaultAuthorDisplayText;
            this.affiliationDisplayText = defaultAffiliationDisplayText;
            this.languagesConditionDisplayText = defaultLanguagesConditionDisplayText;
            this.technologiesConditionDisplayText = defaultTechnologiesConditionDisplayText;
            this.featuredSamplesDisplayText = defaultFeaturedSamplesDisplayText;
            // The history and favourite headers have no "All" default and start blank, as does the
            // author's value, so an unset author condition reads as an empty string, never null.
            this.historyConditionDisplayText = string.Empty;
            this.favoriteSearchesConditionDisplayText = string.Empty;
            this.authorConditionValueText = string.Empty;
        }

        public ObservableCollection<VsVersionItem> VsVersionCollection { get; private set; }

        public ObservableCollection<AffiliationItem> AffiliationCollection { get; private set; }

        public ObservableCollection<LanguageItem> LanguagesColletion { get; private set; }

        public ObservableCollection<TechnologyItem> TechnologiesColletion { get; private set; }

        public ObservableCollection<FeaturedSamplesItem> FeaturedSamplesCollection { get; private set; }

        public ObservableCollection<SearchHistory> HistoryColletion { get; private set; }

        public ObservableCollection<FavoriteSearchesItem> FavoriteSearchesColletion { get; private set; }

        private string vsVersionsDisplayText;

        public string VsVersionsDisplayText
        {
            get { return this.vsVersionsDisplayText; }
            // Each setter stores the value and raises PropertyChanged under the property's own
            // name, taken from the lambda. It does this on every assignment, even of the same
            // text, so a bound header refreshes on each set.
            set { this.vsVersionsDisplayText = value; this.NotifyPropertyChanged(p => p.VsVersionsDisplayText); }
        }

        private string authorConditionDisplayText;

        public string AuthorConditionDisplayText
        {
            get { return this.authorConditionDisplayText; }
            // The author filter has no check list, so its header text and the value searched for
            // are kept apart: at first the header shows its default while the value is an empty
            // string.
            set { this.authorConditionDisplayText = value; this.NotifyPropertyChanged(p => p.AuthorConditionDisplayText); }
        }

        private string authorConditionValueText;

        public string AuthorConditionValueText
        {
            get { return this.authorConditionValueText; }
            set { this.authorConditionValueText = value; this.NotifyPropertyChanged(p => p.AuthorConditionValueText); }
        }

        private string affiliationDisplayText;

        public string AffiliationDisplayText
        {
            get { return this.affiliationDisplayText; }
            set { this.affiliationDisplayText = value; this.NotifyPropertyChanged(p => p.AffiliationDisplayText); }
        }

        private string languagesConditionDisplayText;

        public string LanguagesConditionDisplayText
        {
            get { return this.languagesConditionDisplayText; }
            set { this.languagesConditionDisplayText = value; this.NotifyPropertyChanged(p => p.LanguagesConditionDisplayText); }
        }

        private string technologiesConditionDisplayText;

        public string TechnologiesConditionDisplayText
        {
            get { return this.technologiesConditionDisplayText; }
            set { this.technologiesConditionDisplayText = value; this.NotifyPropertyChanged(p => p.TechnologiesConditionDisplayText); }
        }

        private string featuredSamplesDisplayText;

        public string FeaturedSamplesDisplayText
        {
            get { return this.featuredSamplesDisplayText; }
            set { this.featuredSamplesDisplayText = value; this.NotifyPropertyChanged(p => p.FeaturedSamplesDisplayText); }
        }

        private string historyConditionDisplayText;

        public string HistoryConditionDisplayText
        {
            get { return this.historyConditionDisplayText; }
            set { this.historyConditionDisplayText = value; this.NotifyPropertyChanged(p => p.HistoryConditionDisplayText); }
        }

        private string favoriteSearchesConditionDisplayText;

        public string FavoriteSearchesConditionDisplayText
        {
            get { return this.favoriteSearchesConditionDisplayText; }
            set { this.favoriteSearchesConditionDisplayText = value; this.NotifyPropertyChanged(p => p.FavoriteSearchesConditionDisplayText); }
        }
    }
}
