using System;
using System.Windows;
using System.Windows.Media;

namespace KeyMouseOverlay
{
    /// <summary>
    /// A small owned color picker: preview swatch, editable hex code, R/G/B sliders,
    /// and an eyedropper that samples a pixel from anywhere on screen.
    /// </summary>
    public partial class ColorPickerWindow : Window
    {
        private InputHook? _eyedropperHook;
        private bool _updatingFromCode;
        private double _savedLeft, _savedTop;

        /// <summary>The color currently chosen in the picker.</summary>
        public Color SelectedColor { get; private set; }

        public ColorPickerWindow(Color initial)
        {
            InitializeComponent();
            ThemeManager.ApplyToNewWindow(this);
            SelectedColor = initial;
            SetFromColor(initial);
            // Closing by keyboard or title bar during the eyedropper must unhook too.
            Closed += (_, _) => StopEyedropper();
        }

        /// <summary>Update the preview, hex box, and all sliders to reflect a color (no change events).</summary>
        private void SetFromColor(Color c)
        {
            // Raise the flag so the slider handler ignores these assignments; otherwise setting R
            // first would rebuild SelectedColor from the new R and the old G and B.
            _updatingFromCode = true;
            TxtHex.Text = $"#{c.R:X2}{c.G:X2}{c.B:X2}";
            SldR.Value = c.R;
            SldG.Value = c.G;
            SldB.Value = c.B;
            PreviewSwatch.Background = new SolidColorBrush(c);
            _updatingFromCode = false;
        }

        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (_updatingFromCode) return;
            // The cast truncates fractional slider values, e.g. 127.9 becomes 127; the 0–255 range
            // keeps it within a byte.
            var c = Color.FromRgb((byte)SldR.Value, (byte)SldG.Value, (byte)SldB.Value);
            SelectedColor = c;
            _updatingFromCode = true;
            TxtHex.Text = $"#{c.R:X2}{c.G:X2}{c.B:X2}";
            PreviewSwatch.Background = new SolidColorBrush(c);
            _updatingFromCode = false;
        }

        private void TxtHex_LostFocus(object sender, RoutedEventArgs e)
        {
            // Bad text stays in the box and SelectedColor is left unchanged.
            if (TryParseHex(TxtHex.Text, out var c))
            {
                SelectedColor = c;
                SetFromColor(c);   // pushes the value back to both this box and the preview
            }
        }

        /// <summary>Accept #RRGGBB (with or without the #) as a color. Returns false on a bad input.</summary>
        private static bool TryParseHex(string text, out Color color)
        {
            // Required out value; it is ignored when false is returned.
            color = Colors.White;
            // Exactly six digits; the three-digit short form is rejected.
            var m = System.Text.RegularExpressions.Regex.Match(text.Trim(), @"^#?([0-9A-Fa-f]{6})$");
            if (!m.Success) return false;
            // "258EE4" splits into 0x25, 0x8E and 0xE4.
            byte r = Convert.ToByte(m.Groups[1].Value.Substring(0, 2), 16);
            byte g = Convert.ToByte(m.Groups[1].Value.Substring(2, 2), 16);
            byte b = Convert.ToByte(m.Groups[1].Value.Substring(4, 2), 16);
            color = Color.FromRgb(r, g, b);
            return true;
        }

        private void BtnEyedropper_Click(object sender, RoutedEventArgs e)
        {
            // Move this window out of the way so its own pixel doesn't get sampled.
            _savedLeft = Left; _savedTop = Top;
            Left = -10000; Top = -10000;
            _eyedropperHook = new InputHook();
            _eyedropperHook.MouseClicked += EyedropperHook_MouseClicked;
            _eyedropperHook.Start();
        }

        private void EyedropperHook_MouseClicked(object? sender, MouseClickEventArgs e)
        {
            StopEyedropper();
            // Any other button ends the eyedropper without changing the color, but still restores
            // the window.
            if (e.Button == "Left")
            {
                var c = SamplePixel((int)e.Position.X, (int)e.Position.Y);
                SelectedColor = c;
                SetFromColor(c);
            }
            Left = _savedLeft; Top = _savedTop;
            Activate();
        }

        private void StopEyedropper()
        {
            _eyedropperHook?.Stop();
            _eyedropperHook?.Dispose();
            _eyedropperHook = null;
        }

        /// <summary>Read the color of one screen pixel.</summary>
        private static Color SamplePixel(int x, int y)
        {
            IntPtr hdc = NativeMethods.GetDC(IntPtr.Zero);
            uint p = NativeMethods.GetPixel(hdc, x, y);
            NativeMethods.ReleaseDC(IntPtr.Zero, hdc);
            // GetPixel returns 0x00BBGGRR, so red is the low byte: 0x00E48E25 gives R 0x25, G
            // 0x8E, B 0xE4.
            byte r = (byte)(p & 0xFF);
            byte g = (byte)((p >> 8) & 0xFF);
            byte b = (byte)((p >> 16) & 0xFF);
            return Color.FromRgb(r, g, b);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            // Unhook so the hook does not outlive the window.
            StopEyedropper();
            Close();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            StopEyedropper();
            Close();
        }
    }
}
