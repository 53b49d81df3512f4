// Stand-in for the online sample gallery: an HTTP server on 127.0.0.1 that answers the library's
// requests from the data set in samples.json beside it. It searches and pages for real, serves a
// contribution's details, and builds each package's zip (a solution under its language's folder)
// and .vsix (whose manifest carries the id the library derives from the zip's link).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace GalleryServer
{
    public class GalleryServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<Dictionary<string, object>> samples;
        private readonly int pageSize;

        public GalleryServer(int port, string dataFile, int pageSize)
        {
            this.samples = ((object[])new JavaScriptSerializer().DeserializeObject(File.ReadAllText(dataFile)))
                .Cast<Dictionary<string, object>>().ToList();
            this.pageSize = pageSize;
            this.Url = "http://127.0.0.1:" + port;
            this.listener.Prefixes.Add(this.Url + "/");
            this.listener.Start();
            new Thread(this.Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The gallery's address, for the GalleryURL setting.
        /// </summary>
        public string Url { get; private set; }

        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: GalleryServer.exe PORT [PAGE_SIZE]");
                return 2;
            }
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples.json");
            using (GalleryServer server = new GalleryServer(int.Parse(args[0]), dataFile, args.Length > 1 ? int.Parse(args[1]) : 20))
            {
                Console.WriteLine("Gallery at " + server.Url + "; Ctrl+C stops it.");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }

        public void Dispose()
        {
            this.listener.Close();
        }

        private void Serve()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    this.Answer(context.Request, context.Response);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    Write(context.Response, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
            }
        }

        private void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string root = request.Url.GetLeftPart(UriPartial.Authority);
            Dictionary<string, object> sample;
            if (path.Length == 2 && path[0] == "galleriesservice" && path[1] == "samples")
            {
                WriteJson(response, new Dictionary<string, object>() { { "Items", this.Search(request.QueryString).Select(s => Item(s, root)).ToList() } });
            }
            else if (path.Length == 3 && path[0] == "galleriesservice" && path[1] == "contributions" && (sample = this.Find(path[2])) != null)
            {
                WriteJson(response, Details(sample, root));
            }
            else if (path.Length == 5 && path[1] == "file" && (sample = this.Find(path[0])) != null && Package(sample, path[2]) != null)
            {
                Dictionary<string, object> package = Package(sample, path[2]);
                // The folder the library looks in: the sorted languages, VB.NET as VB.
                string language = string.Join(",", Strings(package["Languages"]).OrderBy(l => l, StringComparer.Ordinal)).Replace("VB.NET", "VB");
                if (path[4].EndsWith(".zip"))
                {
                    Write(response, "application/zip", Zip(new Dictionary<string, string>()
                    {
                        { language + "/" + path[0] + "/" + path[0] + ".sln", "Microsoft Visual Studio Solution File, Format Version 11.00\r\n" },
                        { language + "/" + path[0] + "/ReadMe.txt", (string)sample["Title"] + "\r\n" }
                    }));
                }
                else if (path[4].EndsWith(".vsix") && package.ContainsKey("Vsix"))
                {
                    Write(response, "application/octet-stream", Zip(new Dictionary<string, string>()
                    {
                        { "extension.vsixmanifest", "<?xml version=\"1.0\" encoding=\"utf-8\"?><PackageManifest Version=\"2.0.0\" xmlns=\"http://schemas.microsoft.com/developer/vsx-schema/2011\"><Metadata><Identity Id=\"" + path[0] + "-" + path[2] + "\" Version=\"1.0\" Language=\"en-US\" Publisher=\"" + ((IDictionary)sample["Author"])["DisplayName"] + "\" /><DisplayName>" + sample["Title"] + "</DisplayName></Metadata></PackageManifest>" },
                        { path[0] + ".zip", (string)sample["Title"] }
                    }));
                }
                else
                {
                    response.StatusCode = 404;
                    response.Close();
                }
            }
            else
            {
                response.StatusCode = 404;
                response.Close();
            }
        }

        /// <summary>
        /// One page of the samples that pass every filter given: all words of searchText, none of
        /// excludedKeywords ("a|b"), the author, version, language (VB.NET counts as VB),
        /// technology and affiliation.
        /// </summary>
        private IEnumerable<Dictionary<string, object>> Search(System.Collections.Specialized.NameValueCollection query)
        {
            string[] words = (query["searchText"] ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string[] excluded = (query["excludedKeywords"] ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            int page = int.Parse(query["page"] ?? "1");
            return this.samples.Where(s =>
            {
                string text = (s["Name"] + " " + s["Title"] + " " + s["Summary"] + " " + string.Join(" ", Strings(s["Technologies"]))).ToLowerInvariant();
                return words.All(w => text.Contains(w.ToLowerInvariant()))
                    && !excluded.Any(w => text.Contains(w.ToLowerInvariant()))
                    && Matches(query["author"], (string)((IDictionary)s["Author"])["DisplayName"])
                    && Matches(query["vsVersion"], Strings(s["VisualStudioVersions"]))
                    && Matches(query["language"], Languages(s).Select(l => l.Replace("VB.NET", "VB")))
                    && Matches(query["technology"], Strings(s["Technologies"]))
                    && Matches(query["affiliation"], (string)s["Affiliation"]);
            }).Skip((page - 1) * this.pageSize).Take(this.pageSize);
        }

        private static bool Matches(string wanted, params string[] values)
        {
            return Matches(wanted, (IEnumerable<string>)values);
        }

        private static bool Matches(string wanted, IEnumerable<string> values)
        {
            return string.IsNullOrEmpty(wanted) || values.Any(v => string.Equals(v, wanted, StringComparison.OrdinalIgnoreCase));
        }

        private Dictionary<string, object> Find(string name)
        {
            return this.samples.FirstOrDefault(s => (string)s["Name"] == name);
        }

        private static Dictionary<string, object> Package(Dictionary<string, object> sample, string fileId)
        {
            return ((object[])sample["Samples"]).Cast<Dictionary<string, object>>().FirstOrDefault(p => (string)p["FileId"] == fileId);
        }

        private static IEnumerable<string> Languages(Dictionary<string, object> sample)
        {
            return ((object[])sample["Samples"]).Cast<Dictionary<string, object>>().SelectMany(p => Strings(p["Languages"])).Distinct();
        }

        private static IEnumerable<string> Strings(object list)
        {
            return ((object[])list).Cast<string>();
        }

        private static List<Dictionary<string, object>> Titles(IEnumerable<string> titles)
        {
            return titles.Select(t => new Dictionary<string, object>() { { "Title", t } }).ToList();
        }

        /// <summary>
        /// A sample's packages as the gallery lists them: the zip's link, the .vsix's link where
        /// there is one, and the languages.
        /// </summary>
        private static List<Dictionary<string, object>> Packages(Dictionary<string, object> sample, string root)
        {
            List<Dictionary<string, object>> packages = new List<Dictionary<string, object>>();
            foreach (Dictionary<string, object> package in ((object[])sample["Samples"]).Cast<Dictionary<string, object>>())
            {
                string file = root + "/" + sample["Name"] + "/file/" + package["FileId"] + "/1/" + sample["Name"];
                Dictionary<string, object> listed = new Dictionary<string, object>() { { "Link", file + ".zip" }, { "Languages", package["Languages"] } };
                if (package.ContainsKey("Vsix"))
                {
                    listed.Add("VSIXLink", file + ".vsix");
                }
                packages.Add(listed);
            }
            return packages;
        }

        /// <summary>
        /// A search result.
        /// </summary>
        private static Dictionary<string, object> Item(Dictionary<string, object> sample, string root)
        {
            Dictionary<string, object> item = Common(sample, root);
            item.Add("Technologies", Titles(Strings(sample["Technologies"])));
            return item;
        }

        /// <summary>
        /// A contribution's details.
        /// </summary>
        private static Dictionary<string, object> Details(Dictionary<string, object> sample, string root)
        {
            Dictionary<string, object> details = Common(sample, root);
            details.Add("Description", sample["Description"]);
            details.Add("TagGroups", new Dictionary<string, object>() { { "Technologies", Titles(Strings(sample["Technologies"])) } });
            return details;
        }

        private static Dictionary<string, object> Common(Dictionary<string, object> sample, string root)
        {
            Dictionary<string, object> author = new Dictionary<string, object>((Dictionary<string, object>)sample["Author"]);
            author["Link"] = root + author["Link"];
            Dictionary<string, object> license = new Dictionary<string, object>((Dictionary<string, object>)sample["License"]);
            license["Link"] = root + license["Link"];
            return new Dictionary<string, object>()
            {
                { "Name", sample["Name"] }, { "Title", sample["Title"] }, { "Summary", sample["Summary"] },
                { "Link", root + "/" + sample["Name"] }, { "Author", author }, { "License", license },
                { "Downloads", sample["Downloads"] }, { "Rating", sample["Rating"] }, { "Raters", sample["Raters"] },
                { "DatePublished", sample["DatePublished"] }, { "DateUpdated", sample["DateUpdated"] },
                { "Platforms", Titles(Strings(sample["Platforms"])) },
                { "VisualStudioVersions", Titles(Strings(sample["VisualStudioVersions"])) },
                { "ProgrammingLanguages", Titles(Languages(sample)) },
                { "Samples", Packages(sample, root) }
            };
        }

        private static byte[] Zip(Dictionary<string, string> files)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    foreach (KeyValuePair<string, string> file in files)
                    {
                        using (StreamWriter writer = new StreamWriter(archive.CreateEntry(file.Key).Open()))
                        {
                            writer.Write(file.Value);
                        }
                    }
                }
                return stream.ToArray();
            }
        }

        private static void WriteJson(HttpListenerResponse response, object value)
        {
            Write(response, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(value)));
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
