/*
 * Downloads an update's files one after another into a fresh temp folder while a WPF progress
 * window shows their combined progress, then hands that folder to
 * NetSparkleCheckAndInstall.Install. The constructor fills a queue of URLs and starts the first
 * download. Each completion event dequeues the next URL, so the queue and the per-file progress
 * counter are shared state between the handlers. Cancelling clears both lists so that the chain
 * ends without installing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using SpecDesigner.Controls.Controls;

namespace AppLimit.NetSparkle.Views
{
    /// <summary>
    /// NetSparkleDownloadProgress.xaml 的互動邏輯
    /// </summary>
    public partial class NetSparkleDownloadProgress : Window
    {
        /// <summary>
        /// Each window instance gets its own GUID-named folder under the user's temp directory, so
        /// files from separate runs never share a folder.
        /// </summary>
        private string TempFolder = Path.Combine(Environment.ExpandEnvironmentVariables("%temp%"), Guid.NewGuid().ToString());
        /// <summary>
        /// URLs still waiting to be downloaded, consumed in the order they were enqueued.
        /// </summary>
        Queue<string> _downloadItems = new Queue<string>();
        /// <summary>
        /// Local paths of files whose download has started, added before each download begins.
        /// </summary>
        List<string> _downloadedItems = new List<string>();
        private Sparkle _sparkle;
        private NetSparkleAppCastItem _item;
        private TimeoutWebClient webClient;
        private bool isCanceled;

        private NetSparkleDownloadProgress()
        {
            InitializeComponent();

        }

        public NetSparkleDownloadProgress(Sparkle sparkle, NetSparkleAppCastItem item)
            : this()
        {
            _sparkle = sparkle;
            _item = item;

            var cutTitle = Application.Current.FindResource("Update_Title") as string;
            this.Title = string.Format(cutTitle, item.Version);
            HeaderTextBlock.Text = string.Format("Download {0} {1}", item.AppName, item.Version);

            // The download begins in the constructor, before the window is shown.
            DownloadAndInstallSync(_item);
        }

        private void DownloadAndInstallSync(NetSparkleAppCastItem item)
        {
            var download = item.DownloadLink;
            isCanceled = false;
            _downloadItems.Clear();
            _downloadedItems.Clear();
            // A Files value of "a.zip | b.dll" gives two names, and each is trimmed before being
            // joined to the download link.
            var names = item.Files.Split('|');
            foreach (var name in names)
            {
                var uri = new Uri(Path.Combine(download, name.Trim()));
                _downloadItems.Enqueue(uri.ToString());
            }
            
            // Every file adds 100 to the bar, so three files give a maximum of 300 and each file's
            // 0–100 percent fills one third of it.
            progressDownload.Maximum = _downloadItems.Count * 100;

            StartDownload();
        }

        /// <summary>
        /// The last percentage reported for the current file, reset to 0 at the start of each file.
        /// </summary>
        int lastStatus = 0;

        private void StartDownload()
        {
            if (_downloadItems.Any())
            {
                var link = _downloadItems.Dequeue();
                var filename = Path.GetFileName(link);
                var localFilename = Path.Combine(TempFolder, filename);
                if (!Directory.Exists(TempFolder))
                    Directory.CreateDirectory(TempFolder);
                // The install step later takes its folder from the first of these paths.
                _downloadedItems.Add(localFilename);

                lastStatus = 0;
                HeaderTextBlock.Visibility = Visibility.Visible;
                HeaderTextBlock.Text = filename;

                // One client is reused for every file, so handlers are attached here on each pass
                // and detached when that file completes; otherwise they would fire more than once.
                if (webClient == null)
                    webClient = new TimeoutWebClient();
                webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
                webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;
                webClient.DownloadFileAsync(new Uri(link), localFilename);
            }
            else
            {
                cancelButton.IsEnabled = false;

                // A cancel empties the queue, so the chain reaches this branch without installing.
                if (!isCanceled)
                {
                    StatusTextBlock.Visibility = Visibility.Visible;

                    var downloadDir = Path.GetDirectoryName(_downloadedItems[0]);

                    NetSparkleCheckAndInstall.Install(_sparkle, downloadDir);
                }
            }
        }

        private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Only the change is added, so a step from 40 to 55 adds 15, and earlier files'
            // progress is kept.
            progressDownload.Value += e.ProgressPercentage - lastStatus;
            lastStatus = e.ProgressPercentage;
        }

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            webClient.DownloadProgressChanged -= webClient_DownloadProgressChanged;
            webClient.DownloadFileCompleted -= webClient_DownloadFileCompleted;

            if (e.Cancelled)
            {
                DesignerMessageBox.Show(Application.Current.FindResource("Message_CancelUpdate") as string, Application.Current.FindResource("Message_Message") as string, MessageBoxButton.OK);
            }
            else if (e.Error == null)
            {
                // A successful download starts the next queued file, or installs if none are left.
                StartDownload();
            }
            else
            {
                DesignerMessageBox.Show(string.Format("下載更新發生錯誤！請稍後再進行更新。\n如果此狀況重複發生，請聯絡系統管理員\n\n(錯誤訊息：{0})", e.Error.Message), Application.Current.FindResource("Message_Error") as string, MessageBoxButton.OK, MessageBoxImage.Hand);
                // Setting DialogResult on a modal window also closes it.
                this.DialogResult = false;
                this.Close();
            }
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            isCanceled = true;
            _downloadItems.Clear();
            _downloadedItems.Clear();
            if (webClient != null)
                webClient.CancelAsync();
            progressDownload.Value = progressDownload.Minimum;
            // The window closes here, and OnClosed then disposes the client.
            this.DialogResult = false;
        }

        /// <summary>
        /// This hides the base method and drops its bool? result, so callers must read the
        /// DialogResult property instead.
        /// </summary>
        public void ShowDialog()
        {
            base.ShowDialog();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            if (webClient != null)
                webClient.Dispose();
        }

        /// <summary>
        /// 取回應用程式的安裝目錄(eg:(HKLM)SOFTWARE\RENBELIX Development Tools\SpecDesigner_2.0)
        /// </summary>
        /// <param name="version">Assembly的版號(eg:"2.0.0.155")</param>
        /// <returns>安裝目錄字串</returns>
        public static string GetInstallDir(string version)
        {
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("(\\d+\\.\\d+)");
            string VersionNumber = string.Empty;
            if (reg.IsMatch(version))
            {
                System.Text.RegularExpressions.MatchCollection matches = reg.Matches(version);
                VersionNumber = matches[0].Groups[0].Value;
            }
            if (string.IsNullOrWhiteSpace(VersionNumber)) throw new FormatException();
            // The format puts the product name ({2}) before the version ({1}), which gives a key
            // ending in "_2.0".
            var SubKey = string.Format("SOFTWARE\\{0}\\{2}_{1}", "RENBELIX Development Tools", VersionNumber, "SpecDesigner");
            Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SubKey, false);

            // Returns null when the key is missing, and also when InstallDir is absent or is not a
            // string.
            if (regkey == null) return null;
            var RegValue = regkey.GetValue("InstallDir") as string;
            regkey.Close();
            return RegValue;
        }
    }
}
