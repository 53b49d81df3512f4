using System;
using System.Net;
using System.Text;
using SampleBrowser.Properties;

namespace SampleBrowser.Common
{
    /// <summary>
    /// A web client that goes through the proxy chosen in the settings (ProxyMode 0 none, 1 the
    /// system's, 2 the custom one).
    /// </summary>
    public class CGWebClient : WebClient
    {
        public CGWebClient()
        {
            this.Encoding = Encoding.UTF8;
            switch (Settings.Default.ProxyMode)
            {
                case 1:
                    this.Proxy = WebRequest.GetSystemWebProxy();
                    break;
                case 2:
                    this.Proxy = new WebProxy(new Uri(string.Format("{0}://{1}:{2}", Settings.Default.ProxyType, Settings.Default.ProxyServer, Settings.Default.ProxyPort)))
                    {
                        Credentials = new NetworkCredential(Settings.Default.ProxyUserName, Settings.Default.ProxyPassword)
                    };
                    break;
                default:
                    this.Proxy = null;
                    break;
            }
        }

        /// <summary>
        /// The body as text, or null when the address names nothing (404).
        /// </summary>
        public string DownloadDataAsString(string url)
        {
            try
            {
                return this.DownloadString(url);
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
                throw;
            }
        }
    }
}
