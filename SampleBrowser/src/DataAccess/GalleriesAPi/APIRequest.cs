/*
 * Fetches one gallery contribution by name from the galleries service and turns its JSON into a
 * SearchResult holding its platforms, Visual Studio versions, programming languages, samples,
 * license, dates, technologies, rating and author. The current culture decides two things: whether
 * the request carries a localeName query, and which localized tag group supplies the technologies.
 * The method returns null instead of a result when the download yields null, when any version
 * title mentions Visual Studio LightSwitch, or when a sample has no VSIX link while the navigation
 * window reports Visual Studio version 11 or above.
 */
using SampleBrowser.Common;
using SampleBrowser.DataAccess.GalleriesAPi;
using SampleBrowser.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;

namespace SampleBrowser.DataAccess.GalleriesAPi
{
    public partial class APIRequest
    {
        public static SearchResult GetSingleResultDetails(string srName)
        {
            // srName is appended unchanged as the last path segment of the contributions URL.
            string url = CommonConstants.GalleryURL + "/galleriesservice/contributions/"
                        + srName;
            string serviceParam = string.Empty;
            // Only the exact culture names zh-CN and ja-JP add a query; zh-TW or en-US, for
            // example, send the bare URL.
            if (CommonConstants.CurrentCultrue.Name == "zh-CN")
            {
                serviceParam = "?localeName=zh-CN";
            }
            else if (CommonConstants.CurrentCultrue.Name == "ja-JP")
            {
                serviceParam = "?localeName=ja-JP";
            }
            else
            {
                serviceParam = string.Empty;
            }
            SearchResult sr = null;
            using (CGWebClient client = new CGWebClient())
            {
                string strJson = client.DownloadDataAsString(url + serviceParam);
                // A null download returns sr while it is still null, before any parsing.
                if (strJson == null)
                {
                    return sr;
                }
                var jsSerializer = new JavaScriptSerializer();
                // DeserializeObject yields dictionaries for JSON objects and arrays for JSON
                // lists, so each dynamic lookup of an absent key throws at runtime rather than
                // returning null.
                dynamic objJson = jsSerializer.DeserializeObject(strJson);
                sr = new SearchResult();
                {
                    sr.Platforms = new List<string>();
                    foreach (var platform in objJson["Platforms"])
                    {
                        sr.Platforms.Add((string)platform["Title"]);
                    }
                    sr.VsVersions = new List<string>();
                    foreach (var version in objJson["VisualStudioVersions"])
                    {
                        // One LightSwitch version anywhere in the list discards the whole result,
                        // including the platforms already collected.
                        if (((string)version["Title"]).Contains("Visual Studio LightSwitch"))
                        {
                            return null;
                        }
                        sr.VsVersions.Add((string)version["Title"]);
                    }
                    sr.ProgrammingLanguages = new List<string>();
                    foreach (var pl in objJson["ProgrammingLanguages"])
                    {
                        sr.ProgrammingLanguages.Add((string)pl["Title"]);
                    }
                    sr.Samples = new List<Sample>();
                    foreach (var sample in objJson["Samples"])
                    {
                        Sample s = new Sample(sr) { DownloadLink = (string)sample["Link"] };
                        if (sample.ContainsKey("VSIXLink"))
                        {
                            s.VSIXLink = (string)sample["VSIXLink"];
                            // The VSIX id is read from DownloadLink before the next step may blank
                            // it, so this order must be kept.
                            s.VSIXID = GetIdFromDownloadLink(s.DownloadLink);
                            if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                            {
                                s.DownloadLink = string.Empty;
                            }
                        }
                        else
                        {
                            s.VSIXLink = null;
                            s.VSIXID = null;
                            // On version 11 or later, a single sample without a VSIX link rejects
                            // the entire contribution, not just that sample.
                            if (NavigateWindow._naviWindow.CurrentVSVersion >= 11)
                            {
                                return null;
                            }
                        }

                        s.Languages = new List<string>();
                        // Sample languages are plain strings, unlike the other lists, whose
                        // entries are objects with a Title.
                        foreach (var l in sample["Languages"])
                        {
                            s.Languages.Add((string)l);
                        }
                        sr.Samples.Add(s);
                    }
                    sr.License = new SampleLicense()
                    {
                        Title = objJson["License"]["Title"].ToString(),
                        Link = objJson["License"]["Link"].ToString()
                    };

                    sr.Name = (string)objJson["Name"];
                    sr.Title = (string)objJson["Title"];
                    sr.Link = (string)objJson["Link"];
                    sr.Summary = (string)objJson["Summary"];
                    // DateTime.Parse uses the current culture and throws on a value it cannot
                    // read.
                    sr.PublishDate = DateTime.Parse((string)objJson["DatePublished"]);
                    sr.UpdateDate = DateTime.Parse((string)objJson["DateUpdated"]);
                    sr.Technologies = new List<string>();
                    // Without TagGroups, Technologies stays an empty list, not null.
                    if (objJson.ContainsKey("TagGroups"))
                    {
                        // A zh-CN culture whose data lacks the Chinese key falls through to the
                        // English Technologies group; the same holds for ja-JP.
                        if (CommonConstants.CurrentCultrue.Name == "zh-CN" && objJson["TagGroups"].ContainsKey("技术"))
                        {
                            foreach (var tech in objJson["TagGroups"]["技术"])
                            {
                                sr.Technologies.Add((string)tech["Title"]);
                            }
                        }
                        else if (CommonConstants.CurrentCultrue.Name == "ja-JP" && objJson["TagGroups"].ContainsKey("テクノロジ"))
                        {
                            foreach (var tech in objJson["TagGroups"]["テクノロジ"])
                            {
                                sr.Technologies.Add((string)tech["Title"]);
                            }
                        }
                        else if (objJson["TagGroups"].ContainsKey("Technologies"))
                        {
                            foreach (var tech in objJson["TagGroups"]["Technologies"])
                            {
                                sr.Technologies.Add((string)tech["Title"]);
                            }
                        }
                    }
                    // Numeric fields are converted to text and parsed, so a missing or non-numeric
                    // value throws instead of defaulting to zero.
                    sr.Rating = double.Parse(objJson["Rating"].ToString());
                    sr.Raters = int.Parse(objJson["Raters"].ToString());
                    sr.Downloads = int.Parse(objJson["Downloads"].ToString());
                    sr.Description = (string)objJson["Description"];
                    sr.Author = new SampleAuthor();
                    sr.Author.DisplayName = (string)objJson["Author"]["DisplayName"];
                    sr.Author.Link = (string)objJson["Author"]["Link"];
                }
            }
            return sr;
        }
    }
}
