/*
 * Dialog that takes the current theme when built, opens clicked links outside the app and closes
 * on its button.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace KeyMouseOverlay;

public partial class ReportBugWindow : Window
{
    public ReportBugWindow()
    {
        InitializeComponent();
        ThemeManager.ApplyToNewWindow(this);
    }

    private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
    {
        // UseShellExecute hands the address to the shell's default handler instead of treating it
        // as an executable.
        Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        e.Handled = true;
    }

    private void BtnClose_Click(object sender, RoutedEventArgs e) => Close();
}
