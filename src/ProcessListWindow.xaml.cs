/*
 * Lists and, on request, kills running processes that share the entry assembly's name, leaving out
 * the one whose Id is in ParentID. The list is set as DataContext for binding. The force-close
 * button kills the matching processes and returns DialogResult true. The cancel button returns
 * false and leaves the processes alone.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace AppLimit.NetSparkle
{
    /// <summary>
    /// ProcessListWindow.xaml 的互動邏輯
    /// </summary>
    public partial class ProcessListWindow : Window
    {
        string ParentName = Assembly.GetEntryAssembly().GetName().Name;
        /// <summary>
        /// -1 matches no real process Id, so with no parent Id every same-named process, this one
        /// included, is listed and killed.
        /// </summary>
        int ParentID = -1;

        public ProcessListWindow()
        {
            InitializeComponent();
            GetProcessListButSelf();

            //底部按鈕事件
            this.cancelButton.Click += CancelButton_Click;
            this.foreceCloseButton.Click += ContinueButton_Click;
        }

        public ProcessListWindow(int processId) : this()
        {
            ParentID = processId;
            // Rebuilds the list because the chained constructor already built it while ParentID
            // was still -1.
            GetProcessListButSelf();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void TryAgainButton_Click(object sender, RoutedEventArgs e)
        {
            GetProcessListButSelf();
        }

        private void ContinueButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;

            CloseAllProcessButSelf();

            this.Close();
        }

        private void GetProcessListButSelf()
        {
            List<System.Diagnostics.Process> Pros = Process.GetProcesses().ToList();
            // The deferred Where query re-runs over this snapshot each time the binding enumerates
            // it.
            DataContext = Pros.Where((pro) => pro.ProcessName == ParentName && pro.Id != ParentID);
        }

        private void CloseAllProcessButSelf()
        {
            Process[] Pros = Process.GetProcesses();
            for (int i = 0; i < Pros.Length;i++ )
            {
                if (Pros[i].ProcessName == ParentName && Pros[i].Id != ParentID)
                {
                    System.Diagnostics.Process pro = Pros[i];
                    pro.Kill();
                    // Waits up to 2 seconds for each killed process before moving on to the next.
                    pro.WaitForExit(2 * 1000);
                }
            }
        }

        public void Dispose()
        {
            this.DataContext = null;

            this.cancelButton.Click -= CancelButton_Click;
            this.foreceCloseButton.Click -= ContinueButton_Click;
        }
    }
}
