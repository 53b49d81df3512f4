using System;
using System.Collections.Generic;
using System.Windows;
using SampleBrowser.Common;

namespace SampleBrowser.Models
{
    /// <summary>
    /// One gallery entry, with its downloadable packages in Samples.
    /// </summary>
    public class SearchResult : NotifyPropertyChangedBase
    {
        public string Name { get; set; }

        public string Title { get; set; }

        public string Link { get; set; }

        public string Summary { get; set; }

        public string Description { get; set; }

        public DateTime PublishDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public List<string> Technologies { get; set; }

        public List<string> Platforms { get; set; }

        public List<string> VsVersions { get; set; }

        public List<string> ProgrammingLanguages { get; set; }

        public List<Sample> Samples { get; set; }

        public double Rating { get; set; }

        public int Raters { get; set; }

        public int Downloads { get; set; }

        public SampleAuthor Author { get; set; }

        public SampleLicense License { get; set; }

        public string SamplesLocation { get; set; }

        public float Score { get; set; }

        public int DownloadedSamplesCount { get; set; }

        public int CanceledSamplesCount { get; set; }

        public bool SrDownloadStatusHasSetted { get; set; }

        /// <summary>
        /// Index of the sample being downloaded, for the overall progress.
        /// </summary>
        public int SampleIndex { get; set; }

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

        private bool isAddedToFavorite;

        public bool IsAddedToFavorite
        {
            get { return this.isAddedToFavorite; }
            set
            {
                this.isAddedToFavorite = value;
                this.NotifyPropertyChanged(p => p.IsAddedToFavorite);
            }
        }

        private long progressValue;

        /// <summary>
        /// 100 for each sample already downloaded plus the percent of the current one.
        /// </summary>
        public long ProgressValue
        {
            get { return this.progressValue; }
            set
            {
                this.progressValue = value;
                this.NotifyPropertyChanged(p => p.ProgressValue);
            }
        }

        private SampleDownloadStatus downloadStatus;

        /// <summary>
        /// The status before the running download began, for SwitchBackOldDownloadStatus.
        /// </summary>
        private SampleDownloadStatus oldDownloadStatus;

        public SampleDownloadStatus DownloadStatus
        {
            get { return this.downloadStatus; }
            set
            {
                if (value == SampleDownloadStatus.Pending && this.downloadStatus != SampleDownloadStatus.Pending && this.downloadStatus != SampleDownloadStatus.Downloading)
                {
                    this.oldDownloadStatus = this.downloadStatus;
                }
                this.downloadStatus = value;
                this.NotifyPropertyChanged(p => p.DownloadStatus);
            }
        }

        /// <summary>
        /// Queues every shown sample that is not downloaded yet or has an update.
        /// </summary>
        public void BeginDownload()
        {
            this.Download(s => s.DownloadStatus != SampleDownloadStatus.Downloaded || s.UpdateAvailable);
        }

        /// <summary>
        /// Queues every shown sample again, downloaded or not.
        /// </summary>
        public void BeginDownloadAgain()
        {
            this.Download(s => true);
        }

        /// <summary>
        /// Queues the shown samples that have an update.
        /// </summary>
        public void BeginDownloadUpdateAvailable()
        {
            this.Download(s => s.UpdateAvailable);
        }

        private void Download(Predicate<Sample> match)
        {
            foreach (Sample sample in this.Samples)
            {
                if (sample.IsDisplay == Visibility.Visible && match(sample)
                    && sample.DownloadStatus != SampleDownloadStatus.Pending && sample.DownloadStatus != SampleDownloadStatus.Downloading)
                {
                    SamplesThreadPoolQueue.DownloadQueue.Enqueue(sample);
                }
            }
        }

        /// <summary>
        /// Takes this result's samples off the queue and stops the one downloading.
        /// </summary>
        public void BeginCancel()
        {
            foreach (Sample sample in this.Samples)
            {
                SamplesThreadPoolQueue.DownloadQueue.Remove(sample);
                sample.Downloader.BeginCancel();
            }
            this.SwitchBackOldDownloadStatus();
        }

        /// <summary>
        /// Once none of its samples is pending or downloading, the result returns to the status it
        /// had before the download began.
        /// </summary>
        public void SwitchBackOldDownloadStatus()
        {
            foreach (Sample sample in this.Samples)
            {
                if (sample.DownloadStatus == SampleDownloadStatus.Pending || sample.DownloadStatus == SampleDownloadStatus.Downloading)
                {
                    return;
                }
            }
            if (this.DownloadStatus == SampleDownloadStatus.Pending || this.DownloadStatus == SampleDownloadStatus.Downloading)
            {
                this.DownloadStatus = this.oldDownloadStatus;
            }
        }

        /// <summary>
        /// True when every shown sample is downloaded.
        /// </summary>
        public bool Downloaded()
        {
            foreach (Sample sample in this.Samples)
            {
                if (sample.IsDisplay == Visibility.Visible && sample.DownloadStatus != SampleDownloadStatus.Downloaded)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class SampleAuthor
    {
        public string DisplayName { get; set; }

        public string Link { get; set; }
    }

    public class SampleLicense
    {
        public string Title { get; set; }

        public string Link { get; set; }
    }
}
