/*
 * Keeps string settings as Setting elements with Key and Value attributes under a Settings root in
 * SampleBrowser.xml, inside the user's roaming application data folder. GetAppData and SetAppData
 * each load the file again, and both look up the key through FindSetting, so nothing is held
 * between calls. SetAppData creates the folder and the file on first write and saves the whole
 * document after every change.
 */
using System;
using System.IO;
using System.Xml;

namespace SampleBrowser.LocalStore
{
    public class AppDataXmlStore
    {
        /// <summary>
        /// Both paths are computed once per process and shared by every instance.
        /// </summary>
        static string sampleBrowserDirectoryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SampleBrowser");
        static string xmlPath = Path.Combine(sampleBrowserDirectoryPath, "SampleBrowser.xml");

        public string GetAppData(string keyString)
        {
            XmlDocument xDoc = new XmlDocument();
            if (File.Exists(xmlPath))
            {
                xDoc.Load(xmlPath);
                XmlElement xe = FindSetting(xDoc, keyString);
                // A missing file and a missing key both give an empty string, so a caller cannot
                // tell an unset key from one stored as empty.
                if (xe == null) return string.Empty;
                else return xe.GetAttribute("Value");
            }
            else
            {
                return string.Empty;
            }
        }

        public void SetAppData(string keyString, string valueString)
        {
            if (!Directory.Exists(sampleBrowserDirectoryPath))
            {
                Directory.CreateDirectory(sampleBrowserDirectoryPath);
            }

            XmlDocument xDoc = new XmlDocument();
            XmlElement settingsElement = null;
            if (!File.Exists(xmlPath))
            {
                //Create root node
                settingsElement = xDoc.CreateElement("Settings");
                xDoc.AppendChild(settingsElement);
            }
            else
            {
                xDoc.Load(xmlPath);
                settingsElement = (XmlElement)xDoc.SelectSingleNode("Settings");
            }



            XmlElement xe = FindSetting(xDoc, keyString);
            if (xe == null)
            {
                xe = xDoc.CreateElement("Setting");
                xe.SetAttribute("Key", keyString);
            }
            xe.SetAttribute("Value", valueString);
            
            // If xe is already in the document, AppendChild moves it rather than copying it, so an
            // updated setting ends up last under Settings.
            settingsElement.AppendChild(xe);

            xDoc.Save(xmlPath);
        }

        static XmlElement FindSetting(XmlDocument xDoc, string keyString)
        {
            // A null key is compared as empty, and GetAttribute returns empty for an absent
            // attribute, so a null or empty key matches the first Setting that has no Key.
            string key = keyString ?? string.Empty;
            foreach (XmlElement setting in xDoc.SelectNodes("/Settings/Setting"))
            {
                if (setting.GetAttribute("Key") == key) return setting;
            }
            return null;
        }
    }
}
