namespace SampleBrowser.DataAccess.GalleriesAPi
{
    using System;
    using System.Linq;

    using SampleBrowser.Common;
    using Microsoft.CSharp.RuntimeBinder;

    /// <summary>
    /// Class of API requests
    /// </summary>
    public partial class APIRequest
    {
        /// <summary>
        /// Set a flag when running error
        /// </summary>
        public static bool hasResult = false;

        /// <summary>
        /// Get the sample id from the download link.
        /// </summary>
        /// <param name="downloadLink">the link you want to download.</param>
        private static string GetIdFromDownloadLink(string downloadLink)
        {
            string sampleId = string.Empty;
            try
            {
                // The segments below are counted only after the gallery prefix and its slash are
                // removed.
                sampleId = downloadLink.Replace(CommonConstants.GalleryURL + '/', string.Empty);
                string[] idFragment = sampleId.Split('/');
                // Joins the first and third segments with a hyphen, so "abc/def/ghi" becomes
                // "abc-ghi". Fewer than three segments throws here.
                sampleId = idFragment[0] + '-' + idFragment[2];
            }
            catch
            {
                // A null link or one with too few segments ends up here as this single message.
                throw new System.Exception("Please check with the download link, the style of the download link should be changed!");
            }
            return sampleId;
        }
    }
}
