using System;
using System.Collections.Generic;

namespace SampleBrowser.DataAccess.GalleriesAPi
{
    /// <summary>
    /// One request of the gallery's search: each value is one filter; empty or an "all" value
    /// filters nothing.
    /// </summary>
    public class SearchParams
    {
        public string SearchText { get; set; }

        /// <summary>
        /// Words whose samples are left out, joined with "|", such as "wcf|msmq".
        /// </summary>
        public string ExcludedKeywords { get; set; }

        public string Author { get; set; }

        public string VsVersion { get; set; }

        public string Languages { get; set; }

        public string Technologies { get; set; }

        public string Affiliation { get; set; }

        /// <summary>
        /// The page wanted, from "1"; unset asks for the first.
        /// </summary>
        public string Page { get; set; }
    }

    /// <summary>
    /// One result of a gallery search.
    /// </summary>
    public class SampleItemModel
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string Summary { get; set; }

        public string Link { get; set; }

        public AuthorModel Author { get; set; }

        public LicenseModel License { get; set; }

        public int Downloads { get; set; }

        public double Rating { get; set; }

        public int Raters { get; set; }

        public DateTime DatePublished { get; set; }

        public DateTime DateUpdated { get; set; }

        public List<ProgrammingLanguageModel> ProgrammingLanguages { get; set; }

        public List<TechnologyModel> Technologies { get; set; }

        public List<PlatformModel> Platforms { get; set; }

        public List<VisualStudioVersionModel> VisualStudioVersions { get; set; }

        public List<SamplesModel> Samples { get; set; }
    }

    public class AuthorModel
    {
        public string DisplayName { get; set; }

        public string Link { get; set; }
    }

    public class LicenseModel
    {
        public string Title { get; set; }

        public string Link { get; set; }
    }

    public class ProgrammingLanguageModel
    {
        public string Title { get; set; }
    }

    public class TechnologyModel
    {
        public string Title { get; set; }
    }

    public class PlatformModel
    {
        public string Title { get; set; }
    }

    public class VisualStudioVersionModel
    {
        public string Title { get; set; }
    }

    /// <summary>
    /// One downloadable package of a result.
    /// </summary>
    public class SamplesModel
    {
        public string Link { get; set; }

        public string VSIXLink { get; set; }

        public string VSIXID { get; set; }

        public List<string> Languages { get; set; }
    }
}
