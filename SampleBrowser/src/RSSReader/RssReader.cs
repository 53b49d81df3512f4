/*
 * Reads an RSS feed from the given URL and turns its item elements into a list of RssFeedItem
 * objects. GetRSSDataSet streams the XML and rewrites it into a simplified string that
 * DataSet.ReadXml can load, and ReadFeed then maps the rows of the inferred "item" table.
 */
using SampleBrowser.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;


namespace SampleBrowser.RSSReader
{
    public class RSSReader
    {
        /// <summary>
        /// Row values come from the schema ReadXml infers: channel_Id and item_Id are the key
        /// columns the DataSet adds for nested elements, and a missing text value becomes DBNull,
        /// which Convert.ToString turns into "".
        /// </summary>
        public static List<RssFeedItem> ReadFeed(string url)
        {
            List<RssFeedItem> rssFeedItemsList = new List<RssFeedItem>();

            using (DataSet rssDataSet = GetRSSDataSet(url))
            {
                // A text element that no item holds gets an empty column, so it reads as "".
                foreach (string column in new[] { "description", "link", "title" })
                    if (!rssDataSet.Tables["item"].Columns.Contains(column))
                        rssDataSet.Tables["item"].Columns.Add(column);
                foreach (DataRow row in rssDataSet.Tables["item"].Rows)
                {
                    rssFeedItemsList.Add(new RssFeedItem
                    {
                        ChannelId = Convert.ToInt32(row["channel_Id"]),
                        Description = Convert.ToString(row["description"]),
                        ItemId = Convert.ToInt32(row["item_Id"]),
                        Link = Convert.ToString(row["link"]),
                        Title = Convert.ToString(row["title"])
                    });
                }
            }

            return rssFeedItemsList;
        }

        /// <summary>
        /// Rebuilds the document node by node, replacing every colon in element and attribute names
        /// with an underscore, so a name like "dc:creator" reaches ReadXml as "dc_creator" with no
        /// namespace prefix.
        /// </summary>
        private static DataSet GetRSSDataSet(string url)
        {
            DataSet dataset = null;

            // Loads the RSS XML using the given URL.
            using (XmlTextReader reader = new XmlTextReader(url))
            {
                // Whitespace nodes are not returned and the DTD is not processed, so the copy
                // holds only markup and content.
                reader.WhitespaceHandling = WhitespaceHandling.None;
                reader.DtdProcessing = DtdProcessing.Ignore;

                // Creates a new output string for the writer.
                StringBuilder rssString = new StringBuilder();

                string name = null;

                // Read until end of XML.
                while (reader.Read())
                {
                    // Only Element, Text, CDATA and EndElement nodes are copied. Comments and
                    // other node types are dropped.
                    name = reader.Name.Replace(":", "_");

                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // IsEmptyElement is read before the attribute loop because
                            // MoveToNextAttribute positions the reader on an attribute, where the
                            // flag no longer describes the element.
                            bool isEmptyElement = reader.IsEmptyElement;
                            rssString.Append("<" + name);
                            if (reader.HasAttributes)

                                while (reader.MoveToNextAttribute())
                                {
                                    name = reader.Name.Replace(":", "_");
                                    rssString.Append(" " + name + "=\"" + System.Net.WebUtility.HtmlEncode(reader.Value) + "\"");
                                }

                            rssString.Append(isEmptyElement ? "/>" : ">");
                            break;

                        // CDATA content is written as ordinary escaped text; for example "a & b"
                        // is written as "a &amp; b" and ReadXml decodes it back to "a & b".
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                            rssString.Append(System.Net.WebUtility.HtmlEncode(reader.Value));
                            break;

                        case XmlNodeType.EndElement:
                            // name here still holds the end tag's own name, computed at the top of
                            // this iteration.
                            rssString.Append("</" + name + ">");
                            break;
                    }
                }

                // Create a new DataSet and read the RSS XML feed into the
                // DataSet.
                dataset = new DataSet();

                // The rewritten string, not the original stream, is what the DataSet reads and
                // infers its tables from.
                using (StringReader stream = new StringReader(rssString.ToString()))
                {
                    dataset.ReadXml(stream);
                }
            }

            return dataset;
        }
    }
}
