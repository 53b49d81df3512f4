/*
 * Downloads a sample's zip and optional VSIX into random temp files through an HttpDownloadClient.
 * On completion it extracts the zip under the configured download location, reinstalls the VSIX
 * through the extension manager, and updates the status and progress of both the sample and its
 * SR. It also records the sample in an XML store. BeginDownload snapshots both download statuses
 * so that BeginCancel and each failure path can put them back. Static helpers copy directory
 * trees, install or uninstall VSIX packages, and locate tools through the VS110COMNTOOLS variable.
 */
using Microsoft.VisualStudio.ExtensionManager;
using SampleBrowser.Common;
using SampleBrowser.LocalStore;
using SampleBrowser.Models;
using SampleBrowser.Properties;
using SampleBrowser.UserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Security.Permissions;
using System.Windows;


namespace SampleBrowser.WebDownload
{
    /// <summary>
    /// Each instance drives one download of one sample. BeginDownload must run before BeginCancel
    /// does anything, because BeginCancel checks that a downloader exists.
    /// </summary>
    public class DownloadManager
    {
        private Sample _sample = null;

        private HttpDownloadClient downloader;

        /// <summary>
        /// This starts at construction time, so the first progress update can appear only half a
        /// second after the manager was created.
        /// </summary>
        private DateTime lastNotificationTime = DateTime.Now;
        private long receivedSize = 0;

        /// <summary>
        /// BeginDownload sets this flag. OnDownloadCompleted reads it to open the sample, but only
        /// after a successful VSIX install.
        /// </summary>
        private bool openAfterDownloaded = false;

        /// <summary>
        /// These two fields hold the statuses from before the download started. Cancellation and
        /// failures write them back, so the sample does not stay Pending or Downloading.
        /// </summary>
        private SampleDownloadStatus _oldSampleDownloadStatus;
        private SampleDownloadStatus _oldSrDownloadStatus;

        public DownloadManager(Sample sample)
        {
            _sample = sample;
        }

        /// <summary>
        /// Snapshots both statuses, resets the progress, and marks the sample and its SR as
        /// Pending. It then creates temp targets and starts the client. Calling it again replaces
        /// the downloader and overwrites the snapshots.
        /// </summary>
        public void BeginDownload(bool isOpen)
        {
            this.openAfterDownloaded = isOpen;

            this._oldSampleDownloadStatus = this._sample.DownloadStatus;
            this._oldSrDownloadStatus = this._sample.SR.DownloadStatus;

            if (!this._sample.SR.SrDownloadStatusHasSetted)
            {
                this._sample.SR.SrDownloadStatusHasSetted = true;
            }

            _sample.ProgressValue = 0;
            _sample.DownloadStatus = SampleDownloadStatus.Pending;
            _sample.SR.DownloadStatus = SampleDownloadStatus.Pending;

            // Both links go to the client. Emptiness is only checked at completion, where each of
            // the two links decides whether its file gets processed.
            downloader = new HttpDownloadClient(this._sample.DownloadLink, this._sample.VSIXLink);
            
            // The random file names keep concurrent or repeated downloads from colliding in the
            // temp folder. The extensions mark which file is the zip and which is the VSIX.
            downloader.DownloadPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            downloader.DownloadVSIXPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".vsix");

            downloader.DownloadProgressChanged += this.OnDownloadProgressChanged;
            downloader.DownloadCompleted += this.OnDownloadCompleted;
            downloader.BeginDownload(_sample);
        }

        /// <summary>
        /// Acts only while the status is Pending or Downloading. The statuses are restored before
        /// Cancel is called, and OnDownloadCompleted leaves them alone when the error is a
        /// DownloadCancelException.
        /// </summary>
        public void BeginCancel()
        {
            if (this.downloader != null)
            {
                if (_sample.DownloadStatus == SampleDownloadStatus.Pending || 
                    _sample.DownloadStatus == SampleDownloadStatus.Downloading)
                {
                    _sample.DownloadStatus = this._oldSampleDownloadStatus;
                    _sample.SR.DownloadStatus = this._oldSrDownloadStatus;
                    downloader.Cancel();
                }
            }
        }


