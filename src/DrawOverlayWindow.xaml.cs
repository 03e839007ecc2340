using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace KeyMouseOverlay;

/// <summary>
/// Drawing mode: a nearly transparent window over the primary screen that takes the mouse and
/// draws what the floating control bar selects.
/// </summary>
public partial class DrawOverlayWindow : Window
{
    private readonly DrawControlsWindow _controls = new();
    private DrawTool _tool = DrawTool.Pen;
    // The bar starts on its "Custom (#258EE4)" entry before anyone listens to ColorChanged.
    private Color _color = Color.FromRgb(0x25, 0x8E, 0xE4);
    private double _thickness;
    private Point _start;
    private Shape? _current;

    public DrawOverlayWindow()
    {
        InitializeComponent();
        _thickness = _controls.SldPenThickness.Value;
        _controls.ToolChanged += (_, tool) => _tool = tool;
        _controls.ColorChanged += (_, color) => _color = color;
        _controls.ThicknessChanged += (_, thickness) => _thickness = thickness;
        _controls.ClearRequested += (_, _) => DrawCanvas.Children.Clear();
        _controls.StopRequested += (_, _) => Close();
        Loaded += (_, _) =>
        {
            _controls.Show();
            _controls.PositionOn(0, 0);
        };
        // A click on the overlay lifts it above the bar; put the bar back on top.
        Activated += (_, _) => _controls.BringToFront();
        Closed += (_, _) => _controls.Close();
    }

    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        _start = e.GetPosition(DrawCanvas);
        _current = _tool switch
        {
            DrawTool.Rectangle => new Rectangle(),
            DrawTool.Ellipse => new Ellipse(),
            DrawTool.Arrow => new Path(),
            _ => new Polyline { Points = { _start } },
        };
        _current.Stroke = new SolidColorBrush(_color);
        _current.StrokeThickness = _thickness;
        DrawCanvas.Children.Add(_current);
        CaptureMouse();
    }

    private void Window_MouseMove(object sender, MouseEventArgs e)
    {
        if (_current == null) return;
        var p = e.GetPosition(DrawCanvas);
        switch (_current)
        {
            case Polyline line:
                line.Points.Add(p);
                break;
            case Path arrow:
                arrow.Data = ArrowGeometry(_start, p, 10 + 3 * arrow.StrokeThickness);
                break;
            default:
                // Rectangle and ellipse span the press point and the current point in either direction.
                Canvas.SetLeft(_current, Math.Min(_start.X, p.X));
                Canvas.SetTop(_current, Math.Min(_start.Y, p.Y));
                _current.Width = Math.Abs(p.X - _start.X);
                _current.Height = Math.Abs(p.Y - _start.Y);
                break;
        }
    }

    private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        _current = null;
        ReleaseMouseCapture();
    }

    /// <summary>A line from one point to the other with a two-stroke head at the second.</summary>
    private static Geometry ArrowGeometry(Point from, Point to, double headLength)
    {
        var head = from - to;
        // A zero-length arrow keeps a zero head rather than dividing by zero.
        if (head.Length > 0) head *= headLength / head.Length;
        var turn = Matrix.Identity;
        turn.Rotate(30);
        var left = turn.Transform(head);
        turn.Rotate(-60);
        var right = turn.Transform(head);
        return new GeometryGroup
        {
            Children = { new LineGeometry(from, to), new LineGeometry(to, to + left), new LineGeometry(to, to + right) },
        };
    }
}
