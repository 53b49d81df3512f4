using System;
using System.Globalization;
using System.Web;
using System.Windows.Data;
using SampleBrowser.Models;

namespace SampleBrowser.UserControls
{
    /// <summary>
    /// The share address of a result: the parameter's format with the result's link as {0} and
    /// its title as {1}, both URL-encoded.
    /// </summary>
    public class ShareUrlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SearchResult sr = value as SearchResult;
            return sr == null ? null : new Uri(string.Format((string)parameter, HttpUtility.UrlEncode(sr.Link), HttpUtility.UrlEncode(sr.Title)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
