/*
 * Turns search conditions into paged gallery API queries and turns each returned sample into a
 * SearchResult that carries its local download and update state. BeginSearch is a lazy iterator
 * over every combination of Visual Studio version, language, technology and affiliation. For each
 * combination it requests pages until the API reports no result or the shared
 * MainWindow._searchStatus leaves IsSearching. BeginSearchByName runs the same conversion while
 * the status is IsLoadingFavoriteSamples and returns the first usable sample. Local state comes
 * from the Visual Studio extension manager for VSIX samples, or otherwise from a SampleXMLStore of
 * downloaded samples; NavigateWindow._naviWindow.CurrentVSVersion chooses between them. Cancelling
 * works by changing the shared status, which the loops read between pages and between samples.
 */
using SampleBrowser.Common;
using SampleBrowser.DataAccess.GalleriesAPi;
using SampleBrowser.Interfaces;
using SampleBrowser.LocalStore;
using SampleBrowser.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace SampleBrowser.DataAccess
{
    /// <summary>
    /// Sample Searcher.
    /// </summary>
    public class Searcher :ISearch
    {
        public delegate void CancelSearchEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised when BeginSearch has been enumerated to its end while the status is IsCanceling,
        /// so a listener can finish the cancel after the last result has been handed out.
        /// </summary>
        public event CancelSearchEventHandler CancelSearchEvent;

        #region Search

        /// <summary>
        /// Search the Samples.
        /// </summary>
        public ObservableCollection<SearchResult> Search(SearchCondition searchCondition)
        {
                return null;
        }

        /// <summary>
        /// Search sample one by one.
        /// </summary>
        public IEnumerable<SearchResult> BeginSearch(SearchCondition searchCondition)
        {
            // The method is an iterator, so nothing is requested until the caller enumerates it.
            // The status update at the bottom runs only if the caller enumerates to the end. If
            // any of the four condition lists is empty, the nested loops do nothing and only that
            // closing status update runs.
            SearchResult sr = null;
            SearchParams searchParams = new SearchParams();

            // Picks out words written with a leading hyphen, at the start of the text or after
            // whitespace, as excluded keywords. A hyphen inside a word, as in multi-tenant, does
            // not match. Example: "azure -wcf -msmq blob" yields the two matches " -wcf" and "
            // -msmq".
            Regex rg = new Regex(@"(\s|\A)-(?<excludedkeyword>\w+)", RegexOptions.Compiled);
            string excludedKeywords = string.Empty;
            foreach (Match match in rg.Matches(searchCondition.TxtCondition))
            {
                // Joins the excluded words with a pipe, with no leading separator, so the example
                // above gives "wcf|msmq".
                if (string.IsNullOrEmpty(excludedKeywords))
                    excludedKeywords = match.Groups["excludedkeyword"].Value;
                else
                    excludedKeywords += "|" + match.Groups["excludedkeyword"].Value;
            }

            // Each match is removed together with the whitespace in front of it, so the example
            // leaves "azure blob" as the search text.
            searchParams.SearchText = rg.Replace(searchCondition.TxtCondition, "");
            searchParams.ExcludedKeywords = excludedKeywords;
            searchParams.Author = searchCondition.AuthorCondition;
            // A single SearchParams object is reused and changed through the nested loops, so each
            // request carries the current combination. Two versions, one language, three
            // technologies and one affiliation make six separately paged queries.
            foreach (string vsVersion in searchCondition.VsVersions)
            {
                searchParams.VsVersion = vsVersion;
                foreach (string language in searchCondition.LanguagesCondition)
                {
                    searchParams.Languages = language;
                    foreach (string technology in searchCondition.TechnologiesCondition)
                    {
                        searchParams.Technologies = technology;
                        foreach (string affiliation in searchCondition.AffiliationsCondition)
                        {
                            searchParams.Affiliation = affiliation;
                            // Page and score restart for every affiliation pass, so scores rank
                            // results only within one combination: the first three results yielded
                            // there get 0, -1 and -2.
                            int page = 0;
                            float score = 0;
                            // The shared status is read before each page request. A change made
                            // elsewhere stops paging once the current page has been walked.
                            while (MainWindow._searchStatus == SearchStatus.IsSearching)
                            {
                                page++;
                                searchParams.Page = page.ToString();
                                List<SampleItemModel> samples = APIRequest.GetResults(searchParams);
                                // GetResults reports the end of paging through the static
                                // hasResult flag, not through the list it returns.
                                if (!APIRequest.hasResult)
                                    break;
                                foreach (SampleItemModel sample in samples)
                                {
                                    // Checked again for each sample so that a cancel takes effect
                                    // in the middle of a page. The rest of the page is passed over
                                    // without yielding, and the while loop then exits.
                                    if (MainWindow._searchStatus == SearchStatus.IsSearching)
                                    {
                                        // These two samples are dropped by name before any
                                        // conversion.
                                        if (sample.Name == "Relayed-Messaging-Windows-0d2cede3" || sample.Name == "Brokered-Messaging-MSMQ-a31c6644")
                                            continue;
                                        sr = new SearchResult();
                                        sr.Title = sample.Title;
                                        sr.Name = sample.Name;
                                        sr.Summary = sample.Summary;
                                        sr.ProgrammingLanguages = new List<string>();
                                        foreach (ProgrammingLanguageModel programmingLanguage in sample.ProgrammingLanguages)
                                        {
                                            sr.ProgrammingLanguages.Add(programmingLanguage.Title);
                                        }
                                        sr.Technologies = new List<string>();
                                        foreach (TechnologyModel technologies in sample.Technologies)
                                        {
                                            sr.Technologies.Add(technologies.Title);
                                        }
                                        sr.Platforms = new List<string>();
                                        foreach (PlatformModel platform in sample.Platforms)
                                        {
                                            sr.Platforms.Add(platform.Title);
                                        }
                                        // Samples that list no Visual Studio version are skipped
                                        // at this point. The result built so far is discarded, and
                                        // VsVersions[0] is guaranteed to exist when
                                        // SamplesLocation is built below.
                                        if (sample.VisualStudioVersions.Count == 0)
                                            continue;
                                        sr.VsVersions = new List<string>();
                                        foreach (VisualStudioVersionModel version in sample.VisualStudioVersions)
                                        {
                                            sr.VsVersions.Add(version.Title);
                                        }
                                        sr.Author = new SampleAuthor()
                                        {
                                            Link = sample.Author.Link,
                                            DisplayName = sample.Author.DisplayName
                                        };
                                        sr.Link = sample.Link;
                                        sr.Downloads = sample.Downloads;
                                        sr.PublishDate = sample.DatePublished;
                                        sr.UpdateDate = sample.DateUpdated;
                                        sr.Downloads = sample.Downloads;
                                        sr.Rating = sample.Rating;
                                        sr.Raters = sample.Raters;
                                        sr.License = new SampleLicense()
                                        {
                                            Link = sample.License.Link,
                                            Title = sample.License.Title
                                        };
                                        sr.Samples = new List<Sample>();

                                        SampleXMLStore sampleXMLStore;
                                        // Visual Studio 11.0 and later read the downloaded-sample
                                        // catalogue from a fixed path; earlier versions read it
                                        // from the configured download location. The store is
                                        // opened again for every sample, and a null store just
                                        // leaves downloadedSampleResult null.
                                        if (NavigateWindow._naviWindow.CurrentVSVersion >= 11.0)
                                        {
                                            sampleXMLStore = SampleXMLStore.Open(CommonConstants.SamplesXMLDev11Path);
                                        }
                                        else
                                            sampleXMLStore=SampleXMLStore.Open(Properties.Settings.Default.DownloadLocation);
                                        SearchResult downloadedSampleResult = null;
                                        if (sampleXMLStore != null)
                                        {
                                            downloadedSampleResult = sampleXMLStore.GetSearchResult(sr.Name);
                                        }

                                        bool isUpdateSampleSetAvailable = false;
                                        // Each entry of sample.Samples is one language variant. It
                                        // becomes a Sample linked to its parent result and is set
                                        // up with a visibility, a download status and an update
                                        // flag.
                                        foreach (SamplesModel s in sample.Samples)
                                        {
                                            Sample item = new Sample(sr);
                                            item.DownloadLink = s.Link;
                                            item.VSIXLink = s.VSIXLink;
                                            item.VSIXID = s.VSIXID;
                                            item.Languages = new List<string>();
                                            // Every language is recorded. Once IsDisplay is
                                            // Visible, further languages are only added and not
                                            // tested, so a variant is shown if any one of its
                                            // languages matches the conditions.
                                            foreach (string sampleLanguage in s.Languages)
                                            {
                                                item.Languages.Add(sampleLanguage);
                                                if (item.IsDisplay == Visibility.Visible)
                                                    continue;
                                                // A language string may list several languages
                                                // separated by commas. Example: with conditions
                                                // {"C#"}, the string "VB.NET,C#" is tested as "VB"
                                                // (no match, so Collapsed) and then as "C#" (match,
                                                // so Visible and stop). An empty condition or the
                                                // all-languages value matches every language.
                                                string[] langStrings = sampleLanguage.Replace("VB.NET","VB").Split(',');
                                                foreach (string langString in langStrings)
                                                {
                                                    if (searchCondition.LanguagesCondition.Contains("") || searchCondition.LanguagesCondition.Contains(CommonConstants.defaultAllLanguagesValue) || searchCondition.LanguagesCondition.Contains(langString))
                                                    {
                                                        item.IsDisplay = Visibility.Visible;
                                                        break;
                                                    }
                                                    else
                                                        item.IsDisplay = Visibility.Collapsed;
                                                }
                                            }

                                            item.Languages.Sort();
                                            // Builds the key used to match this variant to a local
                                            // entry. Languages ["VB.NET","C#"] sort to
                                            // "C#","VB.NET" and join to "C#,VB".
                                            string itemLanguages = String.Join(",", item.Languages).Replace("VB.NET","VB");

                                            // VSIX variants on Visual Studio 11.0 or later take
                                            // their status from the extension manager rather than
                                            // from the XML store. When there is no VSIX date, the
                                            // online date is used, so the difference is zero and
                                            // no update is reported.
                                            if (NavigateWindow._naviWindow.CurrentVSVersion >= 11.0 && !string.IsNullOrEmpty(item.VSIXLink))
                                            {
                                                item.DownloadStatus = IsInstalledVSIXID(item.VSIXID);
                                                DateTime? vsixLastUpdateDate = Sample.VSIXLastUpdateDate(item.VSIXID);
                                                if (vsixLastUpdateDate.HasValue)
                                                {
                                                    item.LastUpdateDate = vsixLastUpdateDate.Value;
                                                }
                                                else
                                                    item.LastUpdateDate = sr.UpdateDate;

                                                // An update is flagged only when the online date is
                                                // more than one day newer. A gap of 36 hours gives
                                                // 1.5 days and sets the flag; a gap of 20 hours does
                                                // not.
                                                item.UpdateAvailable = (sr.UpdateDate - item.LastUpdateDate).TotalDays > 1;
                                            }
                                            else
                                            {
                                                // Non-VSIX variants count as downloaded only when a
                                                // local entry has exactly the same sorted language
                                                // list. The local side is joined without the VB.NET
                                                // replacement, so the keys must agree as stored.
                                                if (downloadedSampleResult != null)
                                                {
                                                    // The loop does not stop at the first match, so the
                                                    // last local entry with the same key wins. Sorting
                                                    // also reorders the stored entry's own Languages
                                                    // list.
                                                    foreach (Sample downloadedSample in downloadedSampleResult.Samples)
                                                    {
                                                        downloadedSample.Languages.Sort();
                                                        string downloadedSampleLanguages = String.Join(",", downloadedSample.Languages);
                                                        if (itemLanguages == downloadedSampleLanguages)
                                                        {
                                                            item.EntryFile = downloadedSample.EntryFile;
                                                            item.DownloadStatus = SampleDownloadStatus.Downloaded;
                                                            item.LastUpdateDate = downloadedSample.LastUpdateDate;
                                                            item.UpdateAvailable = (sr.UpdateDate - item.LastUpdateDate).TotalDays > 1;
                                                        }
                                                    }
                                                }
                                            }
                                            // The set-level update flag becomes true if any
                                            // variant, visible or collapsed, has an update.
                                            if (item.UpdateAvailable)
                                            {
                                                isUpdateSampleSetAvailable = true;
                                            }

                                            sr.Samples.Add(item);
                                        }
                                        sr.UpdateAvailable = isUpdateSampleSetAvailable;

                                        // The result starts as Downloaded and becomes
                                        // NotDownloaded at the first visible variant that is not
                                        // downloaded. The loop stops there, so the counts and
                                        // update flags stop at that point too.
                                        sr.DownloadStatus = SampleDownloadStatus.Downloaded;
                                        foreach (Sample s in sr.Samples)
                                        {
                                            if (s.IsDisplay == Visibility.Visible && s.DownloadStatus == SampleDownloadStatus.NotDownloaded)
                                            {
                                                sr.DownloadStatus = SampleDownloadStatus.NotDownloaded;
                                                break;
                                            }
                                            // Only visible, downloaded variants are counted;
                                            // collapsed variants never add to the counts.
                                            if (s.IsDisplay == Visibility.Visible && s.DownloadStatus == SampleDownloadStatus.Downloaded)
                                            {
                                                sr.DownloadedSamplesCount += 1;
                                                sr.CanceledSamplesCount += 1;
                                            }
                                            if (s.UpdateAvailable)
                                            {
                                                sr.UpdateAvailable = s.UpdateAvailable;
                                            }
                                        }
                                        // Example: three variants, all visible and downloaded,
                                        // give a count of 3, which equals Samples.Count. If one
                                        // variant is collapsed the count is 2, and the status
                                        // stays whatever the loop above left it at.
                                        if (sr.DownloadedSamplesCount == sr.Samples.Count)
                                        {
                                            sr.DownloadStatus = SampleDownloadStatus.Downloaded;
                                        }

                                        // The local folder is the download location, then the
                                        // first listed Visual Studio version, then the sample
                                        // name, for example DownloadLocation\Visual Studio
                                        // 2010\SampleName.
                                        sr.SamplesLocation = System.IO.Path.Combine(Properties.Settings.Default.DownloadLocation, sr.VsVersions[0], sr.Name);
                                        sr.Score = score;
                                        score--;
                                        // Control returns to the consumer here for each result.
                                        // The status checks above run again only when the consumer
                                        // asks for the next result.
                                        yield return sr;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Reached only after every combination has been walked. A search that is still running
            // is marked End, while a pending cancel is completed by raising CancelSearchEvent.
            if (MainWindow._searchStatus == SearchStatus.IsSearching)
                MainWindow._searchStatus = SearchStatus.End;
            else if (MainWindow._searchStatus == SearchStatus.IsCanceling)
                CancelSearchEvent(this, null);
        }

        /// <summary>
        /// Returns the first usable sample for the name, or null if the status changes or nothing
        /// is found. Pages are requested from 1 upward and the languages are not filtered.
        /// </summary>
        public SearchResult BeginSearchByName(string sampleName)
        {
            // Excluded keywords are parsed from the name exactly as in BeginSearch. No version,
            // language, technology, author or affiliation is assigned, so each request carries
            // only text, exclusions and page.
            SearchParams searchParams = new SearchParams();

            Regex rg = new Regex(@"(\s|\A)-(?<excludedkeyword>\w+)", RegexOptions.Compiled);
            string excludedKeywords = string.Empty;
            foreach (Match match in rg.Matches(sampleName))
            {
                if (string.IsNullOrEmpty(excludedKeywords))
                    excludedKeywords = match.Groups["excludedkeyword"].Value;
                else
                    excludedKeywords += "|" + match.Groups["excludedkeyword"].Value;
            }

            searchParams.SearchText = rg.Replace(sampleName, "");
            searchParams.ExcludedKeywords = excludedKeywords;
            
            SearchResult sr = null;
            int page = 0;
            float score = 0;
            // Runs only while the status is IsLoadingFavoriteSamples and, unlike BeginSearch,
            // never changes the status itself. Here an empty page also ends the loop, besides the
            // hasResult flag.
            while (MainWindow._searchStatus == SearchStatus.IsLoadingFavoriteSamples)
            {
                page++;
                searchParams.Page = page.ToString();
                List<SampleItemModel> samples = APIRequest.GetResults(searchParams);
                if (!APIRequest.hasResult)
                    break;
                if (samples.Count == 0)
                    break;
                foreach (SampleItemModel sample in samples)
                {
                    // A status change between samples makes the rest of the page be passed over,
                    // and the loop then exits with null.
                    if (MainWindow._searchStatus == SearchStatus.IsLoadingFavoriteSamples)
                    {
                        if (sample.Name == "Relayed-Messaging-Windows-0d2cede3" || sample.Name == "Brokered-Messaging-MSMQ-a31c6644")
                            continue;
                        sr = new SearchResult();
                        sr.Title = sample.Title;
                        sr.Name = sample.Name;
                        sr.Summary = sample.Summary;
                        sr.ProgrammingLanguages = new List<string>();
                        foreach (ProgrammingLanguageModel programmingLanguage in sample.ProgrammingLanguages)
                        {
                            sr.ProgrammingLanguages.Add(programmingLanguage.Title);
                        }
                        sr.Technologies = new List<string>();
                        foreach (TechnologyModel technologies in sample.Technologies)
                        {
                            sr.Technologies.Add(technologies.Title);
                        }
                        sr.Platforms = new List<string>();
                        foreach (PlatformModel platform in sample.Platforms)
                        {
                            sr.Platforms.Add(platform.Title);
                        }
                        // As in BeginSearch, a sample with no versions is passed over, and the
                        // next one in the page is tried instead.
                        if (sample.VisualStudioVersions.Count == 0)
                            continue;
                        sr.VsVersions = new List<string>();
                        foreach (VisualStudioVersionModel version in sample.VisualStudioVersions)
                        {
                            sr.VsVersions.Add(version.Title);
                        }
                        sr.Author = new SampleAuthor()
                        {
                            Link = sample.Author.Link,
                            DisplayName = sample.Author.DisplayName
                        };
                        sr.Link = sample.Link;
                        sr.Downloads = sample.Downloads;
                        sr.PublishDate = sample.DatePublished;
                        sr.UpdateDate = sample.DateUpdated;
                        sr.Downloads = sample.Downloads;
                        sr.Rating = sample.Rating;
                        sr.Raters = sample.Raters;
                        sr.License = new SampleLicense()
                        {
                            Link = sample.License.Link,
                            Title = sample.License.Title
                        };
                        sr.Samples = new List<Sample>();

                        SampleXMLStore sampleXMLStore;
                        if (NavigateWindow._naviWindow.CurrentVSVersion >= 11.0)
                        {
                            sampleXMLStore = SampleXMLStore.Open(CommonConstants.SamplesXMLDev11Path);
                        }
                        else
                            sampleXMLStore = SampleXMLStore.Open(Properties.Settings.Default.DownloadLocation);
                        SearchResult downloadedSampleResult = null;
                        if (sampleXMLStore != null)
                        {
                            downloadedSampleResult = sampleXMLStore.GetSearchResult(sr.Name);
                        }

                        bool isUpdateSampleSetAvailable = false;
                        foreach (SamplesModel s in sample.Samples)
                        {
                            Sample item = new Sample(sr);
                            item.DownloadLink = s.Link;
                            item.VSIXLink = s.VSIXLink;
                            item.VSIXID = s.VSIXID;
                            item.Languages = new List<string>();
                            foreach (string language in s.Languages)
                            {
                                item.Languages.Add(language);
                            }
                            // Every variant is made visible without any language test, so all of
                            // them count toward DownloadStatus and DownloadedSamplesCount below.
                            item.IsDisplay = Visibility.Visible;

                            item.Languages.Sort();
                            // Builds the matching key the same way as BeginSearch, for example
                            // "C#,VB".
                            string itemLanguages = String.Join(",", item.Languages).Replace("VB.NET", "VB");

                            // Uses the same split between VSIX and local store and the same
                            // one-day update rule as BeginSearch.
                            if (NavigateWindow._naviWindow.CurrentVSVersion >= 11.0 && !string.IsNullOrEmpty(item.VSIXLink))
                            {
                                item.DownloadStatus = IsInstalledVSIXID(item.VSIXID);
                                DateTime? vsixLastUpdateDate = Sample.VSIXLastUpdateDate(item.VSIXID);
                                if (vsixLastUpdateDate.HasValue)
                                {
                                    item.LastUpdateDate = vsixLastUpdateDate.Value;
                                }
                                else
                                    item.LastUpdateDate = sr.UpdateDate;

                                item.UpdateAvailable = (sr.UpdateDate - item.LastUpdateDate).TotalDays > 1;
                            }
                            else
                            {
                                if (downloadedSampleResult != null)
                                {
                                    foreach (Sample downloadedSample in downloadedSampleResult.Samples)
                                    {
                                        downloadedSample.Languages.Sort();
                                        string downloadedSampleLanguages = String.Join(",", downloadedSample.Languages);
                                        if (itemLanguages == downloadedSampleLanguages)
                                        {
                                            item.EntryFile = downloadedSample.EntryFile;
                                            item.DownloadStatus = SampleDownloadStatus.Downloaded;
                                            item.LastUpdateDate = downloadedSample.LastUpdateDate;
                                            item.UpdateAvailable = (sr.UpdateDate - item.LastUpdateDate).TotalDays > 1;
                                        }
                                    }
                                }
                            }
                            if (item.UpdateAvailable)
                            {
                                isUpdateSampleSetAvailable = true;
                            }

                            sr.Samples.Add(item);
                        }
                        sr.UpdateAvailable = isUpdateSampleSetAvailable;

                        sr.DownloadStatus = SampleDownloadStatus.Downloaded;
                        // The aggregation is the same as in BeginSearch. Because every variant is
                        // visible here, one variant that is not downloaded makes the whole result
                        // NotDownloaded.
                        foreach (Sample s in sr.Samples)
                        {
                            if (s.IsDisplay == Visibility.Visible && s.DownloadStatus == SampleDownloadStatus.NotDownloaded)
                            {
                                sr.DownloadStatus = SampleDownloadStatus.NotDownloaded;
                                break;
                            }
                            if (s.IsDisplay == Visibility.Visible && s.DownloadStatus == SampleDownloadStatus.Downloaded)
                            {
                                sr.DownloadedSamplesCount += 1;
                                sr.CanceledSamplesCount += 1;
                            }
                            if (s.UpdateAvailable)
                            {
                                sr.UpdateAvailable = s.UpdateAvailable;
                            }
                        }
                        if (sr.DownloadedSamplesCount == sr.Samples.Count)
                        {
                            sr.DownloadStatus = SampleDownloadStatus.Downloaded;
                        }

                        sr.SamplesLocation = System.IO.Path.Combine(Properties.Settings.Default.DownloadLocation, sr.VsVersions[0], sr.Name);
                        // The score is always 0 here, because the method returns on its first
                        // usable sample.
                        sr.Score = score;
                        score--;
                        return sr;
                    }
                }
            }
            // A result skipped for having no versions is left half filled in sr: none was usable.
            return null;
        }
        #endregion

        #region Lazy Loading


        /// <summary>
        /// Fetches the full details of one result by name directly from the API; no local download
        /// or update state is added.
        /// </summary>
        public SearchResult SearchSingleSearchResultDetails(string srName)
        {
            return APIRequest.GetSingleResultDetails(srName);
        }
        #endregion


        /// <summary>
        /// Asks the Visual Studio extension manager whether the VSIX ID is installed.
        /// NotInstalledException means NotDownloaded and a successful lookup means Downloaded,
        /// while any other exception reaches the caller.
        /// </summary>
        public SampleDownloadStatus IsInstalledVSIXID(string id)
        {
            try
            {
                Microsoft.VisualStudio.ExtensionManager.IInstalledExtension extension = CommonConstants.ExtensionManager.GetInstalledExtension(id);
            }
            catch (Microsoft.VisualStudio.ExtensionManager.NotInstalledException)
            {
                return SampleDownloadStatus.NotDownloaded;
            }
            return SampleDownloadStatus.Downloaded;
        }
    }
}
