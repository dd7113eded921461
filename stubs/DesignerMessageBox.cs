// Stand-in for the message box of the maker's own control library, which can't be had here:
// only the two members the download dialog calls, showing a plain WPF MessageBox.
using System.Windows;

namespace SpecDesigner.Controls.Controls
{
    public static class DesignerMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(text, caption, button);
        }

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, caption, button, icon);
        }
    }
}
