/*
 * Downloads a sample's zip and then its extension file, one after the other, on a single
 * background thread, writing each file to its path and adding up the bytes received. Progress
 * events are raised on that thread for each buffer when the server sent a length. One completion
 * event follows, carrying the error if a file failed or the download was canceled. Cancel only
 * sets a volatile flag, which the copy loop checks before each write. The paths are read by the
 * thread, so they need to be set before BeginDownload. MyZipPackage separately extracts a
 * downloaded zip into a folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using SampleBrowser.Common;
using SampleBrowser.Models;

namespace SampleBrowser.WebDownload
{
    /// <summary>
    /// Downloads a sample's zip and its extension (either link may be empty) to DownloadPath and
    /// DownloadVSIXPath on a thread of its own, reporting progress, then completion.
    /// </summary>
    public class HttpDownloadClient
    {
        private readonly string downloadLink;
        private readonly string vsixLink;
        /// <summary>
        /// Volatile, so the download thread sees a Cancel made on another thread without a lock.
        /// </summary>
        private volatile bool canceled;

        public HttpDownloadClient(string downloadLink, string vsixLink)
        {
            this.downloadLink = downloadLink;
            this.vsixLink = vsixLink;
        }

        public string DownloadPath { get; set; }

        public string DownloadVSIXPath { get; set; }

        public event EventHandler<DownloadProgressChangedEventArgs> DownloadProgressChanged;

        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        /// <summary>
        /// Starts the download; the sample shows Downloading from then on.
        /// </summary>
        public void BeginDownload(Sample sample)
        {
            // The status is set on the calling thread before the thread starts, so it already
            // reads Downloading when BeginDownload returns.
            sample.DownloadStatus = SampleDownloadStatus.Downloading;
            new Thread(this.Download) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Stops the download; it then completes with a DownloadCancelException.
        /// </summary>
        public void Cancel()
        {
            this.canceled = true;
        }

        private void Download()
        {
            long size = 0;
            Exception error = null;
            try
            {
                // The zip comes first, and if it throws, the extension is not fetched. size counts
                // only files that finished: 0 if the zip fails, the zip's bytes if the extension
                // fails.
                size += this.DownloadFile(this.downloadLink, this.DownloadPath);
                size += this.DownloadFile(this.vsixLink, this.DownloadVSIXPath);
            }
            catch (Exception ex)
            {
                error = ex;
            }
            // Raised once on the download thread for success, failure and cancel alike, so
            // handlers run on that thread.
            EventHandler<DownloadCompletedEventArgs> handler = this.DownloadCompleted;
            if (handler != null)
            {
                handler(this, new DownloadCompletedEventArgs(this.DownloadPath, this.DownloadVSIXPath, size, error));
            }
        }

        private long DownloadFile(string link, string path)
        {
            // A null or empty link is skipped with 0 bytes and no file created, so a sample
            // without an extension downloads only its zip.
            if (string.IsNullOrEmpty(link))
            {
                return 0;
            }
            long received = 0;
            using (CGWebClient client = new CGWebClient())
            using (Stream response = client.OpenRead(link))
            using (FileStream file = File.Create(path))
            {
                long total;
                // A missing or unparsable length leaves total at 0, which only turns off progress
                // events; the copy still runs to the end.
                long.TryParse(client.ResponseHeaders["Content-Length"], out total);
                byte[] buffer = new byte[8192];
                int read;
                DateTime start = DateTime.Now;
                while ((read = response.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (this.canceled)
                    {
                        // Thrown after a read but before the write; the using blocks close the
                        // client, response and file, and Download reports the exception as the
                        // error.
                        throw new DownloadCancelException();
                    }
                    file.Write(buffer, 0, read);
                    received += read;
                    EventHandler<DownloadProgressChangedEventArgs> handler = this.DownloadProgressChanged;
                    if (handler != null && total > 0)
                    {
                        // Kilobytes divided by elapsed milliseconds, with the cast truncating:
                        // 2,097,152 bytes after 1,000 ms gives 2048 / 1000 = 2.048, so 2. Math.Max
                        // avoids dividing by zero on a very fast first buffer.
                        int speed = (int)(received / 1024 / Math.Max(1, (DateTime.Now - start).TotalMilliseconds));
                        handler(this, new DownloadProgressChangedEventArgs(received, total, speed));
                    }
                }
            }
            // A cancel that arrives after the last buffer still throws here, so the download
            // completes with the cancel error even though every byte was written.
            if (this.canceled)
            {
                throw new DownloadCancelException();
            }
            return received;
        }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(string downloadedFile, string downloadedVSIXFile, long downloadedSize, Exception error)
        {
            this.DownloadedFile = downloadedFile;
            this.DownloadedVSIXFile = downloadedVSIXFile;
            // The size of the files that finished, which may be only the zip's.
            this.DownloadedSize = downloadedSize;
            this.Error = error;
        }

        public string DownloadedFile { get; private set; }

        public string DownloadedVSIXFile { get; private set; }

        public long DownloadedSize { get; private set; }

        /// <summary>
        /// Null when the download succeeded.
        /// </summary>
        public Exception Error { get; private set; }
    }

    public class DownloadCancelException : Exception
    {
        public DownloadCancelException()
            : base("The download was canceled.")
        {
        }
    }

    public static class MyZipPackage
    {
        /// <summary>
        /// Extracts the zip into the folder, with its folders, replacing files already there.
        /// </summary>
        public static void UnZip(string sourceFile, string destinationPath)
        {
            using (ZipArchive archive = ZipFile.OpenRead(sourceFile))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    // Both kinds of separator become the platform's own, so an entry named with
                    // backslashes still lands in its subfolder.
                    string target = Path.Combine(destinationPath, entry.FullName.Replace('\\', '/').Replace('/', Path.DirectorySeparatorChar));
                    // A name ending in a separator is a folder entry; it is created, possibly
                    // empty, and has no content to extract.
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    // ExtractToFile needs the parent folder to exist, so it is created first; true
                    // overwrites a file already there.
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
        }
    }
}
