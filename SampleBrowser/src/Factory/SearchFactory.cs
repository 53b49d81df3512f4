/*
 * Maps a SearchMode to an ISearch implementation: OnlineSearch gets a new Searcher, and every
 * other mode gets null.
 */
using SampleBrowser.DataAccess;
using SampleBrowser.Interfaces;
using SampleBrowser.Models;

namespace SampleBrowser.Factory
{
    public class SearchFactory
    {
        public static ISearch CreateSearchInstance(SearchMode searchMode)
        {
            switch (searchMode)
            { 
                case SearchMode.OnlineSearch:
                    return new Searcher();
                default:
                    return null;
            }
        }
    }
}
