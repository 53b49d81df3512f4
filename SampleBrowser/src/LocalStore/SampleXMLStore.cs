using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using SampleBrowser.Models;

namespace SampleBrowser.LocalStore
{
    /// <summary>
    /// The record of the downloaded samples, DownloadedSamples.xml in the folder given to Open: a
    /// Samples root with one CodeSample element per result and one SamplePackage per downloaded
    /// package. Instances come only from Open.
    /// </summary>
    public class SampleXMLStore : XmlDocument
    {
        static Dictionary<string, SampleXMLStore> cache = new Dictionary<string, SampleXMLStore>();

        private SampleXMLStore() { }

        public string FilePath { get; private set; }

        /// <summary>
        /// Null for an empty folder name. The folder is created if missing; a new record file is
        /// written at once, so a folder that can't be written to throws here.
        /// </summary>
        public static SampleXMLStore Open(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Directory.CreateDirectory(path);
            string filename = Path.Combine(path, "DownloadedSamples.xml");
            lock (cache)
            {
                SampleXMLStore doc;
                if (!cache.TryGetValue(filename, out doc) || !File.Exists(filename))
                {
                    doc = new SampleXMLStore();
                    if (File.Exists(filename))
                    {
                        doc.Load(filename);
                    }
                    else
                    {
                        doc.AppendChild(doc.CreateElement("Samples"));
                        doc.Save(filename);
                    }
                    doc.FilePath = filename;
                    cache[filename] = doc;
                }
                return doc;
            }
        }

        /// <summary>
        /// The recorded result of that name with its downloaded packages, or null.
        /// </summary>
        public SearchResult GetSearchResult(string name)
        {
            XmlElement codeSample = this.GetSearchResultXMLElement(name);
            if (codeSample == null)
            {
                return null;
            }
            SearchResult sr = new SearchResult() { Name = name, Samples = new List<Sample>() };
            foreach (XmlElement package in codeSample.SelectNodes("SamplePackage"))
            {
                Sample sample = new Sample(sr)
                {
                    Languages = package.GetAttribute("ProgrammingLanguage").Split(',').ToList(),
                    EntryFile = package.GetAttribute("EntryFile"),
                    VSIXID = package.GetAttribute("VSIXID"),
                    LastUpdateDate = DateTime.Parse(package.GetAttribute("LastUpdated"), CultureInfo.InvariantCulture),
                    DownloadStatus = SampleDownloadStatus.Downloaded
                };
                sr.Samples.Add(sample);
            }
            return sr;
        }

        /// <summary>
        /// The date recorded for the package with that extension id, or null.
        /// </summary>
        public DateTime? GetVSIXLastUpdateDate(string vsixId)
        {
            foreach (XmlElement package in this.SelectNodes("/Samples/CodeSample/SamplePackage"))
            {
                if (!string.IsNullOrEmpty(vsixId) && package.GetAttribute("VSIXID") == vsixId)
                {
                    return DateTime.Parse(package.GetAttribute("LastUpdated"), CultureInfo.InvariantCulture);
                }
            }
            return null;
        }

        /// <summary>
        /// Records a downloaded package, replacing the record of the same languages, and saves.
        /// Its EntryFile is found as for a favourite.
        /// </summary>
        public void AddSampleToXml(Sample sample)
        {
            lock (cache)
            {
                XmlElement codeSample = this.GetSearchResultXMLElement(sample.SR.Name);
                if (codeSample == null)
                {
                    codeSample = this.CreateElement("CodeSample");
                    codeSample.SetAttribute("Name", sample.SR.Name);
                    this.DocumentElement.AppendChild(codeSample);
                }

                sample.Languages.Sort();
                string langString = string.Join(",", sample.Languages).Replace("VB.NET", "VB");
                foreach (XmlElement old in codeSample.SelectNodes("SamplePackage").Cast<XmlElement>().ToList())
                {
                    if (old.GetAttribute("ProgrammingLanguage") == langString)
                    {
                        codeSample.RemoveChild(old);
                    }
                }

                string entryFile = FavoriteXmlStore.FindEntryFile(sample, langString);
                sample.EntryFile = entryFile;

                XmlElement package = this.CreateElement("SamplePackage");
                package.SetAttribute("ProgrammingLanguage", langString);
                package.SetAttribute("EntryFile", entryFile);
                package.SetAttribute("VSIXID", sample.VSIXID ?? string.Empty);
                package.SetAttribute("LastUpdated", sample.LastUpdateDate.ToString("s", CultureInfo.InvariantCulture));
                codeSample.AppendChild(package);
                this.Save(this.FilePath);
            }
        }

        /// <summary>
        /// Removes the result's record from the document only; the caller saves.
        /// </summary>
        public void RemoveSearchResultFromXml(SearchResult sr)
        {
            XmlElement codeSample = this.GetSearchResultXMLElement(sr.Name);
            if (codeSample != null)
            {
                codeSample.ParentNode.RemoveChild(codeSample);
            }
        }

        XmlElement GetSearchResultXMLElement(string srName)
        {
            string name = srName ?? string.Empty;
            foreach (XmlElement codeSample in this.SelectNodes("/Samples/CodeSample"))
            {
                if (codeSample.GetAttribute("Name") == name) return codeSample;
            }
            return null;
        }
    }
}
