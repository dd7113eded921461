using AppLimit.NetSparkle.Views;

namespace AppLimit.NetSparkle
{
    /// <summary>
    /// The class a host application creates to offer an update to its user.
    /// </summary>
    public class Sparkle
    {
        /// <summary>
        /// Asks the user to confirm the update, then downloads and installs it.
        /// </summary>
        /// <param name="item">the update to offer</param>
        public void ShowUpdate(NetSparkleAppCastItem item)
        {
            var confirm = new NetSparkleStartConfirm(item);
            if (confirm.ShowDialog() == true)
            {
                var progress = new NetSparkleDownloadProgress(this, item);
                progress.ShowDialog();
            }
        }
    }
}
