using System;
using System.Collections.Generic;
using System.Windows;
using SampleBrowser.Common;
using SampleBrowser.LocalStore;
using SampleBrowser.WebDownload;

namespace SampleBrowser.Models
{
    /// <summary>
    /// One downloadable package of a result, such as its C# or its VB package.
    /// </summary>
    public class Sample : NotifyPropertyChangedBase
    {
        private DownloadManager downloader;

        /// <summary>
        /// The sample belongs to sr, but is not added to sr.Samples here.
        /// </summary>
        public Sample(SearchResult sr)
        {
            this.SR = sr;
            this.isDisplay = Visibility.Collapsed;
            this.downloadStatus = SampleDownloadStatus.NotDownloaded;
        }

        public SearchResult SR { get; private set; }

        public List<string> Languages { get; set; }

        public string DownloadLink { get; set; }

        public string VSIXLink { get; set; }

        public string VSIXID { get; set; }

        public string EntryFile { get; set; }

        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// The one download manager of this sample, so a cancel reaches the download it started.
        /// </summary>
        public DownloadManager Downloader
        {
            get
            {
                if (this.downloader == null)
                {
                    this.downloader = new DownloadManager(this);
                }
                return this.downloader;
            }
        }

        private Visibility isDisplay;

        public Visibility IsDisplay
        {
            get { return this.isDisplay; }
            set
            {
                this.isDisplay = value;
                this.NotifyPropertyChanged(p => p.IsDisplay);
            }
        }

        private SampleDownloadStatus downloadStatus;

        public SampleDownloadStatus DownloadStatus
        {
            get { return this.downloadStatus; }
            set
            {
                this.downloadStatus = value;
                this.NotifyPropertyChanged(p => p.DownloadStatus);
            }
        }

        private bool updateAvailable;

        public bool UpdateAvailable
        {
            get { return this.updateAvailable; }
            set
            {
                this.updateAvailable = value;
                this.NotifyPropertyChanged(p => p.UpdateAvailable);
            }
        }

        private long progressValue;

        public long ProgressValue
        {
            get { return this.progressValue; }
            set
            {
                this.progressValue = value;
                this.NotifyPropertyChanged(p => p.ProgressValue);
            }
        }

        /// <summary>
        /// The date recorded when the extension with this id was last downloaded, or null.
        /// </summary>
        public static DateTime? VSIXLastUpdateDate(string vsixId)
        {
            SampleXMLStore store = SampleXMLStore.Open(CommonConstants.SamplesXMLDev11Path);
            return store == null ? null : store.GetVSIXLastUpdateDate(vsixId);
        }
    }
}
