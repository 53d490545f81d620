/*
 * Shows a signature and an optional description for a built-in, and hides everything unless
 * advanced mode is on. Both dependency properties share one change callback. That callback
 * recomputes all text and visibility from the current values each time, so nothing is carried
 * between updates.
 */
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Inline help panel for a recognized DSL built-in, rendered via a Border.
/// </summary>
public partial class SignatureHelp : UserControl
{
    public static readonly DependencyProperty BuiltinProperty =
        DependencyProperty.Register(nameof(Builtin), typeof(BuiltinInfo), typeof(SignatureHelp),
            new PropertyMetadata(null, OnChanged));

    /// <summary>
    /// Advanced-mode flag. The help panel is hidden unless this is set.
    /// </summary>
    public static readonly DependencyProperty IsAdvancedModeProperty =
        DependencyProperty.Register(nameof(IsAdvancedMode), typeof(bool), typeof(SignatureHelp),
            new PropertyMetadata(false, OnChanged));

    public SignatureHelp()
    {
        InitializeComponent();
    }

    public BuiltinInfo? Builtin
    {
        get => (BuiltinInfo?)GetValue(BuiltinProperty);
        set => SetValue(BuiltinProperty, value);
    }

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    /// <summary>
    /// Shared by both properties. Update reads both current values, so it doesn't matter which
    /// property is set first.
    /// </summary>
    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((SignatureHelp)d).Update();

    private void Update()
    {
        SignatureText.Text = Builtin?.Signature ?? string.Empty;
        DescriptionText.Text = Builtin?.Description ?? string.Empty;
        // A null built-in or an empty description collapses the description line, leaving only the
        // signature text.
        DescriptionText.Visibility = string.IsNullOrEmpty(Builtin?.Description)
            ? Visibility.Collapsed : Visibility.Visible;
        // Setting Builtin while IsAdvancedMode is false still fills both texts, but keeps them
        // collapsed until advanced mode turns on.
        Panel.Visibility = IsAdvancedMode && Builtin != null
            ? Visibility.Visible : Visibility.Collapsed;
    }
}
