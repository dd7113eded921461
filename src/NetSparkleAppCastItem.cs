namespace AppLimit.NetSparkle
{
    /// <summary>
    /// Plain data holder for one update that the dialogs show and download.
    /// </summary>
    public class NetSparkleAppCastItem
    {
        public string AppName;
        public string AppVersionInstalled;
        public string Version;
        public string ReleaseNotesLink;
        /// <summary>URL of the folder that holds the update's files</summary>
        public string DownloadLink;
        /// <summary>names of the update's files, separated by '|'</summary>
        public string Files;
    }
}
