using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using AppLimit.NetSparkle;

namespace Example
{
    /// <summary>
    /// A host's part and no more: Example.exe downloadFolderUrl "file1|file2" newVersion [releaseNotesUrl]
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var app = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            app.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = new Uri("pack://application:,,,/AppLimit.NetSparkle;component/NetSparkleStrings.xaml")
            });

            var self = typeof(Program).Assembly.GetName();
            var item = new NetSparkleAppCastItem
            {
                AppName = self.Name,
                AppVersionInstalled = self.Version.ToString(),
                DownloadLink = args[0],
                Files = args[1],
                Version = args[2],
                ReleaseNotesLink = args.Length > 3 ? args[3] : null
            };

            // no Application.Run here: without this, the download's events would come on pool threads
            SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext());
            new Sparkle().ShowUpdate(item);
        }
    }
}
