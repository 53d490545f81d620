/*
 * Shows a page header with a title, an optional subtitle, a primary action, secondary actions and
 * extra header controls. The class registers these five dependency properties, each defaulting to
 * null and none with a change callback, so setting them runs no code in this class.
 */
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Page header: title, optional subtitle, and action slot.
/// </summary>
public partial class PageHeader : UserControl
{
    public static readonly DependencyProperty TitleProperty =
        DependencyProperty.Register(
            nameof(Title),
            typeof(string),
            typeof(PageHeader),
            new PropertyMetadata(null));

    public static readonly DependencyProperty SubtitleProperty =
        DependencyProperty.Register(
            nameof(Subtitle),
            typeof(string),
            typeof(PageHeader),
            new PropertyMetadata(null));

    /// <summary>
    /// It is typed object, so any content can be assigned.
    /// </summary>
    public static readonly DependencyProperty PrimaryActionProperty =
        DependencyProperty.Register(
            nameof(PrimaryAction),
            typeof(object),
            typeof(PageHeader),
            new PropertyMetadata(null));

    /// <summary>
    /// It is the non-generic IEnumerable, so a collection of any element type can be assigned.
    /// </summary>
    public static readonly DependencyProperty SecondaryActionsProperty =
        DependencyProperty.Register(
            nameof(SecondaryActions),
            typeof(System.Collections.IEnumerable),
            typeof(PageHeader),
            new PropertyMetadata(null));

    /// <summary>
    /// Like PrimaryAction, it takes any object as content.
    /// </summary>
    public static readonly DependencyProperty HeaderControlsProperty =
        DependencyProperty.Register(
            nameof(HeaderControls),
            typeof(object),
            typeof(PageHeader),
            new PropertyMetadata(null));

    public PageHeader()
    {
        // It loads the header's markup; the properties are plain dependency properties that run no
        // code when their values change.
        InitializeComponent();
    }

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public string? Subtitle
    {
        get => (string?)GetValue(SubtitleProperty);
        set => SetValue(SubtitleProperty, value);
    }

    public object? PrimaryAction
    {
        get => GetValue(PrimaryActionProperty);
        set => SetValue(PrimaryActionProperty, value);
    }

    public System.Collections.IEnumerable? SecondaryActions
    {
        get => (System.Collections.IEnumerable?)GetValue(SecondaryActionsProperty);
        set => SetValue(SecondaryActionsProperty, value);
    }

    public object? HeaderControls
    {
        get => GetValue(HeaderControlsProperty);
        set => SetValue(HeaderControlsProperty, value);
    }
}
