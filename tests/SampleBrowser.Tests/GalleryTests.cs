/*
 * Runs APIRequest.GetResults against a local GalleryServer that serves samples.json, two results
 * per page. The server listens on the port taken from CommonConstants.GalleryURL. xUnit creates
 * GalleryFixture once for the class and disposes it after the last test, so all four tests share
 * one server; the test constructor accepts the fixture without storing it. The tests cover paging
 * with the static APIRequest.hasResult flag, field mapping, excluded words and filters, the search
 * box hint, and a search with no match.
 */
using System;
using System.IO;
using System.Linq;
using SampleBrowser.DataAccess.GalleriesAPi;
using Xunit;
using Gallery = GalleryServer.GalleryServer;

namespace SampleBrowser.Tests
{
    /// <summary>
    /// Starts the gallery stand-in where the GalleryURL setting (App.config) points, two results a
    /// page.
    /// </summary>
    public sealed class GalleryFixture : IDisposable
    {
        public GalleryFixture()
        {
            // The port comes from the configured URL so that requests built from GalleryURL reach
            // this server; the data file is read from the test output folder.
            this.Server = new Gallery(new Uri(Common.CommonConstants.GalleryURL).Port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples.json"), 2);
        }

        public Gallery Server { get; private set; }

        public void Dispose()
        {
            this.Server.Dispose();
        }
    }

    /// <summary>
    /// APIRequest.GetResults against the gallery stand-in.
    /// </summary>
    public class GalleryTests : IClassFixture<GalleryFixture>
    {
        public GalleryTests(GalleryFixture gallery)
        {
        }

        [Fact]
        public void ASearchReturnsItsMatchesPageByPageUntilAPageIsEmpty()
        {
            // Three WPF matches at two per page give pages of 2, 1 and 0 results.
            SearchParams search = new SearchParams() { SearchText = "", Technologies = "WPF", Languages = "All Languages", Page = "1" };

            var first = APIRequest.GetResults(search);
            // hasResult is static and reflects only the latest call, so it is checked after each
            // one.
            Assert.True(APIRequest.hasResult);
            search.Page = "2";
            var second = APIRequest.GetResults(search);
            Assert.True(APIRequest.hasResult);
            search.Page = "3";
            var third = APIRequest.GetResults(search);

            // Page 3 lies past the last match, so it comes back empty and hasResult turns false,
            // which is how a caller knows to stop paging.
            Assert.False(APIRequest.hasResult);
            Assert.Empty(third);
            Assert.Equal(2, first.Count);
            Assert.Equal(new[] { "WPF-DataGrid-Grouping-8f3a1c2d", "WPF-MVVM-Commands-2b7e9f10", "WPF-WCF-Duplex-Client-77c1d0ab" },
                first.Concat(second).Select(s => s.Name).ToArray());
            var grid = first[0];
            Assert.Equal("OneCode Team", grid.Author.DisplayName);
            Assert.Equal(new DateTime(2012, 6, 15, 10, 0, 0), grid.DateUpdated);
            // Nested lists in the data map to VisualStudioVersions titles and per-sample
            // Languages. A sample without a VSIX ID yields null, not an empty string.
            Assert.Equal(new[] { "Visual Studio 2010", "Visual Studio 2012" }, grid.VisualStudioVersions.Select(v => v.Title).ToArray());
            Assert.Equal(new[] { "VB.NET" }, grid.Samples[1].Languages.ToArray());
            Assert.Null(grid.Samples[1].VSIXID);
        }

        [Fact]
        public void AnExcludedWordLeavesItsSamplesOutAndFiltersNarrowTheSearch()
        {
            // As Searcher passes "wpf -wcf": the word taken out of the text, into the exclusions.
            var results = APIRequest.GetResults(new SearchParams() { SearchText = "wpf", ExcludedKeywords = "wcf", Page = "1" });
            Assert.Equal(new[] { "WPF-DataGrid-Grouping-8f3a1c2d", "WPF-MVVM-Commands-2b7e9f10" }, results.Select(s => s.Name).ToArray());

            // The filters combine, so only a sample matching the language, the VS version and the
            // affiliation together is returned.
            results = APIRequest.GetResults(new SearchParams() { Languages = "VB", VsVersion = "Visual Studio 2010", Affiliation = "Community", Page = "1" });
            Assert.Equal(new[] { "WinForms-Print-Preview-a5c3e812" }, results.Select(s => s.Name).ToArray());

            var vsix = APIRequest.GetResults(new SearchParams() { Author = "OneCode Team", Technologies = "Windows Azure", Page = "1" }).Single();
            // VSIXID is filled in when the data has one.
            Assert.Equal("Azure-Blob-Upload-4d2e6b90-1031", vsix.Samples[0].VSIXID);
        }

        [Fact]
        public void TheSearchBoxHintSearchesAsAnEmptyText()
        {
            // The toolbar's box holds the hint when it is left empty, and the condition copies it.
            var empty = APIRequest.GetResults(new SearchParams() { SearchText = "", Page = "1" });
            // defaultSearchConditionText must count as no text and give the same names, in the
            // same order, as an empty search.
            var hint = APIRequest.GetResults(new SearchParams() { SearchText = Common.CommonConstants.defaultSearchConditionText, Page = "1" });

            Assert.NotEmpty(empty);
            Assert.Equal(empty.Select(s => s.Name).ToArray(), hint.Select(s => s.Name).ToArray());
        }

        [Fact]
        public void ASearchWithNoMatchReturnsNone()
        {
            var results = APIRequest.GetResults(new SearchParams() { SearchText = "kinect", Page = "1" });

            // When nothing matches, an empty list comes back rather than null, and hasResult is
            // false.
            Assert.Empty(results);
            Assert.False(APIRequest.hasResult);
        }
    }
}
