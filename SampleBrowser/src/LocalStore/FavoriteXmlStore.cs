/*
 * Stores favorite samples as CodeSample elements under a Favorites root in FavoriteSamples.xml,
 * inside the roaming application data folder. The class is itself the XmlDocument, and Open is the
 * only way to get one. Open caches the document per file path, so later callers share one instance
 * and its in-memory edits. AddSearchResultElementToXML replaces any entry with the same Name,
 * writes the result's fields and its sample packages, and then saves to FilePath.
 * RemoveSearchResultFromXml changes only memory, so the removal reaches disk with the next save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using SampleBrowser.Models;

using System.Linq;
using SampleBrowser.Properties;

namespace SampleBrowser.LocalStore
{
    public class FavoriteXmlStore : XmlDocument
    {
        static string sampleBrowserDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SampleBrowser");
        static string favoriteXmlPath = Path.Combine(sampleBrowserDirectoryPath, "FavoriteSamples.xml");


        /// <summary>
        /// A private constructor means every instance comes from Open, which sets FilePath and
        /// registers the instance in the cache.
        /// </summary>
        private FavoriteXmlStore() { }
        internal static FavoriteXmlStore Open()
        {
            if (string.IsNullOrEmpty(sampleBrowserDirectoryPath))
            {
                return null;
            }
            else
            {
                if (!Directory.Exists(sampleBrowserDirectoryPath))
                {
                    Directory.CreateDirectory(sampleBrowserDirectoryPath);
                }

                string filename = favoriteXmlPath;

                FavoriteXmlStore doc = null;
                // On the first call the file is loaded, or it is created with an empty Favorites
                // root and saved, so the file exists after Open returns.
                if (!cache.ContainsKey(filename))
                {
                    doc = new FavoriteXmlStore();
                    if (File.Exists(filename))
                    {
                        doc.Load(filename);
                    }
                    else
                    {
                        XmlElement settingsElement = doc.CreateElement("Favorites");
                        doc.AppendChild(settingsElement);
                        doc.Save(filename);
                    }
                    // FilePath is set before caching because AddSearchResultElementToXML saves to
                    // it.
                    doc.FilePath = filename;
                    cache.Add(filename, doc);
                }
                else
                {
                    doc = cache[filename];
                }
                return doc;
            }
        }


        /// <summary>
        /// Holds one document per file path for the life of the process. The path is fixed, so this
        /// has at most one entry.
        /// </summary>
        static Dictionary<string, FavoriteXmlStore> cache = new Dictionary<string, FavoriteXmlStore>();


        string filePath;
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public void AddSearchResultElementToXML(SearchResult searchResult)
        {
            // Removing an existing entry first keeps Name unique. The replacement is appended at
            // the end of Favorites, not in the old position.
            XmlElement searchResultElement = GetSearchResultXMLElement(searchResult.Name);

            if (searchResultElement != null)
            {
                RemoveSearchResultFromXml(searchResult);
            }

            searchResultElement = CreateElement("CodeSample");
            SelectSingleNode("Favorites").AppendChild(searchResultElement);

            searchResultElement.SetAttribute("Name", searchResult.Name);
            searchResultElement.SetAttribute("Title", searchResult.Title);
            // Only the first Visual Studio version is stored, so VsVersions needs at least one
            // element.
            searchResultElement.SetAttribute("Supports", searchResult.VsVersions[0]);
            // DateTime.MinValue means no date and is stored as empty. Other dates are formatted in
            // the current culture's short date pattern.
            searchResultElement.SetAttribute("LastUpdated", searchResult.UpdateDate == DateTime.MinValue ? string.Empty : searchResult.UpdateDate.ToShortDateString());
            searchResultElement.SetAttribute("GallertURL", searchResult.Link);

            XmlNode programmingLanguagesNode = CreateElement("ProgrammingLanguages");
            searchResultElement.AppendChild(programmingLanguagesNode);
            foreach (string proggingLanguage in searchResult.ProgrammingLanguages)
            {
                XmlNode programmingLanguageNode = CreateElement("ProgrammingLanguage");
                programmingLanguageNode.InnerText = proggingLanguage;
                programmingLanguagesNode.AppendChild(programmingLanguageNode);
            }

            XmlNode platformsNode = CreateElement("Platforms");
            searchResultElement.AppendChild(platformsNode);
            foreach (string platform in searchResult.Platforms)
            {
                XmlNode platformNode = CreateElement("Platform");
                platformNode.InnerText = platform;
                platformsNode.AppendChild(platformNode);
            }

            XmlNode summaryNode = CreateElement("Summary");
            summaryNode.InnerText = searchResult.Summary;
            searchResultElement.AppendChild(summaryNode);

            XmlNode technologiesNode = CreateElement("Technologies");
            searchResultElement.AppendChild(technologiesNode);
            foreach (string technology in searchResult.Technologies)
            {
                XmlNode technologyNode = CreateElement("Technology");
                technologyNode.InnerText = technology;
                technologiesNode.AppendChild(technologyNode);
            }

            XmlNode samplePackages = CreateElement("SamplePackages");
            searchResultElement.AppendChild(samplePackages);
            foreach (Sample sample in searchResult.Samples)
            {
                AddSampleElementToXml(sample, samplePackages);
            }

            // Save writes the whole document, so earlier in-memory removals are persisted here
            // too.
            Save(FilePath);
        }

        void AddSampleElementToXml(Sample sample, XmlNode samplePackages)
        {
            XmlElement samplePackage = CreateElement("SamplePackage");
            samplePackage.SetAttribute("LastUpdated", sample.LastUpdateDate.ToShortDateString());
            samplePackage.SetAttribute("DownloadLink", sample.DownloadLink);

            // Sorting changes sample.Languages in place and gives a stable order. For example,
            // ["VB.NET", "C#"] becomes "C#,VB" after the join and the Replace.
            sample.Languages.Sort();
            string langString = string.Join(",", sample.Languages).Replace("VB.NET", "VB");
            samplePackage.SetAttribute("ProgrammingLanguage", langString);

            // langString is also the last folder name of the download path, so its format has to
            // match the folders on disk.
            string entryFile = FindEntryFile(sample, langString);
            samplePackage.SetAttribute("EntryFile", entryFile);
            sample.EntryFile = entryFile;

            samplePackages.AppendChild(samplePackage);
        }

        /// <summary>
        /// The downloaded package's solution, relative to DownloadLocation; also used by
        /// SampleXMLStore.
        /// </summary>
        internal static string FindEntryFile(Sample sample, string langString)
        {
            // For example, a DownloadLocation of D:\Samples, a first version of 2012, a name of X
            // and a langString of "C#,VB" give D:\Samples\2012\X\C#,VB.
            string downloadPath = Path.Combine(Settings.Default.DownloadLocation, sample.SR.VsVersions[0], sample.SR.Name, langString);
            string entryFile = string.Empty;
            if (Directory.Exists(downloadPath))
            {
                DirectoryInfo d = new DirectoryInfo(downloadPath);
                var slns = d.GetFiles("*.sln", SearchOption.AllDirectories);
                // The first .sln returned from anywhere beneath is stored relative to
                // DownloadLocation by removing that prefix. With no folder or no solution the
                // entry is empty. The caller writes the same value back to sample.EntryFile.
                entryFile = slns.Count() > 0 ? slns[0].FullName.Replace(Settings.Default.DownloadLocation + "\\", "") : string.Empty;
            }
            return entryFile;
        }


        XmlElement GetSearchResultXMLElement(string srName)
        {
            // A null name is compared as empty, so it matches a CodeSample that has no Name
            // attribute.
            string name = srName ?? string.Empty;
            foreach (XmlElement codeSample in this.SelectNodes("/Favorites/CodeSample"))
            {
                if (codeSample.GetAttribute("Name") == name) return codeSample;
            }
            return null;
        }

        public void RemoveSearchResultFromXml(SearchResult searchResult)
        {
            XmlElement searchResultElement = GetSearchResultXMLElement(searchResult.Name);

            if (searchResultElement != null)
            {
                // This edits only the in-memory document and does not save.
                searchResultElement.ParentNode.RemoveChild(searchResultElement);
            }
        }

        public List<string> GetFavoriteSrNameList()
        {
            List<string> results = new List<string>();
            XmlNodeList xNodeList = this.SelectNodes("/Favorites/CodeSample");
            foreach (XmlElement xNode in xNodeList)
            {
                // Elements written by AddSearchResultElementToXML always carry Name. For one
                // without it, the Attributes indexer returns null.
                results.Add(xNode.Attributes["Name"].Value);
            }
            return results;
        }
    }
}
