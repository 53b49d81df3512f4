/*
 * Runs a search-filter panel: it fills a shared ConditionsDisplay object with checkable
 * featured-sample, Visual Studio version, language, technology and affiliation items, keeps each
 * list's summary text in step with clicks, and converts between SearchCondition objects and one
 * "C: A: AF: T: L: V:" string. That string is the stored record for search history
 * (Settings.Default.searchConditions) and for favourites (an AppDataXmlStore entry). With the UI
 * culture added, it is also the key into MainWindow's two static history tables. Clicking or
 * pressing Enter on a history, favourite or featured item parses its string, pushes it back into
 * the checkboxes and toolbar box, and starts a search through MainWindow. The list methods expect
 * index 0 of each list to hold its "All" item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SampleBrowser.Common;
using SampleBrowser.Models;
using SampleBrowser.Properties;
using SampleBrowser.LocalStore;
using System.Globalization;
namespace SampleBrowser.UserControls
{
    /// <summary>
    /// Interaction logic for QueryConditionsControl.xaml
    /// </summary>
    public partial class QueryConditionsControl : UserControl
    {
        /// <summary>
        /// ConditionDisplay.
        /// </summary>
        public ConditionsDisplay _conditionDispaly = new ConditionsDisplay();
        /// <summary>
        /// Read from settings once, when the class is first used, and shared by every instance.
        /// LoadHistory keeps at most this many lines in the stored history string and deletes the
        /// oldest ones beyond it.
        /// </summary>
        public static int historySize = Settings.Default.historySize;

        /// <summary>
        /// Set only by the constructor that takes a MainWindow. With the parameterless constructor
        /// it stays null, and every member that reads it then throws NullReferenceException. That
        /// covers the toolbar text box updates, the searches started by the event handlers and the
        /// _isSearchNewestSamples read inside GetSearchConditionFromFormateString.
        /// </summary>
        private MainWindow _mainWindow = null;

        /// <summary>
        /// Full list of technology items, built by LoadTechnologies. TechnologiesColletion on the
        /// display object holds the same item objects, possibly filtered by LoadFilterTechnologies.
        /// A check made through the filtered view therefore shows here too, and readers that need
        /// every checked technology, hidden ones included, walk this list instead.
        /// </summary>
        ObservableCollection<TechnologyItem> sourceTechnologyCollection = new ObservableCollection<TechnologyItem>();

        /// <summary>
        /// Last history item the user clicked or entered. It is set by the history event handlers
        /// and otherwise only read back by them.
        /// </summary>
        public SearchHistory _history = null;
        /// <summary>
        /// Last favourite item the user clicked or entered, set by the favourite event handlers.
        /// </summary>
        public FavoriteSearchesItem _favoriteSearches = null;

        /// <summary>
        /// AppDataXmlStore.
        /// </summary>
        private AppDataXmlStore appDataXmlStore = new AppDataXmlStore();

        /// <summary>
        /// Designer-friendly constructor. _mainWindow stays null, so anything that reaches the main
        /// window or parses a condition string fails on this instance.
        /// </summary>
        public QueryConditionsControl()
        {
            InitializeComponent();

            // Favourites are loaded before the Loaded event assigns the data context. The
            // collection and its count text live on _conditionDispaly, so the binding shows them
            // once the context is set. Loading them may also migrate the older settings string
            // into the XML store, as LoadFavoriteSearches shows.
            LoadFavoriteSearches();
        }

        /// <summary>
        /// Main constructor. It keeps the window reference that the handlers use to set
        /// _searchCaller, call BeginSearchResults and read the toolbar text box.
        /// </summary>
        public QueryConditionsControl(MainWindow mainWindow)
        {
            InitializeComponent();
            // Stored before LoadFavoriteSearches runs, although that method does not itself use
            // the window.
            _mainWindow = mainWindow;

            LoadFavoriteSearches();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the option-conditions border gets the ConditionsDisplay as its DataContext, and
            // only once the control has loaded. Bindings outside that border do not see these
            // collections through this assignment.
            OptionCodintionsOuterBorder.DataContext = _conditionDispaly;
        }

        /// <summary>
        /// Rebuilds every condition list from scratch with only its "All" item checked, and clears
        /// the author filter. Passing true leaves the featured-samples list and its checked item
        /// untouched and rebuilds the other four. Each Load call clears and refills its own
        /// collection, so their order does not matter.
        /// </summary>
        public void LoadAllQueryCoditions(bool IsCalledFromDownloadingButton)
        {
            // Author is not a list. Clearing the value text and restoring the default display text
            // is the whole reset for it.
            _conditionDispaly.AuthorConditionValueText = string.Empty;
            _conditionDispaly.AuthorConditionDisplayText = ConditionsDisplay.defaultAuthorDisplayText;

            if (!IsCalledFromDownloadingButton)
            {
                // Featured samples are rebuilt only when the caller is not the downloading button,
                // which keeps that list as it was.
                LoadAllFeaturedSamples(false);
            }
            LoadVsVersions(false);
            LoadLanguages(false);
            LoadTechnologies(false);
            LoadAffiliations(false);
        }

        /// <summary>
        /// Load all featured samples
        /// </summary>
        public void LoadAllFeaturedSamples(bool isforLoc)
        {
            // false builds the collection afresh. true only relabels the existing items in the
            // current culture and keeps their values and checked states, so a relabel call needs
            // an earlier build call.
            if (!isforLoc)
            {
                _conditionDispaly.FeaturedSamplesCollection.Clear();

                // The first item is added by hand. Its value is the formatted condition string
                // CommonConstants.allFeatureSamplesFormateString, which featuredSamplesRdBox_Click
                // parses into a search when the item is chosen.
                FeaturedSamplesItem allitem = new FeaturedSamplesItem();
                allitem.FeaturedSamplesItemText = CommonConstants.defaultAllFeaturedSamples;
                allitem.FeaturedSamplesItemValue = CommonConstants.allFeatureSamplesFormateString;
                allitem.IsChecked = true;
                _conditionDispaly.FeaturedSamplesCollection.Add(allitem);

                Dictionary<string, string> featuredSamplesDic = null;
                // Needs NavigateWindow._naviWindow to be set. The same version test picks the
                // label list in the relabel branch, so the dictionary and the label list for one
                // version must keep the same item order.
                if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                {
                    featuredSamplesDic = CommonConstants.GetAllFeaturedSamplesDictionaryForDev11();
                }
                else
                {
                    featuredSamplesDic = CommonConstants.GetAllFeaturedSamplesDictionary();
                }

                FeaturedSamplesItem featuredSamples = null;
                // Each key becomes the visible label and each value a full "C: A: AF: T: L: V:"
                // string that is parsed into a search when the item is picked. A key equal to the
                // "All" text also starts checked, in addition to the item added above.
                foreach (KeyValuePair<string, string> pair in featuredSamplesDic)
                {
                    featuredSamples = new FeaturedSamplesItem();
                    featuredSamples.FeaturedSamplesItemText = pair.Key;
                    featuredSamples.FeaturedSamplesItemValue = pair.Value;
                    if (pair.Key == CommonConstants.defaultAllFeaturedSamples)
                    {
                        featuredSamples.IsChecked = true;
                    }
                    else
                    {
                        featuredSamples.IsChecked = false;
                    }
                    _conditionDispaly.FeaturedSamplesCollection.Add(featuredSamples);
                }
            }
            else
            {

                List<string> featuredSamplesTexts = null;
                if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                {
                    featuredSamplesTexts = CommonConstants.GetAllFeaturedSamplesStringForDev11();
                }
                else
                {
                    featuredSamplesTexts = CommonConstants.GetAllFeaturedSamplesString();
                }

                // featuredSamplesTexts must list its texts in the same order as the collection
                // built above. The "Condition_Feature1" resource labels item 0 and
                // featuredSamplesTexts[i] labels item i. More items
                // than texts throws ArgumentOutOfRangeException.
                featuredSamplesTexts.Insert(0, CommonConstants.CurrentResourceManager.GetString("Condition_Feature1", CommonConstants.CurrentCultrue));
                // i walks the collection and the label list together, so item i takes label i.
                int i = 0;
                // A relabel on an empty collection assigns nothing and leaves the label list
                // unused.
                if (_conditionDispaly.FeaturedSamplesCollection != null)
                {
                    foreach (FeaturedSamplesItem featuredSamplesItem in _conditionDispaly.FeaturedSamplesCollection)
                    {
                        featuredSamplesItem.FeaturedSamplesItemText = featuredSamplesTexts[i];
                        i++;
                    }
                }
            }
        }


        /// <summary>
        /// Load all Vs Version.
        /// </summary>
        public void LoadVsVersions(bool isForLoc)
        {
            // A fresh list each call, split from a CRLF-separated settings string, so the removals
            // and the insert below do not touch the settings.
            List<string> vsVersions = GetAllConditionsListFromSettings("Vs");
            // "Others" never becomes a checkbox. LightSwitch is dropped only when the current
            // Visual Studio version is 11 or later, the same test the featured samples use.
            if (vsVersions.Contains("Others")) vsVersions.Remove("Others");
            if (vsVersions.Contains("Visual Studio LightSwitch") && NavigateWindow._naviWindow.CurrentVSVersion >= 11) vsVersions.Remove("Visual Studio LightSwitch");
            // Unlike languages and technologies, versions are not sorted and keep their settings
            // order. Example: settings "VS2010\r\nVS2012" gives the list [All label, "VS2010",
            // "VS2012"].
            vsVersions.Insert(0, CommonConstants.defaultAllVsVersions);

            // The relabel branch below rebuilds the list in the same way, so item i is paired with
            // entry i. If the settings or the current version changed since the build, labels
            // shift, or the index runs past the list and throws.
            if (!isForLoc)
            {
                _conditionDispaly.VsVersionCollection.Clear();

                VsVersionItem item = null;

                for (int i = 0; i < vsVersions.Count; i++)
                {
                    item = new VsVersionItem();
                    item.VsVersionItemText = vsVersions[i];
                    // Only the "All" item gets a separate search value. For every other version
                    // the value equals the label, which ReSetAllListBoxCheckBoxAccordingConditon
                    // relies on when it matches parsed values against labels.
                    if (i == 0)
                        item.VsVersionItemValue = CommonConstants.defaultAllVsVersionsValue;
                    else
                        item.VsVersionItemValue = vsVersions[i];
                    // Only index 0 starts checked, which GetListBoxConditions turns into the
                    // single default value.
                    item.IsChecked = i == 0;

                    _conditionDispaly.VsVersionCollection.Add(item);
                }
            }
            else
            {
                // Relabel pass. Values and checked states stay, so a search in progress keeps
                // matching the same versions.
                int i = 0;
                foreach (VsVersionItem vsVersionItem in _conditionDispaly.VsVersionCollection)
                {
                    vsVersionItem.VsVersionItemText = vsVersions[i];
                    i++;
                }
            }
        }


        /// <summary>
        /// Load all Affiliations.
        /// </summary>
        public void LoadAffiliations(bool isForLoc)
        {
            // Labels come from the current UI culture and values from the en-US resources. The
            // value stored in history and favourites and sent with a search is therefore the same
            // whatever language the UI shows. Both lists have the three entries from
            // GetAffiliationListFromResources.
            List<string> affiliations = GetAffiliationListFromResources(CommonConstants.CurrentCultrue);
            // Built even for a relabel call, where it goes unused.
            List<string> affiliationsForSearching = GetAffiliationListFromResources(new CultureInfo("en-US"));

            if (!isForLoc)
            {
                _conditionDispaly.AffiliationCollection.Clear();

                AffiliationItem item = null;

                for (int i = 0; i < affiliations.Count; i++)
                {
                    item = new AffiliationItem();
                    item.AffiliationItemText = affiliations[i];
                    // Pairs label i with the en-US value i.
                    // ReSetAllListBoxCheckBoxAccordingConditon matches affiliations by this value,
                    // not by the label.
                    item.AffiliationItemValue = affiliationsForSearching[i];
                    // Entry 0, the first resource string, plays the "All" role in every
                    // affiliation method in this class.
                    item.IsChecked = i == 0;

                    _conditionDispaly.AffiliationCollection.Add(item);
                }
            }
            else
            {
                // Relabel pass: only the visible text changes, and the en-US values stay as they
                // were.
                int i = 0;
                foreach (AffiliationItem itemAffiliation in _conditionDispaly.AffiliationCollection)
                {
                    itemAffiliation.AffiliationItemText = affiliations[i];
                    i++;
                }
            }
        }

        /// <summary>
        /// Load all Languages.
        /// </summary>
        public void LoadLanguages(bool isForLoc)
        {
            // Sorted with the default culture-aware string comparer before "All" is put first, so
            // the relabel branch rebuilds the same order.
            List<string> languages = GetAllConditionsListFromSettings("Lan");
            languages.Sort();
            languages.Insert(0, CommonConstants.defaultAllLanguages);

            // Like versions, each language's value equals its label, except index 0 which carries
            // defaultAllLanguagesValue.
            if (!isForLoc)
            {
                _conditionDispaly.LanguagesColletion.Clear();

                LanguageItem item = null;

                for (int i = 0; i < languages.Count; i++)
                {
                    item = new LanguageItem();
                    item.LanguageItemText = languages[i];
                    if (i == 0)
                        item.LanguageItemValue = CommonConstants.defaultAllLanguagesValue;
                    else
                        item.LanguageItemValue = languages[i];
                    // Only "All" starts checked.
                    item.IsChecked = i == 0;

                    _conditionDispaly.LanguagesColletion.Add(item);
                }
            }
            else
            {
                // Relabel pass, pairing collection items with the sorted list by position.
                int i = 0;
                foreach (LanguageItem languageItem in _conditionDispaly.LanguagesColletion)
                {
                    languageItem.LanguageItemText = languages[i];
                    i++;
                }
            }
        }

        /// <summary>
        /// Load all Technologies.
        /// </summary>
        public void LoadTechnologies(bool isForLoc)
        {
            // Sorted and prefixed with "All" in the same way as languages. Index 0 of
            // sourceTechnologyCollection is therefore always the "All" item.
            List<string> technologies = GetAllConditionsListFromSettings("Tech");
            technologies.Sort();
            technologies.Insert(0, CommonConstants.defaultAllTechonologies);
            if (!isForLoc)
            {
                _conditionDispaly.TechnologiesColletion.Clear();
                // Both collections are cleared together so that the full list and the displayed
                // view start from the same items.
                sourceTechnologyCollection.Clear();
                TechnologyItem item = null;

                for (int i = 0; i < technologies.Count; i++)
                {
                    item = new TechnologyItem();
                    item.TechnologyItemText = technologies[i];
                    if (i == 0)
                        item.TechnologyItemValue = CommonConstants.defaultAllTechonologiesValue;
                    else
                        item.TechnologyItemValue = technologies[i];
                    item.IsChecked = i == 0;

                    // The same object is added to both collections. Shared references keep checked
                    // state consistent between the filtered view and the full list.
                    _conditionDispaly.TechnologiesColletion.Add(item);
                    sourceTechnologyCollection.Add(item);
                }
            }
            else
            {
                // Relabel pass over TechnologiesColletion, the displayed collection, paired by
                // position with the sorted list.
                int i = 0;
                foreach (TechnologyItem technologyItem in _conditionDispaly.TechnologiesColletion)
                {
                    technologyItem.TechnologyItemText = technologies[i];
                    i++;
                }
            }

        }

        /// <summary>
        /// Remove search histories, which does not contains any search result;
        /// </summary>
        public void RemoveHistory(SearchHistory history)
        {
            // Removes the raw line from the settings and saves at once. The cache key is then
            // rebuilt by parsing the line and formatting it again, so the table entries are found
            // only when that round trip gives back the same string, in the current UI culture.
            RemoveSearchConditionFromSettings(history);
            //remove caches
            RemoveHistoryCacheFromHashtable(GetSearchConditionFromHistory(history));
        }

        //Load histories
        public void LoadHistory()
        {
            // The display list is rebuilt from the settings on every call. Items removed from it
            // elsewhere stay gone only because RemoveHistory also removed their lines.
            _conditionDispaly.HistoryColletion.Clear();

            // Stored as CRLF-separated lines with the oldest first, since
            // SaveSearchConditionIntoSettings appends. RemoveEmptyEntries drops blank lines.
            string conditonStr = Settings.Default.searchConditions;
            string[] conditonsArr = conditonStr.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            //if history size > historySize, clear up left.
            if (conditonsArr.Length > historySize)
            {
                SearchHistory history = new SearchHistory();
                for (int i = 0; i < conditonsArr.Length - historySize; i++)
                {
                    history.HistoryConditions = conditonsArr[i];
                    RemoveHistory(history);
                }
            }


            // Read again because the trimming above changed the stored string.
            conditonStr = Settings.Default.searchConditions;
            // Reversed so the newest search is listed first.
            conditonsArr = conditonStr.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Reverse().ToArray();

            // This local hides the _history field, so the field keeps the last clicked item.
            SearchHistory _history = null;
            foreach (var condition in conditonsArr)
            {
                _history = new SearchHistory();
                _history.HistoryConditions = condition;
                // The display name strips every marker and every default value wherever it occurs,
                // search text included. Example: "C:grid A: AF: T:WPF,WCF L:C# V:" becomes "grid
                // WPF,WCF C#". Only the ends are trimmed, so inner spaces stay. "A:" does not
                // match inside "AF:", so removing "A:" first leaves "AF:" for its own Replace.
                _history.HistoryDisplayName =
                    condition.Replace("C:", "")
                    .Replace("A:", "")
                    .Replace("T:", "")
                    .Replace("L:", "")
                    .Replace("V:", "")
                    .Replace("AF:", "")
                    .Replace(CommonConstants.defaultSearchConditionText, "")
                    .Replace(CommonConstants.defaultAllAuthorValue, "")
                    .Replace(CommonConstants.defaultAllAffiliationValue, "")
                    .Replace(CommonConstants.defaultAllVsVersionsValue, "")
                    .Replace(CommonConstants.defaultAllLanguagesValue, "")
                    .Replace(CommonConstants.defaultAllTechonologiesValue, "")
                    .Trim();


                // A search left entirely at defaults strips to empty and is not listed. Its line
                // stays in the settings and still counts toward historySize.
                if (!string.IsNullOrEmpty(_history.HistoryDisplayName))
                {
                    _conditionDispaly.HistoryColletion.Add(_history);
                }
            }

            // The count shown is of listed entries, not of stored lines.
            _conditionDispaly.HistoryConditionDisplayText = string.Format("({0})", _conditionDispaly.HistoryColletion.Count);
        }

        /// <summary>
        /// LoadFavoriteSearches.
        /// </summary>
        public void LoadFavoriteSearches()
        {
            // Rebuilt from storage on every call. The two save paths call this afterwards to
            // refresh the list.
            _conditionDispaly.FavoriteSearchesColletion.Clear();

            // Favourites were once kept in this settings string. The XML store is where they live
            // now.
            string FavoriteSearchesString = Settings.Default.FavoriteSearchesString;

            string FavoriteSearchesXml = appDataXmlStore.GetAppData(CommonConstants.favoriteSearchesKeyString);

            string[] conditonsArr = null;

            // One-time migration. Each settings line already present in the XML value is blanked,
            // the rest is appended, and the settings string is cleared and saved, so later calls
            // skip this block. Contains is a substring test, so a line found inside a longer
            // stored line also counts as present.
            if (!string.IsNullOrEmpty(FavoriteSearchesString))
            {
                conditonsArr = FavoriteSearchesString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var condition in conditonsArr)
                {
                    if (FavoriteSearchesXml.Contains(condition))
                    {
                        FavoriteSearchesString = FavoriteSearchesString.Replace(condition, string.Empty);
                    }
                }

                // Lines blanked above leave bare CRLF pairs. The split below drops the resulting
                // empty entries.
                FavoriteSearchesXml = FavoriteSearchesXml + FavoriteSearchesString + "\r\n";
                appDataXmlStore.SetAppData(CommonConstants.favoriteSearchesKeyString, FavoriteSearchesXml);

                Settings.Default.FavoriteSearchesString = string.Empty;
                Settings.Default.Save();
            }

            // Reversed so the newest favourite comes first, since saves append at the end.
            conditonsArr = FavoriteSearchesXml.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Reverse().ToArray();

            FavoriteSearchesItem FavoriteSearches = null;
            foreach (var condition in conditonsArr)
            {
                FavoriteSearches = new FavoriteSearchesItem();
                FavoriteSearches.FavoriteSearchesItemValue = condition;
                // Same stripping as the history display name. Unlike history, an entry that strips
                // to empty is still listed, with empty text.
                FavoriteSearches.FavoriteSearchesItemText =
                    condition.Replace("C:", "")
                    .Replace("A:", "")
                    .Replace("T:", "")
                    .Replace("L:", "")
                    .Replace("V:", "")
                    .Replace("AF:", "")
                    .Replace(CommonConstants.defaultSearchConditionText, "")
                    .Replace(CommonConstants.defaultAllAuthorValue, "")
                    .Replace(CommonConstants.defaultAllAffiliationValue, "")
                    .Replace(CommonConstants.defaultAllVsVersionsValue, "")
                    .Replace(CommonConstants.defaultAllLanguagesValue, "")
                    .Replace(CommonConstants.defaultAllTechonologiesValue, "")
                    .Trim();

                _conditionDispaly.FavoriteSearchesColletion.Add(FavoriteSearches);

            }

            // Count text in the same "(n)" form as the history header.
            _conditionDispaly.FavoriteSearchesConditionDisplayText = string.Format("({0})", _conditionDispaly.FavoriteSearchesColletion.Count);
        }

        /// <summary>
        /// Get Condition List From Settings.
        /// </summary>
        List<string> GetAllConditionsListFromSettings(string listBoxType)
        {
            // Each setting is a CRLF-separated list with empty lines dropped. The result is a new
            // List, so callers can sort, insert and remove without touching the settings.
            string[] allConditionsStr;
            switch (listBoxType)
            {
                case "Vs":
                    allConditionsStr = Settings.Default.VsVersionsListString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    break;
                case "Lan":
                    allConditionsStr = Settings.Default.LanguegesListString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    break;
                case "Tech":
                    allConditionsStr = Settings.Default.TechnologiesListString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    break;
                case "Affiliation":
                    allConditionsStr = Settings.Default.AffiliationsListString.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    break;
                default:
                    // An unknown type gives a one-item list holding this message rather than
                    // throwing.
                    allConditionsStr = new string[] { "Error occur when get search conditions" };
                    break;
            }
            return allConditionsStr.ToList();
        }

        /// <summary>
        /// Get all Affiliations from resources.
        /// </summary>
        List<string> GetAffiliationListFromResources(CultureInfo culture)
        {
            // Always three entries, in resource order. ResourceManager.GetString returns null for
            // a missing key, and that null would be used as a label or value.
            return new List<string>() 
            {
                CommonConstants.CurrentResourceManager.GetString("Condition_Affiliation1", culture), 
                CommonConstants.CurrentResourceManager.GetString("Condition_Affiliation2", culture), 
                CommonConstants.CurrentResourceManager.GetString("Condition_Affiliation3", culture)
            };
        }

        #region ResetAllCheckBox

        /// <summary>
        /// Reset all CheckBox.
        /// </summary>
        void ReSetAllCheckBox(object sender, string listBoxType)
        {
            // Branches on the clicked checkbox's Content text compared with the "All" label, so
            // both must be in the same culture. The loops read each item's IsChecked, so they rely
            // on the click having already reached the bound item.
            CheckBox ckb = sender as CheckBox;

            // Picks the "All" label for the list type. Any type other than "Lan", "Tech" and
            // "Affiliation" falls back to the Visual Studio "All" label.
            string defaultItem = listBoxType == "Lan" ? CommonConstants.defaultAllLanguages : listBoxType == "Tech" ? CommonConstants.defaultAllTechonologies : listBoxType == "Affiliation" ? CommonConstants.defaultAllAffiliation : CommonConstants.defaultAllVsVersions;

            //If checked item is 'All'.
            if (ckb.Content.ToString() == defaultItem)
            {
                // Clicking "All" unchecks every item, re-checks index 0 and restores the list's
                // default summary text. "All" is therefore never checked alongside specific items
                // after this path.
                switch (listBoxType)
                {
                    case "Fs":
                        _conditionDispaly.FeaturedSamplesDisplayText = ConditionsDisplay.defaultFeaturedSamplesDisplayText.Replace(CommonConstants.defaultAllFeaturedSamples, "");
                        foreach (FeaturedSamplesItem item in _conditionDispaly.FeaturedSamplesCollection)
                        {
                            if (item.IsChecked)
                            {
                                _conditionDispaly.FeaturedSamplesDisplayText += item.FeaturedSamplesItemText + " ";
                            }
                            else
                            {
                                _conditionDispaly.VsVersionsDisplayText = _conditionDispaly.VsVersionsDisplayText.Replace(item.FeaturedSamplesItemText + " ", "");
                            }
                        }
                        break;
                    case "Vs":
                        foreach (VsVersionItem item in _conditionDispaly.VsVersionCollection)
                        {
                            item.IsChecked = false;
                        }
                        _conditionDispaly.VsVersionCollection[0].IsChecked = true;
                        _conditionDispaly.VsVersionsDisplayText = ConditionsDisplay.defaultVsVersionsDisplayText;
                        break;
                    case "Lan":
                        foreach (LanguageItem item in _conditionDispaly.LanguagesColletion)
                        {
                            item.IsChecked = false;
                        }
                        _conditionDispaly.LanguagesColletion[0].IsChecked = true;
                        _conditionDispaly.LanguagesConditionDisplayText = ConditionsDisplay.defaultLanguagesConditionDisplayText;
                        break;
                    // Works on the displayed technology collection and re-checks its index 0.
                    case "Tech":
                        foreach (TechnologyItem item in _conditionDispaly.TechnologiesColletion)
                        {
                            item.IsChecked = false;
                        }
                        _conditionDispaly.TechnologiesColletion[0].IsChecked = true;
                        _conditionDispaly.TechnologiesConditionDisplayText = ConditionsDisplay.defaultTechnologiesConditionDisplayText;
                        break;
                    case "Affiliation":
                        foreach (AffiliationItem item in _conditionDispaly.AffiliationCollection)
                        {
                            item.IsChecked = false;
                        }
                        _conditionDispaly.AffiliationCollection[0].IsChecked = true;
                        _conditionDispaly.AffiliationDisplayText = ConditionsDisplay.defaultAffiliationDisplayText;
                        break;
                }
            }
            //If checked item is NOT 'All'.
            else
            {
                // A specific item was clicked. The summary is rebuilt from the default text minus
                // the "All" label, "All" is unchecked, and each checked label is appended with a
                // trailing space. Example: VS2010 and VS2012 checked gives the default text
                // without "All", followed by "VS2010 VS2012 ".
                switch (listBoxType)
                {
                    case "Vs":
                        _conditionDispaly.VsVersionsDisplayText = ConditionsDisplay.defaultVsVersionsDisplayText
                            .Replace(CommonConstants.defaultAllVsVersions, "");
                        _conditionDispaly.VsVersionCollection[0].IsChecked = false;

                        bool IsAllUncheck = true;
                        foreach (VsVersionItem item in _conditionDispaly.VsVersionCollection)
                        {
                            if (item.IsChecked)
                            {
                                _conditionDispaly.VsVersionsDisplayText += item.VsVersionItemText + " ";
                                IsAllUncheck = false;
                            }
                            else
                            {
                                _conditionDispaly.VsVersionsDisplayText = _conditionDispaly.VsVersionsDisplayText.Replace(item.VsVersionItemText + " ", "");
                            }
                        }
                        // Unchecking the last specific item falls back to "All", so a list never
                        // ends up with nothing checked.
                        if (IsAllUncheck)
                        {
                            _conditionDispaly.VsVersionCollection[0].IsChecked = true;
                            _conditionDispaly.VsVersionsDisplayText = ConditionsDisplay.defaultVsVersionsDisplayText;
                        }
                        break;
                    case "Affiliation":
                        _conditionDispaly.AffiliationDisplayText = ConditionsDisplay.defaultAffiliationDisplayText
                            .Replace(CommonConstants.defaultAllAffiliation, "");
                        _conditionDispaly.AffiliationCollection[0].IsChecked = false;

                        // Same rebuild as versions, using the visible affiliation labels in the
                        // summary text.
                        bool IsAllAffiliationUncheck = true;
                        foreach (AffiliationItem item in _conditionDispaly.AffiliationCollection)
                        {
                            if (item.IsChecked)
                            {
                                _conditionDispaly.AffiliationDisplayText += item.AffiliationItemText + " ";
                                IsAllAffiliationUncheck = false;
                            }
                            else
                            {
                                _conditionDispaly.AffiliationDisplayText = _conditionDispaly.AffiliationDisplayText.Replace(item.AffiliationItemText + " ", "");
                            }
                        }
                        if (IsAllAffiliationUncheck)
                        {
                            _conditionDispaly.AffiliationCollection[0].IsChecked = true;
                            _conditionDispaly.AffiliationDisplayText = ConditionsDisplay.defaultAffiliationDisplayText;
                        }
                        break;
                    case "Lan":
                        _conditionDispaly.LanguagesConditionDisplayText = ConditionsDisplay.defaultLanguagesConditionDisplayText
                            .Replace(CommonConstants.defaultAllLanguages, "");
                        _conditionDispaly.LanguagesColletion[0].IsChecked = false;

                        // Same rebuild for languages.
                        bool IsAllLanguageUncheck = true;
                        foreach (LanguageItem item in _conditionDispaly.LanguagesColletion)
                        {
                            if (item.IsChecked)
                            {
                                _conditionDispaly.LanguagesConditionDisplayText += item.LanguageItemText + " ";
                                IsAllLanguageUncheck = false;
                            }
                            else
                            {
                                _conditionDispaly.LanguagesConditionDisplayText = _conditionDispaly.LanguagesConditionDisplayText.Replace(item.LanguageItemText + " ", "");
                            }
                        }
                        if (IsAllLanguageUncheck)
                        {
                            _conditionDispaly.LanguagesColletion[0].IsChecked = true;
                            _conditionDispaly.LanguagesConditionDisplayText = ConditionsDisplay.defaultLanguagesConditionDisplayText;
                        }
                        break;
                    case "Tech":
                        _conditionDispaly.TechnologiesConditionDisplayText = ConditionsDisplay.defaultTechnologiesConditionDisplayText
                            .Replace(CommonConstants.defaultAllTechonologies, "");
                        // With a filter active, index 0 of the displayed collection can be an
                        // ordinary technology. It is unchecked only when it really is the "All"
                        // item.
                        string firstItemText = _conditionDispaly.TechnologiesColletion[0].TechnologyItemText;
                        if (firstItemText == CommonConstants.defaultAllTechonologies)
                        {
                            _conditionDispaly.TechnologiesColletion[0].IsChecked = false;
                        }

                        bool IsAllTechonologieUncheck = true;
                        // Walks the full list, so technologies that are checked but hidden by the
                        // filter still appear in the summary text.
                        foreach (TechnologyItem item in sourceTechnologyCollection)
                        {
                            if (item.IsChecked)
                            {
                                //When select item in filter mode , "All" should also display.
                                if (item.TechnologyItemText == CommonConstants.defaultAllTechonologies)
                                {
                                    item.IsChecked = false;
                                }
                                else
                                {
                                    _conditionDispaly.TechnologiesConditionDisplayText += item.TechnologyItemText + " ";
                                }
                                IsAllTechonologieUncheck = false;
                            }
                            else
                            {
                                _conditionDispaly.TechnologiesConditionDisplayText = _conditionDispaly.TechnologiesConditionDisplayText.Replace(item.TechnologyItemText + " ", "");
                            }
                        }
                        // Nothing checked anywhere restores the default summary. "All" is
                        // re-checked only when the displayed view currently shows it at index 0.
                        if (IsAllTechonologieUncheck)
                        {
                            //When select item in filter mode , "All" should also display.
                            if (firstItemText == CommonConstants.defaultAllTechonologies)
                            {
                                _conditionDispaly.TechnologiesColletion[0].IsChecked = true;
                            }
                            _conditionDispaly.TechnologiesConditionDisplayText = ConditionsDisplay.defaultTechnologiesConditionDisplayText;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// ResetAllConditonsCheckBox.
        /// </summary>
        public void ResetAllConditonsCheckBoxAndConditionTextBox(SearchCondition searchCondition)
        {
            // Pushes a parsed condition back into the UI: toolbar text, author, then each list's
            // checks and summary. Needs _mainWindow. Empty text or the placeholder text both leave
            // the box at the placeholder.
            string conditionTextBoxText = searchCondition.TxtCondition;
            if (!string.IsNullOrEmpty(conditionTextBoxText) && conditionTextBoxText != CommonConstants.defaultSearchConditionText)
            {
                _mainWindow._tooBarControl.conditionTextBox.Text = conditionTextBoxText;
            }
            else
            {
                _mainWindow._tooBarControl.conditionTextBox.Text = CommonConstants.defaultSearchConditionText;
            }

            //Test Author
            string authorText = searchCondition.AuthorCondition;
            // The value is stored as given, even when empty. Only the display text falls back to
            // the default.
            _conditionDispaly.AuthorConditionValueText = authorText;
            if (!string.IsNullOrEmpty(authorText))
            {
                _conditionDispaly.AuthorConditionDisplayText = authorText;
            }
            else
            {
                _conditionDispaly.AuthorConditionDisplayText = ConditionsDisplay.defaultAuthorDisplayText;
            }

            // Featured samples go first and technologies last. The technology step reloads the
            // full unfiltered list before matching, so the filter view is reset by this call.
            ReSetAllListBoxCheckBoxAccordingConditon("Fs", searchCondition);
            ReSetAllListBoxCheckBoxAccordingConditon("Vs", searchCondition);
            ReSetAllListBoxCheckBoxAccordingConditon("AF", searchCondition);
            ReSetAllListBoxCheckBoxAccordingConditon("Lan", searchCondition);
            ReSetAllListBoxCheckBoxAccordingConditon("Tech", searchCondition);
        }

        /// <summary>
        /// For one list, checks the items the condition names, unchecks the rest, and rebuilds the
        /// summary text. defaultItemChecked stays true when nothing matched, and the block at the
        /// end then checks "All". Versions, languages and technologies match by label, affiliations
        /// by their en-US value.
        /// </summary>
        private void ReSetAllListBoxCheckBoxAccordingConditon(string listBoxType, SearchCondition searchCondition)
        {
            List<String> conditions;
            bool defaultItemChecked = true;

            switch (listBoxType)
            {
                case "Fs":
                    bool fsChecked = false;
                    // Formats the whole condition, removes the default values, and compares the
                    // result with each featured item's trimmed value. The markers are not removed.
                    // Example: a condition parsed from "C: A: AF: T:WPF L: V:" formats back to
                    // that same string and checks the featured item whose value is exactly that.
                    string featuredSamplesValue = GetSearchConditionFormatedString(searchCondition).Replace(CommonConstants.defaultSearchConditionText, string.Empty).Replace(CommonConstants.defaultAllAuthorValue, string.Empty).Replace(CommonConstants.defaultAllFeaturedSamples + ' ' + CommonConstants.CurrentResourceManager.GetString("Condition_Samples", CommonConstants.CurrentCultrue), string.Empty).Replace(CommonConstants.defaultAllVsVersionsValue, string.Empty).Replace(CommonConstants.defaultAllLanguagesValue, string.Empty).Replace(CommonConstants.defaultAllAffiliationValue, string.Empty).Replace(CommonConstants.defaultAllTechonologiesValue, string.Empty);
                    foreach (FeaturedSamplesItem item in _conditionDispaly.FeaturedSamplesCollection)
                    {
                        if (item.FeaturedSamplesItemValue.Trim() == featuredSamplesValue)
                        {
                            item.IsChecked = true;
                            _conditionDispaly.FeaturedSamplesDisplayText = string.Format("{0}{1}", ConditionsDisplay.defaultFeaturedSamplesDisplayText.Replace
                                (CommonConstants.defaultAllFeaturedSamples, string.Empty), item.FeaturedSamplesItemText);
                            fsChecked = true;
                        }
                        else
                        {
                            item.IsChecked = false;
                        }
                    }
                    // No featured value matched, so the "All" featured item is checked and the
                    // default summary shown.
                    if (!fsChecked)
                    {
                        _conditionDispaly.FeaturedSamplesCollection[0].IsChecked = true;
                        _conditionDispaly.FeaturedSamplesDisplayText = ConditionsDisplay.defaultFeaturedSamplesDisplayText;
                    }
                    break;
                case "Vs":
                    // Must be non-null, as must the language and technology lists below.
                    // GetSearchConditionFromFormateString always fills them. A blank "V:" section
                    // parses to [""], which matches no label, so "All" ends up checked.
                    conditions = searchCondition.VsVersions;
                    for (int i = 0; i < _conditionDispaly.VsVersionCollection.Count; i++)
                    {
                        if (conditions.Contains(_conditionDispaly.VsVersionCollection[i].VsVersionItemText))
                        {
                            _conditionDispaly.VsVersionCollection[i].IsChecked = true;
                            defaultItemChecked = false;
                        }
                        else
                        {
                            _conditionDispaly.VsVersionCollection[i].IsChecked = false;
                        }
                    }
                    // Second pass for the summary. If index 0 is checked, the default text is used
                    // and the loop stops. Otherwise checked labels are added once, with a trailing
                    // space, after the "All" label is removed, and unchecked labels are taken out
                    // with ReplaceFirst.
                    for (int i = 0; i < _conditionDispaly.VsVersionCollection.Count; i++)
                    {
                        if (_conditionDispaly.VsVersionCollection[i].IsChecked)
                        {
                            if (i == 0)
                            {
                                _conditionDispaly.VsVersionsDisplayText = ConditionsDisplay.defaultVsVersionsDisplayText;
                                break;
                            }
                            _conditionDispaly.VsVersionsDisplayText = _conditionDispaly.VsVersionsDisplayText
                                .Replace(CommonConstants.defaultAllVsVersions, "");
                            if (!_conditionDispaly.VsVersionsDisplayText.Contains(_conditionDispaly.VsVersionCollection[i].VsVersionItemText + " "))
                            {
                                _conditionDispaly.VsVersionsDisplayText =
                                    _conditionDispaly.VsVersionsDisplayText + _conditionDispaly.VsVersionCollection[i].VsVersionItemText + " ";
                            }
                        }
                        else
                        {
                            _conditionDispaly.VsVersionsDisplayText =
                                _conditionDispaly.VsVersionsDisplayText.ReplaceFirst(_conditionDispaly.VsVersionCollection[i].VsVersionItemText + " ", "");
                        }
                    }
                    break;
                case "AF":
                    // Affiliations may be null, and then this whole case is skipped and "All" is
                    // checked. Matching is by en-US value, so a condition saved under one UI
                    // culture still matches under another.
                    conditions = searchCondition.AffiliationsCondition;
                    if (conditions != null)
                    {
                        for (int i = 0; i < _conditionDispaly.AffiliationCollection.Count; i++)
                        {
                            if (conditions.Contains(_conditionDispaly.AffiliationCollection[i].AffiliationItemValue))
                            {
                                _conditionDispaly.AffiliationCollection[i].IsChecked = true;
                                defaultItemChecked = false;
                            }
                            else
                            {
                                _conditionDispaly.AffiliationCollection[i].IsChecked = false;
                            }
                        }
                        // Same summary pass as versions, using the visible affiliation labels.
                        for (int i = 0; i < _conditionDispaly.AffiliationCollection.Count; i++)
                        {
                            if (_conditionDispaly.AffiliationCollection[i].IsChecked)
                            {
                                if (i == 0)
                                {
                                    _conditionDispaly.AffiliationDisplayText = ConditionsDisplay.defaultAffiliationDisplayText;
                                    break;
                                }
                                _conditionDispaly.AffiliationDisplayText = _conditionDispaly.AffiliationDisplayText
                                    .Replace(CommonConstants.defaultAllAffiliation, "");
                                if (!_conditionDispaly.AffiliationDisplayText.Contains(_conditionDispaly.AffiliationCollection[i].AffiliationItemText + " "))
                                {
                                    _conditionDispaly.AffiliationDisplayText =
                                        _conditionDispaly.AffiliationDisplayText + _conditionDispaly.AffiliationCollection[i].AffiliationItemText + " ";
                                }
                            }
                            else
                            {
                                _conditionDispaly.AffiliationDisplayText =
                                    _conditionDispaly.AffiliationDisplayText.ReplaceFirst(_conditionDispaly.AffiliationCollection[i].AffiliationItemText + " ", "");
                            }
                        }
                    }
                    break;
                case "Lan":
                    // Languages match by label, which equals the stored value for every language
                    // except "All".
                    conditions = searchCondition.LanguagesCondition;
                    for (int i = 0; i < _conditionDispaly.LanguagesColletion.Count; i++)
                    {
                        if (conditions.Contains(_conditionDispaly.LanguagesColletion[i].LanguageItemText))
                        {
                            _conditionDispaly.LanguagesColletion[i].IsChecked = true;
                            defaultItemChecked = false;
                        }
                        else
                        {
                            _conditionDispaly.LanguagesColletion[i].IsChecked = false;
                        }
                    }
                    // Same summary pass for languages.
                    for (int i = 0; i < _conditionDispaly.LanguagesColletion.Count; i++)
                    {
                        if (_conditionDispaly.LanguagesColletion[i].IsChecked)
                        {
                            if (i == 0)
                            {
                                _conditionDispaly.LanguagesConditionDisplayText = ConditionsDisplay.defaultLanguagesConditionDisplayText;
                                break;
                            }
                            _conditionDispaly.LanguagesConditionDisplayText = _conditionDispaly.LanguagesConditionDisplayText
                                .Replace(CommonConstants.defaultAllLanguages, "");
                            if (!_conditionDispaly.LanguagesConditionDisplayText.Contains(_conditionDispaly.LanguagesColletion[i].LanguageItemText + " "))
                            {
                                _conditionDispaly.LanguagesConditionDisplayText =
                                    _conditionDispaly.LanguagesConditionDisplayText + _conditionDispaly.LanguagesColletion[i].LanguageItemText + " ";
                            }
                        }
                        else
                        {
                            _conditionDispaly.LanguagesConditionDisplayText =
                                _conditionDispaly.LanguagesConditionDisplayText.ReplaceFirst(_conditionDispaly.LanguagesColletion[i].LanguageItemText + " ", "");
                        }
                    }
                    break;
                case "Tech":
                    //when show search conditions , should load all technologies.
                    LoadFilterTechnologies(string.Empty);

                    // After the full reload, the displayed collection matches
                    // sourceTechnologyCollection position for position, so index 0 is "All" in the
                    // loops below.
                    conditions = searchCondition.TechnologiesCondition;
                    for (int i = 0; i < _conditionDispaly.TechnologiesColletion.Count; i++)
                    {
                        if (conditions.Contains(_conditionDispaly.TechnologiesColletion[i].TechnologyItemText))
                        {
                            _conditionDispaly.TechnologiesColletion[i].IsChecked = true;
                            defaultItemChecked = false;
                        }
                        else
                        {
                            _conditionDispaly.TechnologiesColletion[i].IsChecked = false;
                        }
                    }

                    // Same summary pass for technologies.
                    for (int i = 0; i < _conditionDispaly.TechnologiesColletion.Count; i++)
                    {
                        if (_conditionDispaly.TechnologiesColletion[i].IsChecked)
                        { if (i == 0)
                            { _conditionDispaly.TechnologiesConditionDisplayText = ConditionsDisplay.defaultTechnologiesConditionDisplayText;
                                break;
                            }
                            _conditionDispaly.TechnologiesConditionDisplayText = _conditionDispaly.TechnologiesConditionDisplayText
                                .Replace(CommonConstants.defaultAllTechonologies, "");
                            if (!_conditionDispaly.TechnologiesConditionDisplayText.Contains(_conditionDispaly.TechnologiesColletion[i].TechnologyItemText + " "))
                            {
                                _conditionDispaly.TechnologiesConditionDisplayText =
                                    _conditionDispaly.TechnologiesConditionDisplayText + _conditionDispaly.TechnologiesColletion[i].TechnologyItemText + " ";
                            }
                        }
                        else
                        {
                            _conditionDispaly.TechnologiesConditionDisplayText =
                                _conditionDispaly.TechnologiesConditionDisplayText.ReplaceFirst(_conditionDispaly.TechnologiesColletion[i].TechnologyItemText + " ", "");
                        }
                    }
                    break;
            }

            //Reset checking "All".
            if (defaultItemChecked)
            {
                // Reached when the condition named no item of this list. Featured samples handle
                // their own fallback above, so they have no case here.
                switch (listBoxType)
                {
                    case "Vs":
                        _conditionDispaly.VsVersionCollection[0].IsChecked = true;
                        _conditionDispaly.VsVersionsDisplayText = ConditionsDisplay.defaultVsVersionsDisplayText;
                        break;
                    case "Lan":
                        _conditionDispaly.LanguagesColletion[0].IsChecked = true;
                        _conditionDispaly.LanguagesConditionDisplayText = ConditionsDisplay.defaultLanguagesConditionDisplayText;
                        break;
                    case "Tech":
                        // Guards the case where the displayed technology view does not start with
                        // "All".
                        if (_conditionDispaly.TechnologiesColletion[0].TechnologyItemText == CommonConstants.defaultAllTechonologies)
                        {
                            _conditionDispaly.TechnologiesColletion[0].IsChecked = true;
                        }
                        _conditionDispaly.TechnologiesConditionDisplayText = ConditionsDisplay.defaultTechnologiesConditionDisplayText;
                        break;
                    case "AF":
                        _conditionDispaly.AffiliationCollection[0].IsChecked = true;
                        _conditionDispaly.AffiliationDisplayText = ConditionsDisplay.defaultAffiliationDisplayText;
                        break;
                }
            }
        }

        /// <summary>
        /// Get List box conditions.
        /// </summary>
        public List<string> GetListBoxConditions(string listBoxType)
        {
            // Returns the search values of the checked items. A checked "All" contributes its
            // default value, and an empty result is replaced by that default. Example: languages
            // C# and VB checked gives ["C#", "VB"]. Author gives its text as a one-item list, or
            // the author default when empty.
            List<string> conditions = new List<string>();

            // Unlike ReSetAllCheckBox, this method names affiliations "AF" and also accepts
            // "Author". An unknown type collects nothing and returns the Visual Studio default
            // value.
            string defaultValue = listBoxType == "Lan" ? CommonConstants.defaultAllLanguagesValue : listBoxType == "Tech" ? CommonConstants.defaultAllTechonologiesValue : (listBoxType == "Author" ? CommonConstants.defaultAllAuthorValue : (listBoxType == "AF" ? CommonConstants.defaultAllAffiliationValue : CommonConstants.defaultAllVsVersionsValue));

            if (listBoxType == "Author")
            {
                string author = _conditionDispaly.AuthorConditionValueText;
                if (!string.IsNullOrEmpty(_conditionDispaly.AuthorConditionValueText))
                {
                    conditions.Add(author);
                }
            }
            else if (listBoxType == "Vs")
            {
                foreach (VsVersionItem item in _conditionDispaly.VsVersionCollection)
                {
                    if (item.IsChecked)
                    {
                        conditions.Add(item.VsVersionItemValue);
                    }
                }
            }
            else if (listBoxType == "AF")
            {
                foreach (AffiliationItem item in _conditionDispaly.AffiliationCollection)
                {
                    if (item.IsChecked)
                    {
                        conditions.Add(item.AffiliationItemValue);
                    }
                }
            }
            else if (listBoxType == "Lan")
            {
                foreach (LanguageItem item in _conditionDispaly.LanguagesColletion)
                {
                    if (item.IsChecked)
                    {
                        conditions.Add(item.LanguageItemValue);
                    }
                }
            }
            else if (listBoxType == "Tech")
            {
                //need to use all collection, not display collection.
                foreach (TechnologyItem item in sourceTechnologyCollection)
                {
                    if (item.IsChecked)
                    {
                        conditions.Add(item.TechnologyItemValue);
                    }
                }
            }
            // Guarantees at least one entry, so callers never get an empty list.
            if (conditions.Count == 0) conditions.Add(defaultValue);

            return conditions;
        }

        #endregion ResetAllCheckBox

        #region AddOrRemoveSettings

        /// <summary>
        /// Save search conditions to settings.
        /// </summary>
        public void SaveSearchConditionIntoSettings(SearchCondition _searchCondition)
        {
            // The full formatted string, markers included, is what gets stored. The stripped copy
            // below only decides whether the search says anything beyond defaults.
            string formatedConditionStr = GetSearchConditionFormatedString(_searchCondition);
            string formateConditionStr = formatedConditionStr.Replace("C:", "")
                                            .Replace("A:", "")
                                            .Replace("AF:", "")
                                            .Replace("T:", "")
                                            .Replace("L:", "")
                                            .Replace("V:", "")
                                            .Replace(CommonConstants.defaultSearchConditionText, "")
                                            .Replace(CommonConstants.defaultAllAuthorValue, "")
                                            .Replace(CommonConstants.defaultAllAffiliationValue, "")
                                            .Replace(CommonConstants.defaultAllVsVersionsValue, "")
                                            .Replace(CommonConstants.defaultAllLanguagesValue, "")
                                            .Replace(CommonConstants.defaultAllTechonologiesValue, "")
                                             .Trim();

            // Any identical line is removed first and the string appended again, so repeating a
            // search moves it to the newest position and the later trim in LoadHistory drops it
            // last.
            Settings.Default.searchConditions = Settings.Default.searchConditions.Replace(formatedConditionStr + "\r\n", "");

            string searchConditions = Settings.Default.searchConditions;

            // A search left entirely at defaults is not appended. Contains is a substring test, so
            // a string found inside another stored line is not appended either.
            if (formateConditionStr != string.Empty && !searchConditions.Contains(formatedConditionStr))
            {
                Settings.Default.searchConditions = searchConditions + formatedConditionStr + "\r\n";
                Settings.Default.Save();
            }


        }

        /// <summary>
        /// Save Favorite Searches to Settings.
        /// </summary>
        public void SaveFavoriteSearchesIntoSettings(SearchCondition searchCondition)
        {
            // Merges any leftover legacy settings string with the XML value, removes an identical
            // entry, appends the new one at the end, and writes the result back to the XML store.
            // The caller reloads the list afterwards.
            string FavoriteSearches = string.Empty;
            string formatedConditionStr = GetSearchConditionFormatedString(searchCondition);
            string formateConditionStr = formatedConditionStr.Replace("C:", "")
                .Replace("A:", "")
                .Replace("AF:", "")
                .Replace("T:", "")
                .Replace("L:", "")
                .Replace("V:", "")
                .Replace(CommonConstants.defaultSearchConditionText, "")
                .Replace(CommonConstants.defaultAllAuthorValue, "")
                .Replace(CommonConstants.defaultAllAffiliationValue, "")
                .Replace(CommonConstants.defaultAllVsVersionsValue, "")
                .Replace(CommonConstants.defaultAllLanguagesValue, "")
                .Replace(CommonConstants.defaultAllTechonologiesValue, "")
                .Trim();


            string LastSettingFavoriteSearches = string.Empty;
            // The legacy string is cleared and saved before the XML write, so its lines now exist
            // only in the merged value.
            if (!string.IsNullOrEmpty(Settings.Default.FavoriteSearchesString))
            {
                LastSettingFavoriteSearches = Settings.Default.FavoriteSearchesString;
                Settings.Default.FavoriteSearchesString = string.Empty;
                Settings.Default.Save();
            }

            string FavoriteSearchesXml = appDataXmlStore.GetAppData(CommonConstants.favoriteSearchesKeyString);

            // Removing the identical line first and appending it again moves a repeated favourite
            // to the newest position.
            FavoriteSearches = (LastSettingFavoriteSearches + FavoriteSearchesXml).Replace(formatedConditionStr + "\r\n", "");

            // All-default conditions are never added, and the same substring rule as history
            // applies.
            if (formateConditionStr != string.Empty && !FavoriteSearches.Contains(formatedConditionStr))
            {
                FavoriteSearches = FavoriteSearches + formatedConditionStr + "\r\n";
            }

            // Written even when nothing was appended, so the migration and the removal of a
            // duplicate are kept.
            appDataXmlStore.SetAppData(CommonConstants.favoriteSearchesKeyString, FavoriteSearches);
        }

        /// <summary>
        /// Get search condition formated string.
        /// </summary>
        public string GetSearchConditionFormatedString(SearchCondition searchCondition)
        {
            // This builds the one string format used for history, favourites and featured-sample
            // values, and with the UI culture as the key into MainWindow's two history tables. The section markers
            // always appear in the order C, A, AF, T, L, V. Each list is joined with commas, and
            // an "All" value is blanked, so a section left at its default keeps its marker with
            // nothing after it. Example: text "grid", technologies WPF and WCF, language C#, and
            // every other list at its "All" value gives "C:grid A: AF: T:WPF,WCF L:C# V:".
            // GetSearchConditionFromFormateString and the display-name stripping rely on this
            // layout.
            return string.Format(
                 "C:{0} A:{1} AF:{2} T:{3} L:{4} V:{5}",
                    searchCondition.TxtCondition.Replace(CommonConstants.defaultSearchConditionText, ""),
                    searchCondition.AuthorCondition.Replace(CommonConstants.defaultAllAuthorValue, ""),
                    FormatSearchConditionToString(searchCondition, "AF").Replace(CommonConstants.defaultAllAffiliationValue, "").TrimEnd(),
                    FormatSearchConditionToString(searchCondition, "Tech").Replace(CommonConstants.defaultAllTechonologiesValue, "").TrimEnd(),
                    FormatSearchConditionToString(searchCondition, "Lan").Replace(CommonConstants.defaultAllLanguagesValue, "").TrimEnd(),
                    FormatSearchConditionToString(searchCondition, "Vs").Replace(CommonConstants.defaultAllVsVersionsValue, "").TrimEnd()
                    );
        }

        /// <summary>
        /// The key under which MainWindow caches the results of a condition: its formatted string
        /// and the UI culture.
        /// </summary>
        public string GetSearchCacheKey(SearchCondition searchCondition)
        {
            // Example key: "C:grid A: AF: T:WPF L: V:&UICulture=en-US". The same condition under
            // another UI culture gives a different key and so a separate table entry.
            return GetSearchConditionFormatedString(searchCondition) + "&UICulture=" + CommonConstants.CurrentCultrue.Name;
        }

        /// <summary>
        /// Joins one list with commas. Lists are chosen by type, and any other type means Visual
        /// Studio versions. A null list gives an empty string.
        /// </summary>
        string FormatSearchConditionToString(SearchCondition searchCondition, string formatType)
        {
            string joinedConditions = string.Empty;

            List<string> conditions = formatType == "Lan" ? searchCondition.LanguagesCondition : (formatType == "Tech" ? searchCondition.TechnologiesCondition : (formatType == "AF" ? searchCondition.AffiliationsCondition : searchCondition.VsVersions));

            if (conditions != null)
            {
                foreach (var condition in conditions)
                {
                    joinedConditions += condition + ",";
                }
            }

            // Removes commas at both ends only. Example: ["WPF", "WCF"] builds "WPF,WCF," and
            // returns "WPF,WCF". An empty entry in the middle leaves a double comma.
            return joinedConditions.Trim(new[] { ',' });

        }

        /// <summary>
        /// Get search condition from favorite searches.
        /// </summary>
        public SearchCondition GetSearchConditionFromFavoriteSearches(FavoriteSearchesItem favoriteSearchesItem)
        {
            return GetSearchConditionFromFormateString(favoriteSearchesItem.FavoriteSearchesItemValue);
        }

        /// <summary>
        /// Get search condition from history.
        /// </summary>
        public SearchCondition GetSearchConditionFromHistory(SearchHistory searchHistory)
        {
            return GetSearchConditionFromFormateString(searchHistory.HistoryConditions);
        }

        /// <summary>
        /// Get search condition from formate string.
        /// </summary>
        public SearchCondition GetSearchConditionFromFormateString(string formatedString)
        {

            // Accepts three layouts: with "AF:", the current one; with "A:" but no "AF:"; and with
            // neither. Sections are cut between the first occurrences of each marker, so the text
            // and author must contain none of them. A string lacking "T:", "L:" or "V:" makes
            // Substring throw ArgumentOutOfRangeException.
            SearchCondition searchCondition = new SearchCondition();

            // Greater than zero rather than not -1, because "C:" opens the string at index 0 and
            // every real marker comes after it.
            if (formatedString.IndexOf("AF:") > 0)
            {
                int authorIndex = formatedString.IndexOf("A:");
                searchCondition.TxtCondition = formatedString.Substring(0, authorIndex).Replace("C:", "").Trim();

                int affiliationIndex = formatedString.IndexOf("AF:");
                // Example: "C:grid A:Ann AF: T:WPF,WCF L:C# V:" parses to text "grid", author
                // "Ann", affiliations [""], technologies ["WPF", "WCF"], languages ["C#"],
                // versions [""]. A blank section becomes a list of one empty string, not an empty
                // list.
                searchCondition.AuthorCondition = formatedString.Substring(authorIndex + 2, affiliationIndex - authorIndex - 2).Trim();

                int techIndex = formatedString.IndexOf("T:");
                // Affiliation values are the en-US texts that were formatted in, matched later
                // against AffiliationItemValue.
                string[] AffValueGroup = formatedString.Substring(affiliationIndex + 3, techIndex - affiliationIndex - 3).Trim().Split(new[] { ',' });
                searchCondition.AffiliationsCondition = new List<string>();
                foreach (string value in AffValueGroup)
                {
                    searchCondition.AffiliationsCondition.Add(value);
                }

                int lanIndex = formatedString.IndexOf("L:");
                string[] TechValueGroup = formatedString.Substring(techIndex + "T:".Length, lanIndex - techIndex - "T:".Length).Trim().Split(new[] { ',' });
                searchCondition.TechnologiesCondition = new List<string>();
                foreach (string techValue in TechValueGroup)
                {
                    searchCondition.TechnologiesCondition.Add(techValue);
                }

                int vsIndex = formatedString.IndexOf("V:");
                string[] LanValueGroup = formatedString.Substring(lanIndex + 2, vsIndex - lanIndex - 2).Trim().Split(new[] { ',' });
                searchCondition.LanguagesCondition = new List<string>();
                foreach (string lanValue in LanValueGroup)
                {
                    searchCondition.LanguagesCondition.Add(lanValue);
                }

                string[] VsValueGroup = formatedString.Substring(vsIndex + 2).Trim().Split(new[] { ',' });
                searchCondition.VsVersions = new List<string>();
                foreach (string vsValue in VsValueGroup)
                {
                    searchCondition.VsVersions.Add(vsValue);
                }
				
				// The newest-samples flag is not stored in the string. It is copied from
				// MainWindow at parse time, so the same string can parse differently.
				if (_mainWindow._isSearchNewestSamples)
					searchCondition.IsSearchNewest = true;

            }
            else if (formatedString.IndexOf("A:") > 0)
            {
                int authorIndex = formatedString.IndexOf("A:");
                searchCondition.TxtCondition = formatedString.Substring(0, authorIndex).Replace("C:", "").Trim();

                int techIndex = formatedString.IndexOf("T:");
                searchCondition.AuthorCondition = formatedString.Substring(authorIndex + 2, techIndex - authorIndex - 2).Trim();

                int lanIndex = formatedString.IndexOf("L:");
                string[] TechValueGroup = formatedString.Substring(techIndex + "T:".Length, lanIndex - techIndex - "T:".Length).Trim().Split(new[] { ',' });
                searchCondition.TechnologiesCondition = new List<string>();
                foreach (string techValue in TechValueGroup)
                {
                    searchCondition.TechnologiesCondition.Add(techValue);
                }

                int vsIndex = formatedString.IndexOf("V:");
                string[] LanValueGroup = formatedString.Substring(lanIndex + 2, vsIndex - lanIndex - 2).Trim().Split(new[] { ',' });
                searchCondition.LanguagesCondition = new List<string>();
                foreach (string lanValue in LanValueGroup)
                {
                    searchCondition.LanguagesCondition.Add(lanValue);
                }

                string[] VsValueGroup = formatedString.Substring(vsIndex + 2).Trim().Split(new[] { ',' });
                searchCondition.VsVersions = new List<string>();
                foreach (string vsValue in VsValueGroup)
                {
                    searchCondition.VsVersions.Add(vsValue);
                }
                searchCondition.AffiliationsCondition = new List<string>();
                searchCondition.AffiliationsCondition.Add(CommonConstants.defaultAllAffiliation);
				
				if (_mainWindow._isSearchNewestSamples)
				searchCondition.IsSearchNewest = true;

            }
            else
            {

                // Layout with neither author nor affiliation. Text runs up to "T:", the author is
                // empty and affiliations get the same single default entry.
                int techIndex = formatedString.IndexOf("T:");
                searchCondition.TxtCondition = formatedString.Substring(0, techIndex).Replace("C:", "").Trim();

                int lanIndex = formatedString.IndexOf("L:");
                string[] TechValueGroup = formatedString.Substring(techIndex + "T:".Length, lanIndex - techIndex - "T:".Length).Trim().Split(new[] { ',' });
                searchCondition.TechnologiesCondition = new List<string>();
                foreach (string techValue in TechValueGroup)
                {
                    searchCondition.TechnologiesCondition.Add(techValue);
                }

                int vsIndex = formatedString.IndexOf("V:");
                string[] LanValueGroup = formatedString.Substring(lanIndex + 2, vsIndex - lanIndex - 2).Trim().Split(new[] { ',' });
                searchCondition.LanguagesCondition = new List<string>();
                foreach (string lanValue in LanValueGroup)
                {
                    searchCondition.LanguagesCondition.Add(lanValue);
                }

                string[] VsValueGroup = formatedString.Substring(vsIndex + 2).Trim().Split(new[] { ',' });
                searchCondition.VsVersions = new List<string>();
                foreach (string vsValue in VsValueGroup)
                {
                    searchCondition.VsVersions.Add(vsValue);
                }
                searchCondition.AuthorCondition = string.Empty;
                searchCondition.AffiliationsCondition = new List<string>();
                searchCondition.AffiliationsCondition.Add(CommonConstants.defaultAllAffiliation);
				
				if (_mainWindow._isSearchNewestSamples)
				searchCondition.IsSearchNewest = true;
            }

            return searchCondition;
        }

        private void RemoveSearchConditionFromSettings(SearchHistory searchHistory)
        {
            // String.Replace removes every occurrence of the line together with its CRLF, and the
            // settings are saved at once.
            Settings.Default.searchConditions = Settings.Default.searchConditions.Replace(searchHistory.HistoryConditions + "\r\n", "");
            Settings.Default.Save();
        }

        private void RemoveFavoriteSearchesFromSettings(FavoriteSearchesItem favoriteSearchesItemRemove)
        {
            // Only the XML store is changed. LoadFavoriteSearches has already moved any legacy
            // settings lines into it when the control was built.
            string FavoriteSearchesXml = appDataXmlStore.GetAppData(CommonConstants.favoriteSearchesKeyString).Replace(favoriteSearchesItemRemove.FavoriteSearchesItemValue + "\r\n", "");
            appDataXmlStore.SetAppData(CommonConstants.favoriteSearchesKeyString, FavoriteSearchesXml);
        }

        #endregion AddOrRemoveSettings

        #region Others

        /// <summary>
        /// Sets all eight expanders to the same state, driven by the expand-all toggle.
        /// </summary>
        private void ExpandOrCollapseAllExpander(bool isExpand)
        {
            vsVersionExpander.IsExpanded = isExpand;
            languagesExpander.IsExpanded = isExpand;
            favoriteSearchesExpander.IsExpanded = isExpand;
            affiliationExpander.IsExpanded = isExpand;
            authorExpander.IsExpanded = isExpand;
            featuredSamplesExpander.IsExpanded = isExpand;
            technologiesExpander.IsExpanded = isExpand;
            historyExpander.IsExpanded = isExpand;

        }

        /// <summary>
        /// Load and filter Technologies.
        /// </summary>
        /// <param name="filterText">Filter Text</param>
        private void LoadFilterTechnologies(string filterText)
        {
            // Refills the displayed technology collection with the items from the full list whose
            // label contains the filter text. ToLower on both sides makes the match
            // case-insensitive. Example: "wp" keeps "WPF". An empty filter keeps every item, since
            // every string contains "".
            _conditionDispaly.TechnologiesColletion.Clear();

            foreach (TechnologyItem item in sourceTechnologyCollection)
            {
                if (item.TechnologyItemText.ToLower().Contains(filterText.ToLower()))
                {
                    // The same object is added, so checks made while filtered reach
                    // sourceTechnologyCollection.
                    _conditionDispaly.TechnologiesColletion.Add(item);
                }
            }
        }

        /// <summary>
        /// ResetAllSearchConditionDisplay.
        /// </summary>
        public void ResetAllSearchConditionDisplay(bool IsCalledFromDownloadingButton)
        {
            // Restores the toolbar placeholder, rebuilds the lists with only "All" checked and
            // resets every summary text. The featured-samples list and its summary are both left
            // as they are when the call comes from the downloading button.
            _mainWindow._tooBarControl.conditionTextBox.Text = CommonConstants.defaultSearchConditionText;
            LoadAllQueryCoditions(IsCalledFromDownloadingButton);
            if (!IsCalledFromDownloadingButton)
            {
                _conditionDispaly.FeaturedSamplesDisplayText = ConditionsDisplay.defaultFeaturedSamplesDisplayText;
            }
            _conditionDispaly.VsVersionsDisplayText = ConditionsDisplay.defaultVsVersionsDisplayText;
            _conditionDispaly.AffiliationDisplayText = ConditionsDisplay.defaultAffiliationDisplayText;
            _conditionDispaly.LanguagesConditionDisplayText = ConditionsDisplay.defaultLanguagesConditionDisplayText;
            _conditionDispaly.TechnologiesConditionDisplayText = ConditionsDisplay.defaultTechnologiesConditionDisplayText;
        }

        #endregion Others

        #region Button Events

        /// <summary>
        /// RemoveHistoryCacheFromHashtable.
        /// </summary>
        void RemoveHistoryCacheFromHashtable(SearchCondition searchCondition)
        {
            // Rebuilds the key under the current UI culture, so entries cached under another
            // culture stay. One table is checked with Contains and the other with ContainsKey.
            string conditionStr = GetSearchCacheKey(searchCondition);
            if (MainWindow._searchHistoryHashTable.Contains(conditionStr))
            {
                MainWindow._searchHistoryHashTable.Remove(conditionStr);
            }
            if (MainWindow._searchHistoryForPopularity.ContainsKey(conditionStr))
            {
                MainWindow._searchHistoryForPopularity.Remove(conditionStr);
            }
        }


        private void vsVersionCkBox_Click(object sender, RoutedEventArgs e)
        {
            // Each list's checkbox handler only passes its type name. The affiliation handler uses
            // "Affiliation", the name ReSetAllCheckBox expects.
            ReSetAllCheckBox(sender, "Vs");
        }

        private void languageCkBox_Click(object sender, RoutedEventArgs e)
        {
            ReSetAllCheckBox(sender, "Lan");
        }

        private void technogogyCkBox_Click(object sender, RoutedEventArgs e)
        {
            ReSetAllCheckBox(sender, "Tech");
        }

        private void affiliationCkBox_Click(object sender, RoutedEventArgs e)
        {
            ReSetAllCheckBox(sender, "Affiliation");
        }

        /// <summary>
        /// Starts the search as a history search, then pushes the parsed condition into the UI. It
        /// also seeds both MainWindow tables under the cache key: a null result and a false
        /// popularity flag. An existing entry is kept as it is.
        /// </summary>
        private void historyItemBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border hisBorder = sender as Border;
            _history = hisBorder.DataContext as SearchHistory;
            if (_history != null)
            {
                _mainWindow._searchCaller = SearchCaller.SearchHistoryItem;
                _mainWindow.BeginSearchResults();

                SearchCondition _searchCondition = GetSearchConditionFromHistory(_history);
                ResetAllConditonsCheckBoxAndConditionTextBox(_searchCondition);

                string _conditionStr = GetSearchCacheKey(_searchCondition);
                if (!MainWindow._searchHistoryHashTable.ContainsKey(_conditionStr))
                {
                    MainWindow._searchHistoryHashTable.Add(_conditionStr, null);
                }
                if (!MainWindow._searchHistoryForPopularity.ContainsKey(_conditionStr))
                {
                    MainWindow._searchHistoryForPopularity.Add(_conditionStr, false);
                }

            }
        }

        /// <summary>
        /// Keyboard twin of the click handler above, run only for the Return key.
        /// </summary>
        private void historyItemBorder_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Border hisBorder = sender as Border;
                _history = hisBorder.DataContext as SearchHistory;
                if (_history != null)
                {
                    _mainWindow._searchCaller = SearchCaller.SearchHistoryItem;
                    _mainWindow.BeginSearchResults();

                    SearchCondition _searchCondition = GetSearchConditionFromHistory(_history);
                    ResetAllConditonsCheckBoxAndConditionTextBox(_searchCondition);

                    string _conditionStr = GetSearchCacheKey(_searchCondition);
                    if (!MainWindow._searchHistoryHashTable.ContainsKey(_conditionStr))
                    {
                        MainWindow._searchHistoryHashTable.Add(_conditionStr, null);
                    }
                    if (!MainWindow._searchHistoryForPopularity.ContainsKey(_conditionStr))
                    {
                        MainWindow._searchHistoryForPopularity.Add(_conditionStr, false);
                    }

                }
            }
        }

        private void historyListBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops the surrounding scroll viewer from scrolling the
            // history list to bring a focused or clicked item into view.
            e.Handled = true;
        }

        private void filterTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Refilters on every key release using the trimmed text, so spaces at either end of
            // the box are ignored.
            TextBox filterTextBox = sender as TextBox;
            string filterText = filterTextBox.Text.Trim();
            LoadFilterTechnologies(filterText);
        }

        private void resetAllTgBtn_Click(object sender, RoutedEventArgs e)
        {
            // false rebuilds the featured-samples list too.
            ResetAllSearchConditionDisplay(false);
        }

        private void expandAllTgBtn_Click(object sender, RoutedEventArgs e)
        {
            // A null, indeterminate state counts as unchecked. The tooltip offers the opposite
            // action to the state just reached.
            if (expandAllTgBtn.IsChecked.GetValueOrDefault() && expandAllTgBtn.IsChecked != null)
            {
                expandAllTgBtn.ToolTip = CommonConstants.CurrentResourceManager.GetString("Tooltip_Collapse", CommonConstants.CurrentCultrue);
                ExpandOrCollapseAllExpander(true);
            }
            else
            {
                expandAllTgBtn.ToolTip = CommonConstants.CurrentResourceManager.GetString("Tooltip_Expand", CommonConstants.CurrentCultrue);
                ExpandOrCollapseAllExpander(false);
            }

        }

        private void featuredSamplesRdBox_Click(object sender, RoutedEventArgs e)
        {
            // The featured item's value is a complete condition string. It is parsed and pushed
            // into the UI before the search starts, and the search runs as if the search button
            // had been pressed.
            FrameworkElement element = sender as FrameworkElement;
            FeaturedSamplesItem featuredSamplesItem = element.DataContext as FeaturedSamplesItem;
            string formatStr = featuredSamplesItem.FeaturedSamplesItemValue;
            SearchCondition _searchCondition = GetSearchConditionFromFormateString(formatStr);
            ResetAllConditonsCheckBoxAndConditionTextBox(_searchCondition);
            //begin search
            _mainWindow._searchCaller = SearchCaller.SearchButton;
            _mainWindow.BeginSearchResults();
        }

        private void authorTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Mirrors the typed author into the summary text on every key release. Empty text
            // shows the default author summary.
            _conditionDispaly.AuthorConditionDisplayText = _conditionDispaly.AuthorConditionValueText;

            if (string.IsNullOrEmpty(_conditionDispaly.AuthorConditionValueText))
            {
                _conditionDispaly.AuthorConditionDisplayText = ConditionsDisplay.defaultAuthorDisplayText;
            }
        }

        private void closeHistoryItemBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Removes the row and updates the count first, then deletes the stored line and its
            // cache entries through RemoveHistory.
            Border border = sender as Border;
            SearchHistory history = border.DataContext as SearchHistory;
            _conditionDispaly.HistoryColletion.Remove(history);
            _conditionDispaly.HistoryConditionDisplayText = string.Format("({0})", _conditionDispaly.HistoryColletion.Count);

            //remove the settings line and the caches in hashtable and popularity
            RemoveHistory(history);
        }

        /// <summary>
        /// Same flow as a history click, as a favourite search, but it does not seed the history
        /// tables.
        /// </summary>
        private void favoriteSearchesItemBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Border faviSearchesBorder = sender as Border;
            _favoriteSearches = faviSearchesBorder.DataContext as FavoriteSearchesItem;
            if (_favoriteSearches != null)
            {
                _mainWindow._searchCaller = SearchCaller.SearchFavoriteItem;
                _mainWindow.BeginSearchResults();

                SearchCondition _searchCondition = GetSearchConditionFromFavoriteSearches(_favoriteSearches);
                ResetAllConditonsCheckBoxAndConditionTextBox(_searchCondition);
            }
        }

        private void closeFavoriteSearchesItemBorder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Removes the row, deletes its line from the XML store, then updates the count text.
            Border border = sender as Border;
            FavoriteSearchesItem favoriteSearchesItem = border.DataContext as FavoriteSearchesItem;
            _conditionDispaly.FavoriteSearchesColletion.Remove(favoriteSearchesItem);
            RemoveFavoriteSearchesFromSettings(favoriteSearchesItem);
            _conditionDispaly.FavoriteSearchesConditionDisplayText = string.Format("({0})", _conditionDispaly.FavoriteSearchesColletion.Count);
        }

        private void ListBoxItem_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the preview event handled keeps the right-button press from reaching the
            // list item, so a right-click does not select it.
            e.Handled = true;
        }

        private void featuredSamplesListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ListBox listBox = sender as ListBox;
                // ContainerFromItem returns null with no selected row, and Enter then does nothing.
                ListBoxItem lbi = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;
                if (lbi == null)
                    return;

                // Same as a click on the featured item: parse its value, reset the UI, then
                // search.
                FeaturedSamplesItem featuredSamplesItem = lbi.DataContext as FeaturedSamplesItem;
                string formatStr = featuredSamplesItem.FeaturedSamplesItemValue;
                SearchCondition _searchCondition = GetSearchConditionFromFormateString(formatStr);
                ResetAllConditonsCheckBoxAndConditionTextBox(_searchCondition);
                //begin search
                _mainWindow._searchCaller = SearchCaller.SearchButton;
                _mainWindow.BeginSearchResults();
            }
        }

        private void historyListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ListBox listBox = sender as ListBox;
                // No selected row leaves the container null, and Enter then does nothing.
                ListBoxItem lbi = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;
                if (lbi == null)
                    return;

                // The rest matches the history click path, including seeding both MainWindow
                // tables.
                _history = lbi.DataContext as SearchHistory;
                if (_history != null)
                {
                    _mainWindow._searchCaller = SearchCaller.SearchHistoryItem;
                    _mainWindow.BeginSearchResults();

                    SearchCondition _searchCondition = GetSearchConditionFromHistory(_history);
                    ResetAllConditonsCheckBoxAndConditionTextBox(_searchCondition);

                    string _conditionStr = GetSearchCacheKey(_searchCondition);
                    if (!MainWindow._searchHistoryHashTable.ContainsKey(_conditionStr))
                    {
                        MainWindow._searchHistoryHashTable.Add(_conditionStr, null);
                    }
                    if (!MainWindow._searchHistoryForPopularity.ContainsKey(_conditionStr))
                    {
                        MainWindow._searchHistoryForPopularity.Add(_conditionStr, false);
                    }
                }
            }
        }

        private void favoriteSearchesListBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                ListBox listBox = sender as ListBox;
                // No selected row means no container, and Enter is ignored.
                ListBoxItem lbi = listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem) as ListBoxItem;
                if (lbi == null)
                    return;

                // Same flow as a favourite click, started from the keyboard.
                _favoriteSearches = lbi.DataContext as FavoriteSearchesItem;
                if (_favoriteSearches != null)
                {
                    _mainWindow._searchCaller = SearchCaller.SearchFavoriteItem;
                    _mainWindow.BeginSearchResults();

                    SearchCondition _searchCondition = GetSearchConditionFromFavoriteSearches(_favoriteSearches);
                    ResetAllConditonsCheckBoxAndConditionTextBox(_searchCondition);
                }
            }
        }

        #endregion Button Events

        #region Menu Item Events
        /// <summary>
        /// Favorite Searches Menu Item event.
        /// </summary>
        private void favoriteSearchesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            // The context menu item carries a history entry. Its line is parsed, formatted again,
            // saved as a favourite, and the favourites list is reloaded to show it.
            SearchHistory _history = menuItem.DataContext as SearchHistory;
            SaveFavoriteSearchesIntoSettings(GetSearchConditionFromHistory(_history));
            LoadFavoriteSearches();
        }

        /// <summary>
        /// Favorite btn in status bar.
        /// </summary>
        private void favoriteSearchTogBtn_Click(object sender, RoutedEventArgs e)
        {
            // Saves whatever condition MainWindow reports as current, then reloads the list. An
            // all-default condition is not added.
            SaveFavoriteSearchesIntoSettings(_mainWindow.GetSearchCondition());
            LoadFavoriteSearches();
        }

        #endregion Menu Item Events

    }
}
