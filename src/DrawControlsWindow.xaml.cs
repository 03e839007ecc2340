/*
 * Floating tool bar for drawing mode that holds no drawing state of its own and reports each
 * choice through its events, so a subscriber must apply tool, colour, thickness, clear and stop.
 * The Stop button and Escape both raise StopRequested. PositionOn stores a target position, and
 * the Loaded handler applies it once the window handle exists. Choosing "Custom..." opens a modal
 * ColorPickerWindow, and the colour picked there is kept in _customColor for the next time the
 * picker opens.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace KeyMouseOverlay
{
    /// <summary>
    /// Floating control bar shown while drawing: tool, color, thickness, clear and stop.
    /// </summary>
    public partial class DrawControlsWindow : Window
    {
        public event EventHandler? StopRequested;
        public event EventHandler? ClearRequested;
        public event EventHandler<Color>? ColorChanged;
        public event EventHandler<double>? ThicknessChanged;
        public event EventHandler<DrawTool>? ToolChanged;

        /// <summary>
        /// Seeds the picker and holds the last colour accepted there. It changes only when the
        /// picker returns OK.
        /// </summary>
        private Color _customColor = Color.FromRgb(0x25, 0x8E, 0xE4);

        /// <summary>
        /// IsCustom marks the entry that opens the picker; that entry leaves Color at its default
        /// and never sends it.
        /// </summary>
        private sealed record ColorOption { public string Name { get; init; } = ""; public Color Color { get; init; } public bool IsCustom { get; init; } }

        /// <summary>
        /// Order matters: index 7, the preset blue, is both the startup selection and the target
        /// when the picker is cancelled, so inserting before it shifts both.
        /// </summary>
        private readonly List<ColorOption> _colors = new()
        {
            new ColorOption { Name = "Red", Color = Colors.Red },
            new ColorOption { Name = "Yellow", Color = Colors.Yellow },
            new ColorOption { Name = "Green", Color = Colors.Lime },
            new ColorOption { Name = "Blue", Color = Colors.DeepSkyBlue },
            new ColorOption { Name = "White", Color = Colors.White },
            new ColorOption { Name = "Black", Color = Colors.Black },
            new ColorOption { Name = "Orange", Color = Colors.Orange },
            new ColorOption { Name = "Custom (#258EE4)", Color = Color.FromRgb(0x25, 0x8E, 0xE4) },
            new ColorOption { Name = "Custom...", IsCustom = true },
        };

        private bool _loaded;
        /// <summary>
        /// The last requested position is kept so that a PositionOn call made before Loaded still
        /// takes effect.
        /// </summary>
        private int _pendingX;
        private int _pendingY;

        public DrawControlsWindow()
        {
            InitializeComponent();
            ThemeManager.ApplyToNewWindow(this);
            Loaded += (_, _) =>
            {
                _loaded = true;
                ApplyPendingPosition();
            };
            CmbPenColor.ItemsSource = _colors;
            // Any ColorChanged raised here fires inside the constructor, before a caller can
            // subscribe, so subscribers must assume this blue as the starting colour.
            CmbPenColor.SelectedIndex = 7; // modern blue default
            SetActiveToolButton(BtnToolPen);
        }

        /// <summary>
        /// Move the window near the top-left of the screen it belongs to. Retried after the
        /// Loaded event because a Window's HWND doesn't exist until the window is shown.
        /// </summary>
        public void PositionOn(int monitorX, int monitorY)
        {
            // Example: a monitor whose origin is (1920, 0) puts the bar at (1944, 24).
            _pendingX = monitorX + 24;
            _pendingY = monitorY + 24;
            if (_loaded) ApplyPendingPosition();
        }

        private void ApplyPendingPosition()
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // Before the window is shown there is no HWND; this returns quietly and the Loaded
            // handler calls it again.
            if (hwnd == IntPtr.Zero) return;
            const uint SWP_NOSIZE = 0x0001, SWP_NOZORDER = 0x0004, SWP_NOACTIVATE = 0x0010;
            // NOSIZE and NOZORDER ignore the zero size and the null insert-after handle, so only
            // the position changes. NOACTIVATE leaves focus where it is.
            NativeMethods.SetWindowPos(hwnd, IntPtr.Zero, _pendingX, _pendingY, 0, 0,
                SWP_NOSIZE | SWP_NOZORDER | SWP_NOACTIVATE);
        }

        /// <summary>Re-assert topmost while drawing mode is active.</summary>
        public void BringToFront()
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            if (hwnd == IntPtr.Zero) return;
            const uint SWP_NOMOVE = 0x0002, SWP_NOSIZE = 0x0001, SWP_NOACTIVATE = 0x0010;
            // HWND_TOPMOST moves the window to the top of the topmost band. The flags keep its
            // position, size and focus unchanged.
            NativeMethods.SetWindowPos(hwnd, NativeMethods.HWND_TOPMOST, 0, 0, 0, 0,
                SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
        }

        private void CmbPenColor_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedItem is null after SelectedIndex is set to -1, so deselecting returns here
            // without raising an event.
            if (CmbPenColor.SelectedItem is not ColorOption opt) return;

            if (opt.IsCustom)
            {
                var picker = new ColorPickerWindow(_customColor) { Owner = this };
                if (picker.ShowDialog() == true)
                {
                    _customColor = picker.SelectedColor;
                    ColorChanged?.Invoke(this, _customColor);
                    // Deselect so that choosing "Custom..." again reopens the picker; the empty
                    // selection raises no ColorChanged.
                    CmbPenColor.SelectedIndex = -1;
                }
                else
                {
                    // Setting the index re-enters this handler, which raises ColorChanged with the
                    // preset blue whatever swatch was chosen before.
                    CmbPenColor.SelectedIndex = 7; // revert to the default blue swatch
                }
            }
            else
            {
                ColorChanged?.Invoke(this, opt.Color);
            }
        }

        private void SldPenThickness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
            => ThicknessChanged?.Invoke(this, e.NewValue);

        private void ToolButton_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not Button btn) return;
            // Any button other than these three, including BtnToolPen, maps to Pen.
            var tool = btn == BtnToolRectangle ? DrawTool.Rectangle
                     : btn == BtnToolEllipse ? DrawTool.Ellipse
                     : btn == BtnToolArrow ? DrawTool.Arrow
                     : DrawTool.Pen;
            SetActiveToolButton(btn);
            ToolChanged?.Invoke(this, tool);
        }

        /// <summary>Highlight the chosen tool button and dim the rest.</summary>
        private void SetActiveToolButton(Button active)
        {
            // TryFindResource returns null when the key is missing, which leaves the buttons with
            // no background.
            var accent = (Brush?)TryFindResource("BrushAccent");
            var normal = (Brush?)TryFindResource("BrushControlBackground");
            foreach (var b in new[] { BtnToolPen, BtnToolRectangle, BtnToolEllipse, BtnToolArrow })
                b.Background = b == active ? accent : normal;
        }

        private void BtnClear_Click(object sender, RoutedEventArgs e)
            => ClearRequested?.Invoke(this, EventArgs.Empty);

        private void BtnStop_Click(object sender, RoutedEventArgs e)
            => StopRequested?.Invoke(this, EventArgs.Empty);

        private void DragHandle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be held down when it is called.
            if (e.ButtonState == MouseButtonState.Pressed)
                DragMove();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                StopRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
