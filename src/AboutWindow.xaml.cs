/*
 * About dialog: after InitializeComponent it applies the theme, opens clicked links through the
 * shell and closes from its button.
 */
using System.Windows;
using System.Windows.Navigation;

namespace KeyMouseOverlay
{
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
            ThemeManager.ApplyToNewWindow(this);
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute lets the shell open the absolute URI with its default handler.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e) => Close();
    }
}
