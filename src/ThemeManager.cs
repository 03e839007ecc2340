/*
 * Holds one app-wide theme name and swaps each window's merged resources for the matching Themes
 * XAML file. Apply stores the name and restyles every open window, while new windows call
 * ApplyToNewWindow themselves.
 */
using Microsoft.Win32;
using System;
using System.Windows;

namespace KeyMouseOverlay;

public static class ThemeManager
{
    public static string CurrentTheme { get; private set; } = "System";

    public static void Apply(string theme)
    {
        CurrentTheme = theme;
        foreach (Window w in Application.Current.Windows)
            ApplyToNewWindow(w);
    }

    public static void ApplyToNewWindow(Window window)
    {
        var dict = BuildDictionary(CurrentTheme);
        // Clearing first leaves the window with only the new theme dictionary merged in.
        window.Resources.MergedDictionaries.Clear();
        window.Resources.MergedDictionaries.Add(dict);
    }

    private static ResourceDictionary BuildDictionary(string theme)
    {
        // "System" is resolved from the Windows setting on every call, so a later OS change shows
        // up in newly styled windows.
        var resolved = theme == "System" ? (IsSystemDarkTheme() ? "Dark" : "Light") : theme;
        return new ResourceDictionary { Source = new Uri($"Themes/{resolved}.xaml", UriKind.Relative) };
    }

    private static bool IsSystemDarkTheme()
    {
        try
        {
            using var key = Registry.CurrentUser.OpenSubKey(
                @"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize");
            // A missing key or non-int value counts as light; only 0 means dark.
            return key?.GetValue("AppsUseLightTheme") is int v && v == 0;
        }
        catch { }
        return false;
    }
}
