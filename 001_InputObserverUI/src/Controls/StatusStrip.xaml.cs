/*
 * Exposes engine state, profile, config state, a warning flag and an unsaved-change count as
 * bindable dependency properties for the control's XAML. Only the count has a change callback.
 * That callback turns the number into a read-only display string, which outside code can read but
 * not write because its key stays private. The other properties only store values and carry no
 * logic here.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

public partial class StatusStrip : UserControl
{
    public static readonly DependencyProperty EngineStateProperty =
        DependencyProperty.Register(nameof(EngineState), typeof(string), typeof(StatusStrip),
            new PropertyMetadata(null));

    public static readonly DependencyProperty ProfileProperty =
        DependencyProperty.Register(nameof(Profile), typeof(string), typeof(StatusStrip),
            new PropertyMetadata(null));

    public static readonly DependencyProperty ConfigStateProperty =
        DependencyProperty.Register(nameof(ConfigState), typeof(string), typeof(StatusStrip),
            new PropertyMetadata(null));

    /// <summary>
    /// The callback doesn't run for the default value, so the default of 0 must match the empty
    /// default of UnsavedText for the two to agree before any count is set.
    /// </summary>
    public static readonly DependencyProperty UnsavedCountProperty =
        DependencyProperty.Register(nameof(UnsavedCount), typeof(int), typeof(StatusStrip),
            new PropertyMetadata(0, OnUnsavedCountChanged));

    /// <summary>
    /// Holding the key privately means only this class can write UnsavedText. The public field
    /// below exposes the same property for reading and binding.
    /// </summary>
    private static readonly DependencyPropertyKey UnsavedTextPropertyKey =
        DependencyProperty.RegisterReadOnly(nameof(UnsavedText), typeof(string),
            typeof(StatusStrip), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty UnsavedTextProperty =
        UnsavedTextPropertyKey.DependencyProperty;

    /// <summary>
    /// Stored only; nothing in this class reads or sets it.
    /// </summary>
    public static readonly DependencyProperty IsEngineStateWarningProperty =
        DependencyProperty.Register(nameof(IsEngineStateWarning), typeof(bool), typeof(StatusStrip),
            new PropertyMetadata(false));

    /// <summary>
    /// There is no setter; the value changes only through the count callback.
    /// </summary>
    public string UnsavedText => (string)GetValue(UnsavedTextProperty);

    private static void OnUnsavedCountChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // The text is rebuilt on each change. A count above zero is grouped with the current
        // culture's "N0" format (1234 becomes "1,234" under en-US) and inserted into the resource
        // format string. Zero or a negative count yields an empty string.
        var count = (int)e.NewValue;
        d.SetValue(UnsavedTextPropertyKey,
            count > 0 ? string.Format(CultureInfo.CurrentCulture,
                Strings.StatusStripUnsavedCountFormat, count.ToString("N0", CultureInfo.CurrentCulture)) : string.Empty);
    }

    public bool IsEngineStateWarning
    {
        get => (bool)GetValue(IsEngineStateWarningProperty);
        set => SetValue(IsEngineStateWarningProperty, value);
    }
    public StatusStrip()
    {
        InitializeComponent();
    }

    public string EngineState
    {
        get => (string)GetValue(EngineStateProperty);
        set => SetValue(EngineStateProperty, value);
    }

    public string Profile
    {
        get => (string)GetValue(ProfileProperty);
        set => SetValue(ProfileProperty, value);
    }

    public string ConfigState
    {
        get => (string)GetValue(ConfigStateProperty);
        set => SetValue(ConfigStateProperty, value);
    }

    public int UnsavedCount
    {
        get => (int)GetValue(UnsavedCountProperty);
        set => SetValue(UnsavedCountProperty, value);
    }
}
