using System.Windows;

namespace KeyMouseOverlay
{
    public partial class App : Application
    {
    }
}
