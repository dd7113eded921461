using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using AppLimit.NetSparkle.Views;

namespace AppLimit.NetSparkle
{
    /// <summary>
    /// Installs a downloaded update over the running application.
    /// </summary>
    public static class NetSparkleCheckAndInstall
    {
        /// <summary>
        /// Lets the user close the application's other instances, then shuts the application down
        /// and leaves a hidden command to copy the update over its install folder and start it again.
        /// </summary>
        /// <param name="sparkle">the Sparkle that offered the update</param>
        /// <param name="downloadDir">the folder that holds every downloaded file</param>
        public static void Install(Sparkle sparkle, string downloadDir)
        {
            var self = Process.GetCurrentProcess();
            var entry = Assembly.GetEntryAssembly();
            var entryName = entry.GetName();

            if (Process.GetProcessesByName(entryName.Name).Any(pro => pro.Id != self.Id)
                && new ProcessListWindow(self.Id).ShowDialog() != true)
                return;

            var installDir = NetSparkleDownloadProgress.GetInstallDir(entryName.Version.ToString())
                ?? Path.GetDirectoryName(entry.Location);
            var restart = Path.Combine(installDir, Path.GetFileName(entry.Location));

            // this process's own files are in use while it runs: copy them once it has ended
            var command = string.Format("Wait-Process -Id {0}; Copy-Item -Path '{1}\\*' -Destination '{2}' -Recurse -Force; Start-Process '{3}'",
                self.Id, downloadDir, installDir, restart);
            Process.Start(new ProcessStartInfo("powershell.exe", "-NoProfile -Command \"" + command + "\"")
            {
                UseShellExecute = false,
                CreateNoWindow = true
            });

            Application.Current.Shutdown();
        }
    }
}
