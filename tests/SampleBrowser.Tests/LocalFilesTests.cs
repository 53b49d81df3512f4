/*
 * Tests the file-based helpers. RSSReader.ReadFeed parses an RSS 2.0 file, AppDataXmlStore keeps
 * key-value data that a new store instance reads back, and MyZipPackage.UnZip extracts an archive
 * over an existing folder. The feed and zip tests write their files into the temp folder.
 */
using System.IO;
using System.IO.Compression;
using SampleBrowser.LocalStore;
using SampleBrowser.WebDownload;
using Xunit;

namespace SampleBrowser.Tests
{
    /// <summary>
    /// The local files behind the downloads and the filter panel.
    /// </summary>
    public class LocalFilesTests
    {
        [Fact]
        public void ReadFeedListsTheItemsOfAnRssFile()
        {
            string feed = Path.GetTempFileName();
            // The third item has no guid or link, and only the first carries dc:creator, so the
            // reader must tolerate missing elements.
            File.WriteAllText(feed,
                "<?xml version=\"1.0\"?><rss version=\"2.0\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\"><channel><title>News</title>" +
                "<item><guid isPermaLink=\"false\">1</guid><title>First</title><link>http://127.0.0.1/1</link><description>One</description><dc:creator>a</dc:creator></item>" +
                "<item><guid isPermaLink=\"false\">2</guid><title>Second</title><link>http://127.0.0.1/2</link><description>Two</description></item>" +
                "<item><title>Third</title><description><![CDATA[<p>Three & more</p>]]></description></item>" +
                "</channel></rss>");

            var items = RSSReader.RSSReader.ReadFeed(feed);

            Assert.Equal(3, items.Count);
            Assert.Equal("First", items[0].Title);
            Assert.Equal("http://127.0.0.1/2", items[1].Link);
            Assert.Equal("Two", items[1].Description);
            // Items from one channel share a ChannelId.
            Assert.Equal(items[0].ChannelId, items[1].ChannelId);
            // A description wrapped in CDATA, as many feeds send it, keeps its text.
            Assert.Equal("<p>Three & more</p>", items[2].Description);
        }

        [Fact]
        public void AppDataKeepsOneValuePerKey()
        {
            AppDataXmlStore store = new AppDataXmlStore();
            // A missing key yields string.Empty rather than null or an exception.
            Assert.Equal(string.Empty, store.GetAppData("Tests.Missing"));

            store.SetAppData("Tests.Key", "first");
            store.SetAppData("Tests.Other", "other");
            // Setting an existing key replaces its value instead of adding a second entry.
            store.SetAppData("Tests.Key", "second");

            Assert.Equal("second", store.GetAppData("Tests.Key"));
            // A fresh instance reads the value, so SetAppData writes to storage that instances
            // share.
            Assert.Equal("other", new AppDataXmlStore().GetAppData("Tests.Other"));
        }

        [Fact]
        public void UnZipExtractsFoldersAndReplacesFiles()
        {
            string zip = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // This explicit directory entry, ending in a slash, checks that UnZip creates
                // folders rather than writing an empty file named C#.
                archive.CreateEntry("C#/");
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry("C#/Sample/Sample.sln").Open()))
                {
                    writer.Write("solution");
                }
            }
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A file with different content sits where the archive's file will land, so the
            // assertion proves the extracted file overwrites it instead of failing.
            Directory.CreateDirectory(Path.Combine(folder, "C#", "Sample"));
            File.WriteAllText(Path.Combine(folder, "C#", "Sample", "Sample.sln"), "old");

            MyZipPackage.UnZip(zip, folder);

            Assert.Equal("solution", File.ReadAllText(Path.Combine(folder, "C#", "Sample", "Sample.sln")));
        }
    }
}
