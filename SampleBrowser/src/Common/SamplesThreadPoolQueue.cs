/*
 * Runs the queued sample downloads one at a time on a single pool thread. Enqueue adds a sample
 * and starts the worker only when none is running. The worker waits under gate until
 * DownloadingSample is null, then dequeues the next sample, marks it as downloading and calls
 * BeginDownload. Setting DownloadingSample pulses gate, which wakes the worker for the next
 * sample. When the queue is empty the worker clears working and exits, so the next Enqueue starts
 * a new one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SampleBrowser.Common.AsyncController;
using SampleBrowser.Models;

namespace SampleBrowser.Common
{
    /// <summary>
    /// Downloads the queued samples one after another on a pool thread. A download ends when its
    /// DownloadManager sets DownloadingSample back to null.
    /// </summary>
    public class SamplesThreadPoolQueue
    {
        public static SamplesThreadPoolQueue DownloadQueue = new SamplesThreadPoolQueue();

        public delegate void ExceptionShowEventHandler(object sender, SampleExceptionEventArgs e);

        /// <summary>
        /// Raised on the pool thread when a download cannot start.
        /// </summary>
        public event ExceptionShowEventHandler ExceptionShowEvent;

        private readonly Queue<Sample> samples = new Queue<Sample>();
        private readonly object gate = new object();
        /// <summary>
        /// True while a worker is queued or running; read and written only under gate.
        /// </summary>
        private bool working;
        private Sample downloadingSample;

        /// <summary>
        /// The sample being downloaded, or null.
        /// </summary>
        public Sample DownloadingSample
        {
            get { lock (this.gate) { return this.downloadingSample; } }
            set
            {
                lock (this.gate)
                {
                    this.downloadingSample = value;
                    // Wakes the worker blocked in Work so it can take the next sample.
                    Monitor.PulseAll(this.gate);
                }
            }
        }

        /// <summary>
        /// Samples queued or downloading.
        /// </summary>
        public int DownloadingSamplesCount { get; set; }

        public void Enqueue(Sample sample)
        {
            lock (this.gate)
            {
                // A sample that is already queued or downloading is ignored, and the count does
                // not change.
                if (this.samples.Contains(sample) || this.downloadingSample == sample)
                {
                    return;
                }
                this.samples.Enqueue(sample);
                this.DownloadingSamplesCount++;
                if (!this.working)
                {
                    this.working = true;
                    ThreadPool.QueueUserWorkItem(this.Work);
                }
            }
        }

        /// <summary>
        /// Whether the sample waits in the queue.
        /// </summary>
        public bool Contains(Sample sample)
        {
            lock (this.gate)
            {
                return this.samples.Contains(sample);
            }
        }

        /// <summary>
        /// Takes a sample off the queue before its download starts; false when it is not queued.
        /// </summary>
        public bool Remove(Sample sample)
        {
            lock (this.gate)
            {
                if (!this.samples.Contains(sample))
                {
                    return false;
                }
                // Queue has no removal by item, so it is rebuilt without the sample, keeping the
                // order of the others.
                List<Sample> rest = new List<Sample>(this.samples);
                rest.Remove(sample);
                this.samples.Clear();
                rest.ForEach(this.samples.Enqueue);
                this.DownloadingSamplesCount--;
                return true;
            }
        }

        private void Work(object state)
        {
            while (true)
            {
                Sample sample;
                lock (this.gate)
                {
                    // A loop rather than one Wait, so a wake-up while a download is still set
                    // waits again.
                    while (this.downloadingSample != null)
                    {
                        Monitor.Wait(this.gate);
                    }
                    if (this.samples.Count == 0)
                    {
                        // Cleared while still holding the lock, so an Enqueue that runs right
                        // after sees false and starts a new worker.
                        this.working = false;
                        return;
                    }
                    sample = this.samples.Dequeue();
                    // Set inside the lock, so the next pass waits until the downloader clears it.
                    this.downloadingSample = sample;
                }
                try
                {
                    sample.SR.SampleIndex = sample.SR.Samples.IndexOf(sample);
                    sample.Downloader.BeginDownload(false);
                }
                catch (Exception ex)
                {
                    // Cleared through the property so the pulse fires; otherwise the next pass
                    // would wait forever.
                    this.DownloadingSample = null;
                    this.DownloadingSamplesCount--;
                    ExceptionShowEventHandler handler = this.ExceptionShowEvent;
                    if (handler != null)
                    {
                        handler(this, new SampleExceptionEventArgs(ex.Message));
                    }
                }
            }
        }
    }
}
