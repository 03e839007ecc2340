using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace KeyMouseOverlay;

public sealed class MouseClickEventArgs : EventArgs
{
    /// <summary>"Left", "Right" or "Middle".</summary>
    public string Button { get; init; } = "";
    /// <summary>Where the press happened, in screen pixels.</summary>
    public Point Position { get; init; }
}

/// <summary>
/// Global low-level mouse hook on the thread that starts it: raises MouseClicked for every button
/// press anywhere on screen and always passes the press on to the window under it.
/// </summary>
public sealed class InputHook : IDisposable
{
    private const int WH_MOUSE_LL = 14;
    private const int WM_LBUTTONDOWN = 0x0201, WM_RBUTTONDOWN = 0x0204, WM_MBUTTONDOWN = 0x0207;

    // Held in a field so the delegate Windows calls is not garbage collected.
    private readonly NativeMethods.LowLevelMouseProc _proc;
    private IntPtr _hook;

    public event EventHandler<MouseClickEventArgs>? MouseClicked;

    public InputHook() => _proc = HookCallback;

    public void Start()
        => _hook = NativeMethods.SetWindowsHookEx(WH_MOUSE_LL, _proc, NativeMethods.GetModuleHandle(null), 0);

    public void Stop()
    {
        if (_hook == IntPtr.Zero) return;
        NativeMethods.UnhookWindowsHookEx(_hook);
        _hook = IntPtr.Zero;
    }

    public void Dispose() => Stop();

    private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
    {
        string? button = (int)wParam switch
        {
            WM_LBUTTONDOWN => "Left",
            WM_RBUTTONDOWN => "Right",
            WM_MBUTTONDOWN => "Middle",
            _ => null,
        };
        if (nCode >= 0 && button != null)
        {
            // lParam points to an MSLLHOOKSTRUCT, whose first field is the screen point (x, y).
            var position = new Point(Marshal.ReadInt32(lParam), Marshal.ReadInt32(lParam, 4));
            MouseClicked?.Invoke(this, new MouseClickEventArgs { Button = button, Position = position });
        }
        return NativeMethods.CallNextHookEx(_hook, nCode, wParam, lParam);
    }
}