        /// <summary>
        /// Updates are throttled to at most one per half second. Integer division truncates the
        /// percentages: ReceivedSize 512 of TotalSize 2048 gives 25, and with SampleIndex 2 the SR
        /// progress is 200 + 25 = 225, because the SR scale adds 100 per preceding sample.
        /// </summary>
        private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (DateTime.Now > lastNotificationTime.AddSeconds(0.5))
            {
                _sample.ProgressValue = (100 * e.ReceivedSize) / e.TotalSize;
                _sample.SR.ProgressValue = 100 * _sample.SR.SampleIndex + (100 * e.ReceivedSize) / e.TotalSize;
                lastNotificationTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Runs once per download, on success, failure or cancellation. Every outcome ends by
        /// clearing the shared queue's current sample and decrementing its count.
        /// </summary>
        private void OnDownloadCompleted(object sender, DownloadCompletedEventArgs e)
        {
            // Detaching stops any further completion event from this client from running the
            // install and queue bookkeeping a second time. The progress handler stays attached.
            this.downloader.DownloadCompleted -= this.OnDownloadCompleted;

            if (e.Error == null)
            {
                this.receivedSize += e.DownloadedSize;
                _sample.ProgressValue = 100;
                // This completes the current sample's 100-point slot on the SR scale. For example,
                // SampleIndex 2 gives 300.
                _sample.SR.ProgressValue = 100 * _sample.SR.SampleIndex + 100;

                // The target is DownloadLocation, then the first VS version, then the SR name; for
                // example Location\11.0\Name. Throws if VsVersions is empty.
                string downloadPath = Path.Combine(Settings.Default.DownloadLocation, _sample.SR.VsVersions[0], _sample.SR.Name);

                try
                {
                    if (!string.IsNullOrEmpty(this._sample.DownloadLink))
                    {
                        this.UnZip(e.DownloadedFile, downloadPath);
                        this._sample.SR.SamplesLocation = Path.Combine(Settings.Default.DownloadLocation, _sample.SR.VsVersions[0], _sample.SR.Name);                         
                    }

                    // A VSIX is processed only when a link exists and the current VS version is
                    // 11.0 or later. Any existing install is removed first, so Install can succeed
                    // on a reinstall. A failed install only shows a message and still lets the
                    // sample be marked Downloaded.
                    if (!string.IsNullOrEmpty(this._sample.VSIXLink) && NavigateWindow._naviWindow.CurrentVSVersion >= 11.0)
                    {
                        DownloadManager.UninstallVSIXID(this._sample.VSIXID);

                        bool isSuccess = DownloadManager.InstallVSIX(e.DownloadedVSIXFile);
                        if (!isSuccess)
                        {
                            NavigateWindow.ShowErrorMsgBox(
                                true,
                                CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue),
                                CommonConstants.CurrentResourceManager.GetString("Error_AlreadyInstalled", CommonConstants.CurrentCultrue)
                                );
                        }
                        else
                        {
                            if (this.openAfterDownloaded)
                            {
                                ItemsListControl.OpenSampleWithVSIXID(this._sample.VSIXID);
                            }
                        }
                    }

                    // Both counters are incremented on every successful completion.
                    this._sample.SR.DownloadedSamplesCount++;
                    this._sample.SR.CanceledSamplesCount++;

                    this._sample.SR.DownloadStatus = SampleDownloadStatus.Downloaded;
                 
                    this._sample.DownloadStatus = SampleDownloadStatus.Downloaded;
                    this._sample.UpdateAvailable = false;
                    this._sample.LastUpdateDate = DateTime.Today;
                    
                    // Only zip downloads are recorded. VS 11.0 and later use the fixed XML path,
                    // and older versions use the download location. If Open returns null, the
                    // recording is skipped.
                    if (!string.IsNullOrEmpty(this._sample.DownloadLink))
                    {
                        SampleXMLStore store = null;
                        if (NavigateWindow._naviWindow.CurrentVSVersion >= 11.0)
                        {
                            store = SampleXMLStore.Open(CommonConstants.SamplesXMLDev11Path);
                        }
                        else
                        { 
                            store = SampleXMLStore.Open(Settings.Default.DownloadLocation);
                        }
                   
                        if (store != null)
                        {
                            store.AddSampleToXml(this._sample);
                        }
                    }
                }
                catch (PathTooLongException)
                {
                    NavigateWindow.ShowErrorMsgBox(
                        true,
                        CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue),
                        CommonConstants.CurrentResourceManager.GetString("Error_PathTooLong", CommonConstants.CurrentCultrue)
                        );

                    this._sample.DownloadStatus = this._oldSampleDownloadStatus;
                    this._sample.SR.DownloadStatus = this._oldSrDownloadStatus;

                    if (this._sample.DownloadStatus == SampleDownloadStatus.NotDownloaded && Directory.Exists(downloadPath))
                    {
                        Directory.Delete(downloadPath, true);
                    }
                }
                catch (Exception ex)
                {
                    NavigateWindow.ShowErrorMsgBox(
                        true,
                        CommonConstants.CurrentResourceManager.GetString("Details_ErrorOccurs", CommonConstants.CurrentCultrue),
                        CommonConstants.CurrentResourceManager.GetString("Error_Extracting", CommonConstants.CurrentCultrue) + _sample.SR.Name + ": " + ex.Message
                        );

                    this._sample.DownloadStatus = this._oldSampleDownloadStatus;
                    this._sample.SR.DownloadStatus = this._oldSrDownloadStatus;
                }
                finally
                {
                    //no matter success or not, delete the temp file.
                    if (File.Exists(e.DownloadedFile))
                    {
                        File.Delete(e.DownloadedFile);
                    }

                    if (File.Exists(e.DownloadedVSIXFile))
                    {
                        File.Delete(e.DownloadedVSIXFile);
                    }
                }
            }
            else
            {
                // On a cancel, BeginCancel has already restored the statuses, and the temp files
                // are not deleted here.
                if (!(e.Error is DownloadCancelException))
                {
                    this._sample.DownloadStatus = this._oldSampleDownloadStatus;
                    this._sample.SR.DownloadStatus = this._oldSrDownloadStatus;
                }
            }   
         
