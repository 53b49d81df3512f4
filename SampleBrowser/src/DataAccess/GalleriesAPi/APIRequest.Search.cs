/*
 * Runs one page of the gallery's search. It turns SearchParams into a query string, fetches the
 * JSON reply through CGWebClient, and maps each item into SampleItemModel and its nested models.
 * It also sets the shared static hasResult for callers.
 */
namespace SampleBrowser.DataAccess.GalleriesAPi
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Script.Serialization;

    using SampleBrowser.Common;

    public partial class APIRequest
    {
        /// <summary>
        /// One page of the gallery's search. hasResult tells whether the page held any result.
        /// </summary>
        public static List<SampleItemModel> GetResults(SearchParams searchParams)
        {
            // Reset first so that a 404 reply, or an exception, leaves it false.
            hasResult = false;
            // Params that are empty or equal to their "all" value come back null and are filtered
            // out, so no empty "&&" appears. For example, SearchText "wpf" with Author "All
            // Authors" and no Page gives "searchText=wpf&page=1". The search text's "all" value is
            // the placeholder text shown in the box.
            string query = string.Join("&", new[]
            {
                Param("searchText", searchParams.SearchText, CommonConstants.defaultSearchConditionText),
                Param("excludedKeywords", searchParams.ExcludedKeywords, null),
                Param("author", searchParams.Author, CommonConstants.defaultAllAuthorValue),
                Param("vsVersion", searchParams.VsVersion, CommonConstants.defaultAllVsVersionsValue),
                Param("language", searchParams.Languages, CommonConstants.defaultAllLanguagesValue),
                Param("technology", searchParams.Technologies, CommonConstants.defaultAllTechonologiesValue),
                Param("affiliation", searchParams.Affiliation, CommonConstants.defaultAllAffiliationValue),
                Param("page", searchParams.Page ?? "1", null)
            }.Where(p => p != null));

            List<SampleItemModel> samples = new List<SampleItemModel>();
            using (CGWebClient client = new CGWebClient())
            {
                // A 404 comes back as null and gives an empty list; other web errors propagate to
                // the caller.
                string strJson = client.DownloadDataAsString(CommonConstants.GalleryURL + "/galleriesservice/samples?" + query);
                if (strJson == null)
                {
                    return samples;
                }
                // JavaScriptSerializer yields string-keyed dictionaries for objects and arrays for
                // lists; numbers may come as int or decimal, which is why Convert is used below.
                // The reply must carry Items as a list.
                IDictionary page = (IDictionary)new JavaScriptSerializer().DeserializeObject(strJson);
                foreach (IDictionary item in (IEnumerable)page["Items"])
                {
                    // Every field read here must be present in the item, and the dates are parsed
                    // in the current culture.
                    samples.Add(new SampleItemModel()
                    {
                        Name = (string)item["Name"],
                        Title = (string)item["Title"],
                        Summary = (string)item["Summary"],
                        Link = (string)item["Link"],
                        Author = new AuthorModel() { DisplayName = (string)((IDictionary)item["Author"])["DisplayName"], Link = (string)((IDictionary)item["Author"])["Link"] },
                        License = new LicenseModel() { Title = (string)((IDictionary)item["License"])["Title"], Link = (string)((IDictionary)item["License"])["Link"] },
                        Downloads = Convert.ToInt32(item["Downloads"]),
                        Rating = Convert.ToDouble(item["Rating"]),
                        Raters = Convert.ToInt32(item["Raters"]),
                        DatePublished = DateTime.Parse((string)item["DatePublished"]),
                        DateUpdated = DateTime.Parse((string)item["DateUpdated"]),
                        ProgrammingLanguages = Titles(item["ProgrammingLanguages"]).Select(t => new ProgrammingLanguageModel() { Title = t }).ToList(),
                        Technologies = Titles(item["Technologies"]).Select(t => new TechnologyModel() { Title = t }).ToList(),
                        Platforms = Titles(item["Platforms"]).Select(t => new PlatformModel() { Title = t }).ToList(),
                        VisualStudioVersions = Titles(item["VisualStudioVersions"]).Select(t => new VisualStudioVersionModel() { Title = t }).ToList(),
                        Samples = ((IEnumerable)item["Samples"]).Cast<IDictionary>().Select(s => new SamplesModel()
                        {
                            Link = (string)s["Link"],
                            VSIXLink = s.Contains("VSIXLink") ? (string)s["VSIXLink"] : null,
                            // As in the details, the extension id comes from the download link.
                            VSIXID = s.Contains("VSIXLink") ? GetIdFromDownloadLink((string)s["Link"]) : null,
                            Languages = ((IEnumerable)s["Languages"]).Cast<string>().ToList()
                        }).ToList()
                    });
                }
            }
            // Set only after every item parsed, so it is true only when this page held at least
            // one result.
            hasResult = samples.Count > 0;
            return samples;
        }

        /// <summary>
        /// "name=value" URL-encoded, or null when the value is empty or means all.
        /// </summary>
        private static string Param(string name, string value, string allValue)
        {
            // The comparison is exact and case-sensitive, so "all authors" is still sent as a
            // filter. A null allValue never matches a non-empty value.
            if (string.IsNullOrEmpty(value) || value == allValue)
            {
                return null;
            }
            // EscapeDataString encodes spaces and separators, so "wcf|msmq" becomes "wcf%7Cmsmq".
            return name + "=" + Uri.EscapeDataString(value);
        }

        private static IEnumerable<string> Titles(object list)
        {
            // Each entry must be an object with a Title. The sequence is lazy and is read by the
            // ToList calls in GetResults.
            return ((IEnumerable)list).Cast<IDictionary>().Select(t => (string)t["Title"]);
        }
    }
}
