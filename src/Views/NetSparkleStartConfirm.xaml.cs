/*
 * Modal update prompt for an appcast item. Its texts come from application resources. The
 * release-notes link loads into an embedded browser, and the release-notes section collapses when
 * there is no link. The two buttons report the user's choice through DialogResult.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace AppLimit.NetSparkle.Views
{
    /// <summary>
    /// Interaction logic for NetSparkleStartConfirm.xaml
    /// </summary>
    public partial class NetSparkleStartConfirm : Window
    {
        private NetSparkleAppCastItem _item;

        /// <summary>
        /// Private, so the window can only be built with an item; it only loads the XAML.
        /// </summary>
        NetSparkleStartConfirm()
        {
            InitializeComponent();
        }

        public NetSparkleStartConfirm(NetSparkleAppCastItem item) : this()
        {
            _item = item;
            // FindResource throws if a key is missing, and a resource that is not a string becomes
            // null through as.
            this.Title = Application.Current.FindResource("Update_Title") as string;

            var cutHeader = Application.Current.FindResource("Update_Available") as string;
            // Placeholder {0} gets AppName and {1} gets the offered version.
            HearderTextBlock.Text = string.Format(cutHeader, item.AppName, item.Version);

            var cutConfirm = Application.Current.FindResource("Update_Confirm") as string;
            // Here {1} is the installed version, not the offered one.
            ConfirmTextBlock.Text = string.Format(cutConfirm, item.AppName, item.AppVersionInstalled);

            NotUpdateButton.Content = Application.Current.FindResource("Update_NotUpdate") as string;

            UpdateNowButton.Content = Application.Current.FindResource("Update_UpdateNow") as string;

            ReleaseNoteTextBlock.Text = Application.Current.FindResource("Update_ReleaseNote") as string;

            if (item.ReleaseNotesLink != null && item.ReleaseNotesLink.Length > 0)
            {
                NetSparkleBrowser.Navigate(item.ReleaseNotesLink);
            }
            else
            {
                RemoveReleaseNotesControls();
            }
        }

        private void OnUpdateButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true; // there's new update to apply
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, so no explicit
            // Close is needed.
            DialogResult = false;
        }

        private void RemoveReleaseNotesControls()
        {
            ReleaseNoteSeparator.Visibility = Visibility.Collapsed;
            ReleaseNoteTextBlock.Visibility = Visibility.Collapsed;
            ReleaseNoteBorder.Visibility = Visibility.Collapsed;
            NetSparkleBrowser.Visibility = Visibility.Collapsed;
        }

        private void DeleteSingleCookie(string name, Uri url)
        {
            try
            {
                // A date one day in the past, written in RFC 1123 form by "R", makes the cookie
                // expire at once.
                DateTime expireDate = DateTime.UtcNow - TimeSpan.FromDays(1);
                string cookieValue = string.Format("{0}=; expires={1}; path=/; domain={2}",
                name, expireDate.ToString("R"), _item.ReleaseNotesLink);

                // Any exception while setting the cookie is swallowed, so the call never fails
                // visibly.
                Application.SetCookie(url, cookieValue);
            }
            catch (Exception)
            {

            }
        }
    }
}