            SamplesThreadPoolQueue.DownloadQueue.DownloadingSample = null;
            SamplesThreadPoolQueue.DownloadQueue.DownloadingSamplesCount--; 
        }

        /// <summary>
        /// Creates a fresh, randomly named folder under the temp path and returns its full path.
        /// The caller owns the folder and its cleanup.
        /// </summary>
        public string GetTempDirectory()
        {
            string tempDirectory = Path.GetRandomFileName();

            tempDirectory = Path.Combine(Path.GetTempPath(), tempDirectory);

            Directory.CreateDirectory(tempDirectory);

            return tempDirectory;
        }

        private void UnZip(string sourceFile, string destinationPath)
        {
            MyZipPackage.UnZip(sourceFile, destinationPath);
        }

        /// <summary>
        /// Does nothing if the source is missing. It copies recursively, overwriting files that
        /// already exist at the destination, and deletes the source only after the whole copy has
        /// finished.
        /// </summary>
        public static void MoveDirectory(string strSourceDir, string strDestDir, bool bDelSource)
        {
            if (Directory.Exists(strSourceDir))
            {
                DirectoryInfo dirInfoSourceDir = new DirectoryInfo(strSourceDir);

                CopyDirectory(dirInfoSourceDir, new DirectoryInfo(strDestDir));

                if (bDelSource)
                {
                    Directory.Delete(strSourceDir, true);
                }
            }
        }

        /// <summary>
        /// Creates the destination if needed. It copies this level's files with overwrite and then
        /// recurses into each subfolder under the same name.
        /// </summary>
        private static void CopyDirectory(DirectoryInfo diSourceDir, DirectoryInfo diDestDir)
        {
            if (!diDestDir.Exists)
            {
                diDestDir.Create();
            }

            FileInfo[] fileInfoArray = diSourceDir.GetFiles();

            foreach (FileInfo fileInfo in fileInfoArray)
            {
                fileInfo.CopyTo(Path.Combine(diDestDir.FullName, fileInfo.Name), true);
            }

            DirectoryInfo[] directoryInfoArray = diSourceDir.GetDirectories();

            foreach (DirectoryInfo directoryInfoResult in directoryInfoArray)
            {
                CopyDirectory(directoryInfoResult, new DirectoryInfo(Path.Combine(diDestDir.FullName, directoryInfoResult.Name)));
            }
        }

        /// <summary>
        /// Any exception from creating or installing the extension is swallowed and reported as
        /// false. A true result means the Install call itself did not throw.
        /// </summary>
        public static bool InstallVSIX(string downloadVSIXPath)
        {
            try
            {
                IInstallableExtension ext = CommonConstants.ExtensionManager.CreateInstallableExtension(downloadVSIXPath);
                CommonConstants.ExtensionManager.Install(ext, false);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A NotInstalledException is ignored, so a first install goes ahead. Other exceptions
        /// reach the caller.
        /// </summary>
        public static void UninstallVSIXID(string id)
        {
            try
            {
                IInstalledExtension ext = CommonConstants.ExtensionManager.GetInstalledExtension(id);
                CommonConstants.ExtensionManager.Uninstall(ext);
            }
            catch (NotInstalledException)
            {
                
            }
        }

        /// <summary>
        /// Derives the IDE folder by replacing every "Tools" in the variable with "IDE"; for
        /// example "...\Common7\Tools\" becomes "...\Common7\IDE\". Throws when the variable is
        /// unset or empty.
        /// </summary>
        public static string VSIXInstallerPath()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VS110COMNTOOLS")))
            {
                return Path.Combine(Environment.GetEnvironmentVariable("VS110COMNTOOLS").Replace("Tools", "IDE"), @"VSIXInstaller.exe");
            }
            else
            {
                throw new Exception("Fail to find dev11 on this machine!");
            }  
        }

        /// <summary>
        /// Uses the same derivation and the same exception as VSIXInstallerPath, but targets
        /// devenv.exe.
        /// </summary>
        public static string DevenvPath()
        {
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VS110COMNTOOLS")))
            {
                return Path.Combine(Environment.GetEnvironmentVariable("VS110COMNTOOLS").Replace("Tools", "IDE"), @"devenv.exe");
            }
            else
            {
                throw new Exception("Fail to find dev11 on this machine!");
            }
        }

        /// <summary>
        /// Runs VSIXInstaller quietly and blocks the calling thread until it exits. Exit code 0
        /// counts as success. The exception from VSIXInstallerPath propagates.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public static bool InstallVSIXWithVSIXInstaller(string vsixPath)
        {
            using (Process process = Process.Start(DownloadManager.VSIXInstallerPath(), string.Format("/quiet \"{0}\"", vsixPath)))
            {
                process.WaitForExit();
                return 0 == process.ExitCode;
            }
        }

        /// <summary>
        /// Blocks until the quiet uninstall finishes. The exit code is not checked, so a failure
        /// cannot be seen by the caller.
        /// </summary>
        [PermissionSet(SecurityAction.LinkDemand, Name = "FullTrust")]
        public static void UninstallVSIXWithVSIXInstaller(string id)
        {
            using (Process process = Process.Start(DownloadManager.VSIXInstallerPath(), "/quiet /uninstall:" + id))
            {
                process.WaitForExit();
            }
        }
       
    }


    /// <summary>
    /// Carries the progress values that OnDownloadProgressChanged reads. The handler uses only
    /// ReceivedSize and TotalSize, and ignores DownloadSpeed.
    /// </summary>
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Received size (in bytes)
        /// </summary>
        public long ReceivedSize { get; private set; }

        /// <summary>
        /// Total size (in bytes)
        /// </summary>
        public long TotalSize { get; private set; }

        /// <summary>
        /// Download speed (in KBytes / ms)
        /// </summary>
        public int DownloadSpeed { get; private set; }

        /// <summary>
        /// Values are stored as given, with no check that receivedSize stays at or below a nonzero
        /// totalSize.
        /// </summary>
        public DownloadProgressChangedEventArgs(long receivedSize, long totalSize, int downloadSpeed)
        {
            ReceivedSize = receivedSize;
            TotalSize = totalSize;
            DownloadSpeed = downloadSpeed;
        }
    }
}
