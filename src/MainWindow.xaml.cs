using System.Windows;
using System.Windows.Controls;

namespace KeyMouseOverlay;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
        ThemeManager.ApplyToNewWindow(this);
        CmbTheme.ItemsSource = new[] { "System", "Light", "Dark" };
        CmbTheme.SelectedItem = ThemeManager.CurrentTheme;
    }

    private void CmbTheme_SelectionChanged(object sender, SelectionChangedEventArgs e)
        => ThemeManager.Apply((string)CmbTheme.SelectedItem);

    private void BtnDraw_Click(object sender, RoutedEventArgs e) => new DrawOverlayWindow().Show();

    private void BtnAbout_Click(object sender, RoutedEventArgs e) => new AboutWindow().Show();

    private void BtnReportBug_Click(object sender, RoutedEventArgs e) => new ReportBugWindow { Owner = this }.Show();
}
