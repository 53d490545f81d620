/*
 * A switch control whose IsOn binds two-way by default and flips on each click of the track
 * button. Label and AccessibleName share one change callback, which writes the track button's
 * automation name from AccessibleName, then Label, then an empty string.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

// Switch-style toggle for an on/off setting: a single track button
// that flips IsOn when clicked. The CheckBox-style square stays right
// for checklists, a switch is right for an on/off setting.
public partial class Toggle : UserControl
{
    public static readonly DependencyProperty IsOnProperty = DependencyProperty.Register(
        nameof(IsOn), typeof(bool), typeof(Toggle),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    /// <summary>
    /// Besides its display use, a change here refreshes the track button's automation name through
    /// the shared callback.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        nameof(Label), typeof(string), typeof(Toggle), new PropertyMetadata(null,
            OnAccessibleNameInputChanged));

    /// <summary>
    /// Registered with the same callback as Label, so changing either one recomputes the name.
    /// </summary>
    public static readonly DependencyProperty AccessibleNameProperty = DependencyProperty.Register(
        nameof(AccessibleName), typeof(string), typeof(Toggle), new PropertyMetadata(null,
            OnAccessibleNameInputChanged));

    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
        nameof(Description), typeof(string), typeof(Toggle), new PropertyMetadata(null));

    public Toggle()
    {
        InitializeComponent();
    }

    public bool IsOn
    {
        get => (bool)GetValue(IsOnProperty);
        set => SetValue(IsOnProperty, value);
    }

    public string? Label
    {
        get => (string?)GetValue(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public string? Description
    {
        get => (string?)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    // Takes precedence over Label as the track button's AutomationProperties.Name.
    public string? AccessibleName
    {
        get => (string?)GetValue(AccessibleNameProperty);
        set => SetValue(AccessibleNameProperty, value);
    }

    private static void OnAccessibleNameInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var toggle = (Toggle)d;
        if (toggle.TrackButton is null) return; // Input set before InitializeComponent
        // With AccessibleName null and Label "Sound", the name becomes "Sound"; with both null it
        // becomes an empty string. The name is written only when one of the two changes.
        AutomationProperties.SetName(toggle.TrackButton, toggle.AccessibleName ?? toggle.Label ?? string.Empty);
    }

    /// <summary>
    /// Because IsOn binds two-way by default, the flipped value flows back to a bound source
    /// without an explicit binding mode.
    /// </summary>
    private void TrackButton_Click(object sender, RoutedEventArgs e)
        => IsOn = !IsOn;
}
