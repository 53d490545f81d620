/*
 * Declares the two dependency properties a segmented selector binds to: Options holds the items to
 * choose among, and SelectedOption holds the chosen one.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

public partial class SegmentedControl : UserControl
{
    public static readonly DependencyProperty OptionsProperty = DependencyProperty.Register(
        nameof(Options),
        typeof(IEnumerable),
        typeof(SegmentedControl));

    /// <summary>
    /// Binds two-way by default, so a binding on SelectedOption writes the user's choice back to
    /// its source without Mode=TwoWay.
    /// </summary>
    public static readonly DependencyProperty SelectedOptionProperty = DependencyProperty.Register(
        nameof(SelectedOption),
        typeof(object),
        typeof(SegmentedControl),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

    public SegmentedControl()
    {
        InitializeComponent();
    }

    public IEnumerable? Options
    {
        get => (IEnumerable?)GetValue(OptionsProperty);
        set => SetValue(OptionsProperty, value);
    }

    public object? SelectedOption
    {
        get => GetValue(SelectedOptionProperty);
        set => SetValue(SelectedOptionProperty, value);
    }
}
