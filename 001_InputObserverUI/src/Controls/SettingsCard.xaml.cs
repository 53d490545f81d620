/*
 * Builds a card that wraps each element in Rows in a bordered cell inside RowsHost and keeps those
 * cells in step with the rows' visibility. Any change to Rows rebuilds the cells. It also
 * re-subscribes to each row's Visibility and, for SettingsRow items, to ShowsRowChanged. Either
 * signal reruns the separator pass. That pass collapses hidden cells, draws a top border only
 * between visible rows and collapses the whole card when no row is visible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Input.Observer.UI.Controls;

[ContentProperty(nameof(Rows))]
public partial class SettingsCard : UserControl
{
    public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
        nameof(Title),
        typeof(string),
        typeof(SettingsCard));

    public static readonly DependencyProperty HeaderContentProperty = DependencyProperty.Register(
        nameof(HeaderContent),
        typeof(object),
        typeof(SettingsCard));

    public static readonly DependencyProperty ConfigKeyTagProperty = DependencyProperty.Register(
        nameof(ConfigKeyTag),
        typeof(string),
        typeof(SettingsCard));

    public static readonly DependencyProperty IsAdvancedModeProperty = DependencyProperty.Register(
        nameof(IsAdvancedMode),
        typeof(bool),
        typeof(SettingsCard),
        new PropertyMetadata(false));

    public SettingsCard()
    {
        InitializeComponent();
        Rows.CollectionChanged += (_, _) => RebuildRows();
    }

    /// <summary>
    /// ContentProperty points here, so elements written inside the card in XAML are added to this
    /// collection, and each addition triggers a rebuild.
    /// </summary>
    public ObservableCollection<UIElement> Rows { get; } = [];

    public string? Title
    {
        get => (string?)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public object? HeaderContent
    {
        get => GetValue(HeaderContentProperty);
        set => SetValue(HeaderContentProperty, value);
    }

    public string? ConfigKeyTag
    {
        get => (string?)GetValue(ConfigKeyTagProperty);
        set => SetValue(ConfigKeyTagProperty, value);
    }

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    /// <summary>
    /// Used to watch Visibility on any UIElement row, since a plain UIElement exposes no
    /// per-instance change event for it.
    /// </summary>
    private static readonly DependencyPropertyDescriptor VisibilityDescriptor =
        DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(UIElement));

    /// <summary>
    /// Holds the rows currently subscribed to, so the next rebuild can detach from exactly those
    /// even after Rows has changed.
    /// </summary>
    private readonly List<UIElement> _watchedRows = [];

    private void RebuildRows()
    {
        // An element can have only one parent, so each old cell releases its row before the same
        // rows are wrapped in new cells.
        foreach (var removed in RowsHost.Children.OfType<Border>())
            removed.Child = null;

        RowsHost.Children.Clear();
        // Detaching here stops rows that have left Rows from driving this card. It also prevents a
        // double subscription for rows that stay.
        foreach (var previous in _watchedRows)
        {
            if (previous is SettingsRow previousRow)
                previousRow.ShowsRowChanged -= OnRowVisibilityInputChanged;
            VisibilityDescriptor.RemoveValueChanged(previous, OnRowVisibilityInputChanged);
        }
        _watchedRows.Clear();

        for (var i = 0; i < Rows.Count; i++)
        {
            var cell = new Border
            {
                BorderThickness = i == 0 ? new Thickness(0) : new Thickness(0, 1, 0, 0),
                Child = Rows[i],
            };
            cell.SetResourceReference(Border.BorderBrushProperty, "BorderRow");
            cell.SetResourceReference(Border.PaddingProperty, RowPaddingKey(Rows[i]));
            RowsHost.Children.Add(cell);
            _watchedRows.Add(Rows[i]);
            if (Rows[i] is SettingsRow row)
                row.ShowsRowChanged += OnRowVisibilityInputChanged;
            VisibilityDescriptor.AddValueChanged(Rows[i], OnRowVisibilityInputChanged);
        }

        UpdateRowSeparators();
    }

    private void OnRowVisibilityInputChanged(object? sender, EventArgs e) => UpdateRowSeparators();

    private void UpdateRowSeparators()
    {
        var hasVisibleRow = false;
        for (var i = 0; i < Rows.Count && i < RowsHost.Children.Count; i++)
        {
            var cell = (Border)RowsHost.Children[i];
            // A SettingsRow can be filtered out while its own Visibility stays Visible, so
            // ShowsRow is checked as well.
            var visible = Rows[i].Visibility == Visibility.Visible && Rows[i] is not SettingsRow { ShowsRow: false };
            cell.Visibility = visible
                ? Visibility.Visible
                : Visibility.Collapsed;
            // Example: rows that are hidden, visible, visible give cells that are collapsed,
            // visible with no border, and visible with a top border, so no line sits above the
            // first row shown.
            cell.BorderThickness = visible && hasVisibleRow
                ? new Thickness(0, 1, 0, 0)
                : new Thickness(0);
            // Padding is resolved again here because a SettingsRow raises ShowsRowChanged when
            // IsCompact changes.
            cell.SetResourceReference(Border.PaddingProperty, RowPaddingKey(Rows[i]));
            hasVisibleRow |= visible;
        }

        // A filter can hide every child. The card must disappear too instead of leaving
        // a header above an empty rounded container.
        if (Rows.Count > 0)
            SetCurrentValue(VisibilityProperty, hasVisibleRow ? Visibility.Visible : Visibility.Collapsed);
    }

    private static string RowPaddingKey(UIElement row)
        => row is SettingsRow { IsCompact: true } ? "DensitySettingsCompactRowPadding" : "DensitySettingsRowPadding";
}
