/*
 * Groups several small option enums and a delegate for checkbox value changes.
 */
using Selnetix.Comm;
using Selnetix.Language;
using System;
using System.Windows;

namespace Selnetix.CustomControl
{
    public enum DayMode
    {
        DayOfWeek,
        Day
    }

    public delegate void CheckBoxValueChangedHandler(CheckEventArgs e);

    /// <summary>
    /// Shares its name with System.IO.FileMode, so code importing both namespaces must qualify
    /// which one it means.
    /// </summary>
    public enum FileMode
    {
        File = 0,
        Directory = 1,
    }

    /// <summary>
    /// Unknown is zero, so it is the default selection mode.
    /// </summary>
    public enum SelectedMode
    {
        Unknown,
        Single,
        Multi,
    }

    public enum TimeLanguage
    {
        English,
        Chinese
    }

    public enum ThemeResource
    {
        BackgroundBrush,
        ForegroundBrush,
        HighBackgroundBrush
    }

    public enum DisplayType
    {
        Normal,
        Password,
    }


}
