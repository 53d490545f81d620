/*
 * Defines two attached properties that flow down the element tree: a filter query in Text and how
 * to apply it in Mode. When nothing is set they are null and SettingsFilterMode.All. Both inherit,
 * so setting them once on a container reaches every descendant. SettingsRow adds itself as an
 * owner of both and works out again whether it shows when either value changes.
 */
using System.Windows;
using Input.Observer.Config.Core.SettingsPages;

namespace Input.Observer.UI.Controls;

public static class SettingsFilter
{
    /// <summary>The tab's raw query, inherited by every row below the tab host.</summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached(
        "Text",
        typeof(string),
        typeof(SettingsFilter),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>How the inherited query is interpreted.</summary>
    public static readonly DependencyProperty ModeProperty = DependencyProperty.RegisterAttached(
        "Mode",
        typeof(SettingsFilterMode),
        typeof(SettingsFilter),
        new FrameworkPropertyMetadata(SettingsFilterMode.All, FrameworkPropertyMetadataOptions.Inherits));

    public static string? GetText(DependencyObject element) => (string?)element.GetValue(TextProperty);
    public static void SetText(DependencyObject element, string? value) => element.SetValue(TextProperty, value);
    public static SettingsFilterMode GetMode(DependencyObject element) =>
        (SettingsFilterMode)element.GetValue(ModeProperty);
    public static void SetMode(DependencyObject element, SettingsFilterMode value) =>
        element.SetValue(ModeProperty, value);
}
