using SampleBrowser.Models;

namespace SampleBrowser.Interfaces
{
    /// <summary>
    /// What the package hands to the tool window's content, and the search it starts there.
    /// </summary>
    public interface IBrowserToolWindow
    {
        float CurrentVSVersion { get; set; }

        string DevenvPath { get; set; }

        string CurrentVSLanguage { get; set; }

        bool SupportSampleVSIX { get; set; }

        void SearchFromEditor(SearchCondition searchCondition);
    }

    /// <summary>
    /// A search of samples; SearchFactory makes one by SearchMode.
    /// </summary>
    public interface ISearch
    {
    }
}
