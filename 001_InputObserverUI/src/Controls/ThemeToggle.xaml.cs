using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.UI.Controls;

// Three-segment toggle for the App-color mode — System follows OS
// dark-mode, Light / Dark force a preset palette. A from-scratch
// control (rather than a ToggleButton grid) so the segment chrome
// reads as one connected pill and the Tag-driven selected/hover look
// lives in one place.
public partial class ThemeToggle : UserControl
{
    /// <summary>
    /// BindsTwoWayByDefault lets a segment click write the new mode back to the bound setting
    /// without the binding having to ask for TwoWay.
    /// </summary>
    public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(
        nameof(Theme), typeof(AppThemeMode), typeof(ThemeToggle),
        new FrameworkPropertyMetadata(AppThemeMode.System, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnThemeChanged));

    public ThemeToggle()
    {
        InitializeComponent();
        // The change callback never runs for the default System value, so without this call no
        // segment would look selected until the mode first changes.
        UpdateSelectedSegment();
    }

    public AppThemeMode Theme
    {
        get => (AppThemeMode)GetValue(ThemeProperty);
        set => SetValue(ThemeProperty, value);
    }

    private static void OnThemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((ThemeToggle)d).UpdateSelectedSegment();

    // The "Selected" Tag drives the segment's background / border
    // triggers in the control template; setting it on every change
    // (rather than a trigger per segment) keeps the three-way
    // exclusivity explicit.
    private void UpdateSelectedSegment()
    {
        SystemButton.Tag = Theme == AppThemeMode.System ? "Selected" : null;
        LightButton.Tag = Theme == AppThemeMode.Light ? "Selected" : null;
        DarkButton.Tag = Theme == AppThemeMode.Dark ? "Selected" : null;
    }

    /// <summary>
    /// Clicking the already-selected segment sets an equal value, which raises no change and leaves
    /// the Tags as they are.
    /// </summary>
    private void SystemButton_Click(object sender, RoutedEventArgs e) => Theme = AppThemeMode.System;
    private void LightButton_Click(object sender, RoutedEventArgs e) => Theme = AppThemeMode.Light;
    private void DarkButton_Click(object sender, RoutedEventArgs e) => Theme = AppThemeMode.Dark;
}
