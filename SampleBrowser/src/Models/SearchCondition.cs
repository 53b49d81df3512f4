using System.Collections.Generic;
using SampleBrowser.Common.AsyncController;

namespace SampleBrowser.Models
{
    /// <summary>
    /// What a search asks for. Every list starts empty, the texts start as "".
    /// </summary>
    public class SearchCondition
    {
        public SearchCondition()
        {
            this.TxtCondition = string.Empty;
            this.AuthorCondition = string.Empty;
            this.LanguagesCondition = new List<string>();
            this.VsVersions = new List<string>();
            this.TechnologiesCondition = new List<string>();
            this.AffiliationsCondition = new List<string>();
        }

        public string TxtCondition { get; set; }

        public string AuthorCondition { get; set; }

        public List<string> LanguagesCondition { get; set; }

        public List<string> VsVersions { get; set; }

        public List<string> TechnologiesCondition { get; set; }

        public List<string> AffiliationsCondition { get; set; }

        public bool IsSearchNewest { get; set; }

        /// <summary>
        /// The list that the search worker fills with this condition's results.
        /// </summary>
        public ObservableList<SearchResult> obervableList { get; set; }
    }
}
