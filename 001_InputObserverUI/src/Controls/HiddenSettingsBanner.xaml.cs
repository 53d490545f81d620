/*
 * Holds four bindable values for a banner about hidden settings: a count, example strings, a flag
 * for non-default values, and a command for showing advanced settings. The code-behind has no
 * behavior beyond registering and wrapping these dependency properties. How they appear is left to
 * the control's XAML markup.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

public partial class HiddenSettingsBanner : UserControl
{
    /// <summary>
    /// Starts at 0 until bound.
    /// </summary>
    public static readonly DependencyProperty HiddenCountProperty =
        DependencyProperty.Register(nameof(HiddenCount), typeof(int), typeof(HiddenSettingsBanner), new PropertyMetadata(0));

    /// <summary>
    /// Registered without metadata, so it starts null, which matches the nullable wrapper.
    /// </summary>
    public static readonly DependencyProperty ExamplesProperty =
        DependencyProperty.Register(nameof(Examples), typeof(IEnumerable<string>), typeof(HiddenSettingsBanner));

    public static readonly DependencyProperty HasNonDefaultValuesProperty =
        DependencyProperty.Register(nameof(HasNonDefaultValues), typeof(bool), typeof(HiddenSettingsBanner), new PropertyMetadata(false));

    /// <summary>
    /// Also unset by default. The banner gets a command only when one is bound.
    /// </summary>
    public static readonly DependencyProperty ShowAdvancedCommandProperty =
        DependencyProperty.Register(nameof(ShowAdvancedCommand), typeof(System.Windows.Input.ICommand), typeof(HiddenSettingsBanner));

    public HiddenSettingsBanner()
    {
        InitializeComponent();
    }

    public int HiddenCount
    {
        get => (int)GetValue(HiddenCountProperty);
        set => SetValue(HiddenCountProperty, value);
    }

    public IEnumerable<string>? Examples
    {
        get => (IEnumerable<string>?)GetValue(ExamplesProperty);
        set => SetValue(ExamplesProperty, value);
    }

    public bool HasNonDefaultValues
    {
        get => (bool)GetValue(HasNonDefaultValuesProperty);
        set => SetValue(HasNonDefaultValuesProperty, value);
    }

    public System.Windows.Input.ICommand? ShowAdvancedCommand
    {
        get => (System.Windows.Input.ICommand?)GetValue(ShowAdvancedCommandProperty);
        set => SetValue(ShowAdvancedCommandProperty, value);
    }
}
