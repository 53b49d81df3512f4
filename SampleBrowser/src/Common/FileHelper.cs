using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SampleBrowser.Common
{
    public static class FileHelper
    {
        /// <summary>
        /// Deletes the folder and all below it. Read-only files are made writable first; a file in
        /// use raises IOException.
        /// </summary>
        public static void DeleteFolder(string path)
        {
            foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                File.SetAttributes(file, FileAttributes.Normal);
            }
            Directory.Delete(path, true);
        }

        /// <summary>
        /// The folders at the top of every ready drive.
        /// </summary>
        public static List<string> GetAllFodersInComputer()
        {
            List<string> folders = new List<string>();
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(d => d.IsReady))
            {
                try
                {
                    folders.AddRange(Directory.GetDirectories(drive.RootDirectory.FullName));
                }
                catch (System.UnauthorizedAccessException)
                {
                }
            }
            return folders;
        }
    }

    public static class CollectionExtensions
    {
        /// <summary>
        /// True when both lists hold the same strings, in any order.
        /// </summary>
        public static bool IsEqual(this List<string> a, List<string> b)
        {
            return a.Count == b.Count && !a.Except(b).Any() && !b.Except(a).Any();
        }

        /// <summary>
        /// Replaces only the first occurrence of oldValue.
        /// </summary>
        public static string ReplaceFirst(this string s, string oldValue, string newValue)
        {
            int index = s.IndexOf(oldValue);
            return index < 0 ? s : s.Substring(0, index) + newValue + s.Substring(index + oldValue.Length);
        }
    }
}
