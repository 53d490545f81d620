/*
 * Lays out one settings line of label, optional description and editor, and decides whether that
 * line shows. ShowsRow hides advanced-only rows outside advanced mode and otherwise defers to
 * SettingsRowFilter.Matches with the label, description, changed flag and the inherited filter
 * text and mode. When any of these inputs changes, RowGrid is shown or collapsed and
 * ShowsRowChanged notifies a hosting SettingsCard. ApplyLayout switches the grid between a compact
 * form with a collapsible description and a wide form with a fixed label column.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Input.Observer.Config.Core.SettingsPages;

namespace Input.Observer.UI.Controls;

public partial class SettingsRow : UserControl
{
    /// <summary>
    /// Label, AdvancedOnly, IsAdvancedMode and the two filter properties feed ShowsRow, so they
    /// rerun UpdateShown. Description, IsEditorBelowLabel and IsExpanded go only to ApplyLayout.
    /// </summary>
    public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
        nameof(Label), typeof(string), typeof(SettingsRow), new PropertyMetadata(null, OnShowsRowInputChanged));
    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
        nameof(Description), typeof(string), typeof(SettingsRow), new PropertyMetadata(null, OnLayoutInputChanged));
    public static readonly DependencyProperty EditorProperty = DependencyProperty.Register(
        nameof(Editor), typeof(object), typeof(SettingsRow), new PropertyMetadata(null));
    public static readonly DependencyProperty IsEditorBelowLabelProperty = DependencyProperty.Register(
        nameof(IsEditorBelowLabel), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnLayoutInputChanged));
    public static readonly DependencyProperty IsCompactProperty = DependencyProperty.Register(
        nameof(IsCompact), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnCompactChanged));
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
        nameof(IsExpanded), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnLayoutInputChanged));
    public static readonly DependencyProperty IsChangedProperty = DependencyProperty.Register(
        nameof(IsChanged), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnChangedMarkerChanged));
    public static readonly DependencyProperty AdvancedOnlyProperty = DependencyProperty.Register(
        nameof(AdvancedOnly), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnShowsRowInputChanged));
    public static readonly DependencyProperty IsAdvancedModeProperty = DependencyProperty.Register(
        nameof(IsAdvancedMode), typeof(bool), typeof(SettingsRow), new PropertyMetadata(false, OnShowsRowInputChanged));

    /// <summary>
    /// AddOwner shares the SettingsFilter properties rather than creating new ones. A Text or Mode
    /// set on any ancestor is therefore inherited here under these names, with this class's
    /// callback attached.
    /// </summary>
    public static readonly DependencyProperty FilterTextProperty = SettingsFilter.TextProperty.AddOwner(
        typeof(SettingsRow),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, OnShowsRowInputChanged));
    public static readonly DependencyProperty FilterModeProperty = SettingsFilter.ModeProperty.AddOwner(
        typeof(SettingsRow),
        new FrameworkPropertyMetadata(SettingsFilterMode.All, FrameworkPropertyMetadataOptions.Inherits, OnShowsRowInputChanged));

    /// <summary>True when the row should render.</summary>
    public bool ShowsRow => (!AdvancedOnly || IsAdvancedMode) &&
                            SettingsRowFilter.Matches(
                                Label,
                                Description,
                                IsChanged,
                                AdvancedOnly,
                                (SettingsFilterMode)GetValue(FilterModeProperty),
                                (string?)GetValue(FilterTextProperty));

    public event EventHandler? ShowsRowChanged;

    private static void OnShowsRowInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((SettingsRow)d).UpdateShown();

    private static void OnChangedMarkerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var row = (SettingsRow)d;
        row.ChangedDot.Visibility = row.IsChanged ? Visibility.Visible : Visibility.Collapsed;
        row.UpdateShown();
    }

    private static void OnLayoutInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((SettingsRow)d).ApplyLayout();

    private static void OnCompactChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var row = (SettingsRow)d;
        row.ApplyLayout();
        // Compactness does not affect ShowsRow, but the event still fires so a hosting card picks
        // the matching padding resource for this row's cell.
        row.ShowsRowChanged?.Invoke(row, EventArgs.Empty);
    }

    public SettingsRow()
    {
        // ApplyLayout runs once after the named elements exist, because property callbacks do not
        // fire for default values.
        InitializeComponent();
        RowGrid.SizeChanged += (_, _) => UpdateCompactEditorWidth();
        ApplyLayout();
    }

    private void UpdateCompactEditorWidth()
    {
        // Caps the editor so the star label column keeps its 160 minimum, leaving room for the
        // chevron and 20 units of slack. Example: a grid of 500 with a chevron of 24 gives 500 -
        // 160 - 24 - 20 = 296, and a grid of 150 goes negative and is clamped to 0. Before the
        // first layout ActualWidth is 0, and outside the compact side-by-side form there is no
        // cap.
        EditorHost.MaxWidth = IsCompact && !IsEditorBelowLabel && RowGrid.ActualWidth > 0
            ? Math.Max(
                0,
                RowGrid.ActualWidth - LabelColumn.MinWidth - ChevronColumn.ActualWidth - 20)
            : double.PositiveInfinity;
    }

    private void UpdateShown()
    {
        // Only the inner grid collapses and the row's own Visibility stays as it is, which is why
        // SettingsCard also reads ShowsRow.
        RowGrid.Visibility = ShowsRow ? Visibility.Visible : Visibility.Collapsed;
        ShowsRowChanged?.Invoke(this, EventArgs.Empty);
    }

    private void ApplyLayout()
    {
        var hasDescription = !string.IsNullOrEmpty(Description);
        var belowLabel = IsEditorBelowLabel;

        if (IsCompact)
        {
            // Compact form: the label takes the spare width and the editor sizes to its content at
            // the right. The description hides behind the toggle, shows only while IsExpanded and
            // is also offered as the label's tooltip.
            LabelColumn.Width = new GridLength(1, GridUnitType.Star);
            LabelColumn.MinWidth = 160;
            EditorColumn.Width = belowLabel ? new GridLength(0) : GridLength.Auto;
            ChevronColumn.Width = GridLength.Auto;
            EditorHost.HorizontalAlignment = belowLabel
                ? System.Windows.HorizontalAlignment.Stretch
                : System.Windows.HorizontalAlignment.Right;
            DescriptionToggle.Visibility = hasDescription ? Visibility.Visible : Visibility.Collapsed;
            DescriptionText.Visibility = hasDescription && IsExpanded
                ? Visibility.Visible
                : Visibility.Collapsed;
            LabelText.ToolTip = hasDescription ? DescriptionTip() : null;
        }
        else
        {
            // Wide form: a fixed 210 label column, the editor filling the rest and no chevron. A
            // non-empty description is always shown inline.
            LabelColumn.Width = new GridLength(210);
            LabelColumn.MinWidth = 0;
            EditorColumn.Width = new GridLength(1, GridUnitType.Star);
            ChevronColumn.Width = new GridLength(0);
            EditorHost.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            DescriptionToggle.Visibility = Visibility.Collapsed;
            DescriptionText.Visibility = hasDescription ? Visibility.Visible : Visibility.Collapsed;
            LabelText.ToolTip = null;
        }

        // With the editor below the label, it moves to the second row, spans the first two columns
        // and gets an 8-unit gap above. Otherwise it sits in the second column of the first row.
        Grid.SetRow(EditorHost, belowLabel ? 1 : 0);
        Grid.SetColumn(EditorHost, belowLabel ? 0 : 1);
        Grid.SetColumnSpan(EditorHost, belowLabel ? 2 : 1);
        EditorHost.Margin = belowLabel ? new Thickness(0, 8, 0, 0) : new Thickness(0);
        // Runs last so the cap uses the MinWidth just set on the label column.
        UpdateCompactEditorWidth();
    }

    private TextBlock DescriptionTip()
    {
        // A new wrapped block, capped at 360, is built on each compact layout pass, so the tooltip
        // follows the current Description.
        var block = BidiText.Block(Description);
        block.TextWrapping = TextWrapping.Wrap;
        block.MaxWidth = 360;
        return block;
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

    public object? Editor
    {
        get => GetValue(EditorProperty);
        set => SetValue(EditorProperty, value);
    }

    public bool IsEditorBelowLabel
    {
        get => (bool)GetValue(IsEditorBelowLabelProperty);
        set => SetValue(IsEditorBelowLabelProperty, value);
    }

    public bool IsCompact
    {
        get => (bool)GetValue(IsCompactProperty);
        set => SetValue(IsCompactProperty, value);
    }

    public bool IsExpanded
    {
        get => (bool)GetValue(IsExpandedProperty);
        set => SetValue(IsExpandedProperty, value);
    }

    public bool IsChanged
    {
        get => (bool)GetValue(IsChangedProperty);
        set => SetValue(IsChangedProperty, value);
    }

    public bool AdvancedOnly
    {
        get => (bool)GetValue(AdvancedOnlyProperty);
        set => SetValue(AdvancedOnlyProperty, value);
    }

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }
}
