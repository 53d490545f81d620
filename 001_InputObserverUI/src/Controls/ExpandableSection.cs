/*
 * Wraps a body in a grid "chrome" with a full-screen toggle, and on Expand moves that whole chrome
 * out of this border into the inherited `ExpandedEditorLayer`, moving it back on Collapse.
 * Collapse runs from the toggle, Escape, unload, hiding, or the layer's release callback when
 * another section takes over. While hosted, the chrome carries copies of DataContext and page
 * scope plus inherited IsExpanded and IsFilling flags, and descendants marked Fill swap their
 * fixed height for Auto. The toggle button itself is reparented into a host decorator, either the
 * explicit `InlineToggleHost` or the last loaded decorator marked IsToggleHost, and each host is
 * shown only while it holds a visible toggle. `_expandedIn` is the single expanded/collapsed state
 * that every placement and text method reads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;
using Border = System.Windows.Controls.Border;
using Button = System.Windows.Controls.Button;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Inline section with an optional one-edit-at-a-time full-window takeover. Normal mode keeps
/// the fill hierarchy; expanded mode hosts the same body in the app-owned layer.
/// </summary>
[System.Windows.Markup.ContentProperty(nameof(Body))]
public sealed class ExpandableSection : Border
{
    /// <summary>
    /// Body is the XAML content property; the callback forwards it into the body host inside the
    /// chrome.
    /// </summary>
    public static readonly DependencyProperty BodyProperty = DependencyProperty.Register(
        nameof(Body),
        typeof(UIElement),
        typeof(ExpandableSection),
        new PropertyMetadata(null, OnBodyChanged));

    /// <summary>
    /// Inherits, so every descendant of the chrome sees true while hosted; the callback acts only
    /// on elements that also set Fill.
    /// </summary>
    public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.RegisterAttached(
        "IsExpanded",
        typeof(bool),
        typeof(ExpandableSection),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits, OnIsExpandedChanged));

    /// <summary>
    /// Inherited marker set on the chrome while expanded or when FillsInline is true; nothing in
    /// this class reads it.
    /// </summary>
    public static readonly DependencyProperty IsFillingProperty = DependencyProperty.RegisterAttached(
        "IsFilling",
        typeof(bool),
        typeof(ExpandableSection),
        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>
    /// Turns IsFilling on even while collapsed.
    /// </summary>
    public static readonly DependencyProperty FillsInlineProperty = DependencyProperty.Register(
        nameof(FillsInline),
        typeof(bool),
        typeof(ExpandableSection),
        new PropertyMetadata(false, static (d, _) => ((ExpandableSection)d).ApplyFilling()));

    /// <summary>
    /// Opt-in flag: only elements with Fill have their Height swapped on expand and restored on
    /// collapse.
    /// </summary>
    public static readonly DependencyProperty FillProperty = DependencyProperty.RegisterAttached(
        "Fill",
        typeof(bool),
        typeof(ExpandableSection),
        new PropertyMetadata(false));

    /// <summary>
    /// Set on the chrome and inherited, so any descendant, such as a toggle host, can find its
    /// owning section even after the chrome moves into the layer.
    /// </summary>
    public static readonly DependencyProperty SectionProperty = DependencyProperty.RegisterAttached(
        "Section",
        typeof(ExpandableSection),
        typeof(ExpandableSection),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>
    /// Marks a decorator inside the section that claims the toggle when it loads.
    /// </summary>
    public static readonly DependencyProperty IsToggleHostProperty = DependencyProperty.RegisterAttached(
        "IsToggleHost",
        typeof(bool),
        typeof(ExpandableSection),
        new PropertyMetadata(false, OnIsToggleHostChanged));

    /// <summary>
    /// Explicit toggle host, used only while collapsed; when expanded the toggle goes to the loaded
    /// host or back into the chrome.
    /// </summary>
    public static readonly DependencyProperty InlineToggleHostProperty = DependencyProperty.Register(
        nameof(InlineToggleHost),
        typeof(Decorator),
        typeof(ExpandableSection),
        new PropertyMetadata(null, OnInlineToggleHostChanged));

    /// <summary>
    /// Private storage for a Fill element's pre-expansion local Height.
    /// </summary>
    private static readonly DependencyProperty InlineHeightProperty = DependencyProperty.RegisterAttached(
        "InlineHeight",
        typeof(object),
        typeof(ExpandableSection));

    /// <summary>
    /// Sentinel meaning "there was no local Height", distinct from nothing having been saved at
    /// all.
    /// </summary>
    private static readonly object NoLocalHeight = new();

    private readonly Grid _chrome;
    private readonly ContentControl _bodyHost;
    private readonly Button _toggle;
    private readonly System.Windows.Shapes.Path _glyph;
    /// <summary>
    /// Layer currently hosting the chrome; non-null exactly while expanded.
    /// </summary>
    private ExpandedEditorLayer? _expandedIn;
    /// <summary>
    /// Most recently loaded decorator marked IsToggleHost.
    /// </summary>
    private Decorator? _toggleHost;

    public ExpandableSection()
    {
        _chrome = new Grid();
        _bodyHost = new ContentControl { Focusable = false, IsTabStop = false };
        _glyph = new System.Windows.Shapes.Path { Width = 14d, Height = 14d, Stretch = System.Windows.Media.Stretch.Uniform };
        _toggle = new Button
        {
            Content = _glyph,
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
            VerticalAlignment = VerticalAlignment.Top,
            Visibility = Visibility.Collapsed
        };
        _toggle.SetResourceReference(FrameworkElement.StyleProperty, "IconButtonStyle");

        // The icon's fill follows the button's foreground, so the glyph tracks the button style's
        // state colours.
        _glyph.SetBinding(System.Windows.Shapes.Shape.FillProperty,
            new Binding(nameof(System.Windows.Controls.Control.Foreground)) { Source = _toggle });
        _toggle.Click += (_, _) => Toggle();

        _chrome.Children.Add(_bodyHost);
        PlaceToggle();
        // Set on the chrome rather than on this border, so the value still inherits into the body
        // once the chrome is moved into the layer.
        _chrome.SetValue(SectionProperty, this);
        _chrome.KeyDown += OnChromeKeyDown;

        Child = _chrome;
        ApplyToggleText();
        Loaded += (_, _) => UpdateToggleVisibility();
        // Unloading or hiding collapses first, so the chrome is not left stranded in the layer.
        Unloaded += (_, _) => Collapse();
        IsVisibleChanged += (_, e) =>
        {
            if (!(bool)e.NewValue) Collapse();
            UpdateToggleVisibility();
        };
    }

    public UIElement? Body
    {
        get => (UIElement?)GetValue(BodyProperty);
        set => SetValue(BodyProperty, value);
    }

    public bool FillsInline
    {
        get => (bool)GetValue(FillsInlineProperty);
        set => SetValue(FillsInlineProperty, value);
    }

    public Decorator? InlineToggleHost
    {
        get => (Decorator?)GetValue(InlineToggleHostProperty);
        set => SetValue(InlineToggleHostProperty, value);
    }

    public static bool GetIsExpanded(DependencyObject element) => (bool)element.GetValue(IsExpandedProperty);
    public static void SetIsExpanded(DependencyObject element, bool value) => element.SetValue(IsExpandedProperty, value);
    public static bool GetIsFilling(DependencyObject element) => (bool)element.GetValue(IsFillingProperty);
    public static void SetIsFilling(DependencyObject element, bool value) => element.SetValue(IsFillingProperty, value);
    public static bool GetFill(DependencyObject element) => (bool)element.GetValue(FillProperty);
    public static void SetFill(DependencyObject element, bool value) => element.SetValue(FillProperty, value);
    public static ExpandableSection? GetSection(DependencyObject element) => (ExpandableSection?)element.GetValue(SectionProperty);
    public static bool GetIsToggleHost(DependencyObject element) => (bool)element.GetValue(IsToggleHostProperty);
    public static void SetIsToggleHost(DependencyObject element, bool value) => element.SetValue(IsToggleHostProperty, value);

    private static void OnBodyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((ExpandableSection)d)._bodyHost.Content = e.NewValue;
    }

    private static void OnIsToggleHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Unsubscribing before subscribing keeps a single handler when the flag is set true again;
        // setting false just unsubscribes.
        if (d is not Decorator host) return;
        host.Loaded -= OnToggleHostLoaded;
        if ((bool)e.NewValue) host.Loaded += OnToggleHostLoaded;
    }

    private static void OnToggleHostLoaded(object sender, RoutedEventArgs e)
    {
        var host = (Decorator)sender;
        var section = GetSection(host);
        // Only a new host is adopted; the previous host is then synced and collapses because it no
        // longer holds the toggle.
        if (section is not null && !ReferenceEquals(section._toggleHost, host))
        {
            var previousHost = section._toggleHost;
            section._toggleHost = host;
            section.PlaceToggle();
            section.SyncHostVisibility(previousHost);
        }
    }

    private static void OnInlineToggleHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var section = (ExpandableSection)d;
        section.PlaceToggle();
        // The old host is synced so it collapses once it has lost the toggle.
        section.SyncHostVisibility(e.OldValue as Decorator);
    }

    private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not FrameworkElement element || !GetFill(element)) return;

        if ((bool)e.NewValue)
        {
            // A plain number is saved, otherwise the sentinel, and Height becomes NaN (Auto); e.g.
            // Height 200 is saved as 200 and restored to 200 on collapse, while anything
            // non-numeric means collapse clears Height instead.
            var local = element.ReadLocalValue(FrameworkElement.HeightProperty);
            element.SetValue(InlineHeightProperty, local is double ? local : NoLocalHeight);
            element.Height = double.NaN;
        }
        else
        {
            var inlineHeight = element.ReadLocalValue(InlineHeightProperty);
            if (inlineHeight is double height)
            {
                element.Height = height;
            }
            else if (inlineHeight == NoLocalHeight)
            {
                element.ClearValue(FrameworkElement.HeightProperty);
            }
            else
            {
                // Nothing was saved for this element, so its Height is left as it is.
                return;
            }

            element.ClearValue(InlineHeightProperty);
        }
    }

    private void Toggle()
    {
        if (_expandedIn is null) Expand(); else Collapse();
    }

    private void Expand()
    {
        // No-op when already expanded or when no layer is inherited.
        if (_expandedIn is not null || ExpandedEditorLayer.GetLayer(this) is not { } layer) return;

        // Pinning MinHeight to the current height keeps the inline slot the same size after the
        // chrome leaves.
        MinHeight = ActualHeight;
        // Once detached, the chrome no longer inherits DataContext or page from this border, so
        // both are carried over explicitly.
        _chrome.SetBinding(FrameworkElement.DataContextProperty,
            new Binding(nameof(DataContext)) { Source = this });
        _chrome.SetValue(PageScope.PageProperty, PageScope.GetPage(this));
        _chrome.SetValue(IsExpandedProperty, true);
        // An element can have only one parent, so it is detached here before the layer adopts it.
        Child = null;
        // Set before ApplyFilling and PlaceToggle because both read the expanded state.
        _expandedIn = layer;
        ApplyFilling();
        PlaceToggle();
        // Passing Collapse lets the layer evict this section when another section calls Show.
        layer.Show(_chrome, Collapse);
        ApplyToggleText();
        // Focus is deferred to Input priority so it happens after the reparented chrome is laid
        // out.
        FocusLater(_toggle);
    }

    private void Collapse()
    {
        if (_expandedIn is not { } layer) return;

        // Cleared first so a nested Collapse becomes a no-op and the steps below see the collapsed
        // state.
        _expandedIn = null;
        // Release ignores the call if the layer already holds other content.
        layer.Release(_chrome);
        _chrome.ClearValue(IsExpandedProperty);
        _chrome.ClearValue(PageScope.PageProperty);
        _chrome.ClearValue(FrameworkElement.DataContextProperty);
        ApplyFilling();
        // Re-adopted only after the layer has let go of the chrome.
        Child = _chrome;
        ClearValue(MinHeightProperty);
        PlaceToggle();
        ApplyToggleText();
        // Refocusing is skipped when this runs because the section was hidden.
        if (IsVisible) FocusLater(_toggle);
    }

    private void ApplyFilling()
    {
        // IsFilling is on when expanded or when FillsInline is true; for example, collapsed with
        // FillsInline false clears it.
        if (_expandedIn is not null || FillsInline)
            _chrome.SetValue(IsFillingProperty, true);
        else
            _chrome.ClearValue(IsFillingProperty);
    }

    private void PlaceToggle()
    {
        // While collapsed the order is InlineToggleHost, then the loaded host, then the chrome's
        // own grid; while expanded InlineToggleHost is skipped.
        Decorator? host = _expandedIn is null ? InlineToggleHost ?? _toggleHost : _toggleHost;
        if (host is not null)
        {
            if (!ReferenceEquals(host.Child, _toggle))
            {
                // The toggle is removed from its current decorator or panel before it is added to
                // the new parent.
                DetachToggle();
                host.Child = _toggle;
            }
        }
        else if (!_chrome.Children.Contains(_toggle))
        {
            DetachToggle();
            _chrome.Children.Add(_toggle);
        }

        // Both hosts are synced so whichever one lost the toggle collapses.
        SyncHostVisibility(_toggleHost);
        SyncHostVisibility(InlineToggleHost);
    }

    private void DetachToggle()
    {
        if (_toggle.Parent is Decorator decorator)
            decorator.Child = null;
        else if (_toggle.Parent is Panel panel)
            panel.Children.Remove(_toggle);
    }

    private void UpdateToggleVisibility()
    {
        // Shown only when a layer exists, and the section is either expanded or currently visible.
        var visible = ExpandedEditorLayer.GetLayer(this) is not null && (_expandedIn is not null || IsVisible);
        _toggle.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        SyncHostVisibility(_toggleHost);
        SyncHostVisibility(InlineToggleHost);
    }

    private void SyncHostVisibility(Decorator? host)
    {
        if (host is not null)
            host.Visibility = ReferenceEquals(host.Child, _toggle) && _toggle.Visibility == Visibility.Visible
                ? Visibility.Visible
                : Visibility.Collapsed;
    }

    private void OnChromeKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        // KeyDown bubbles up from the body, so Escape pressed anywhere inside the expanded chrome
        // collapses it.
        if (e.Key == System.Windows.Input.Key.Escape && _expandedIn is not null)
        {
            Collapse();
            e.Handled = true;
        }
    }

    private void FocusLater(UIElement element)
    {
        Dispatcher.InvokeAsync(() => element.Focus(), System.Windows.Threading.DispatcherPriority.Input);
    }

    private void ApplyToggleText()
    {
        var expanded = _expandedIn is not null;
        // The same text serves as both tooltip and accessible name.
        var tooltip = expanded ? Strings.ExpandableSectionCollapse : Strings.ExpandableSectionExpand;
        _toggle.ToolTip = tooltip;
        System.Windows.Automation.AutomationProperties.SetName(_toggle, tooltip);
        _glyph.SetResourceReference(System.Windows.Shapes.Path.DataProperty,
            expanded ? "IconExitFullScreen" : "IconFullScreen");
    }
}

/// <summary>
/// Single full-window layer owned by a page. Only one section content may be hosted at a time; the
/// content control's current parent is authoritative, so stale cleanup cannot release a replacement.
/// </summary>
public sealed class ExpandedEditorLayer : Border
{
    /// <summary>
    /// Inherits, so any section under the element where the layer is set can find it.
    /// </summary>
    public static readonly DependencyProperty LayerProperty = DependencyProperty.RegisterAttached(
        "Layer",
        typeof(ExpandedEditorLayer),
        typeof(ExpandedEditorLayer),
        new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

    /// <summary>
    /// Element hidden while the layer shows content.
    /// </summary>
    public static readonly DependencyProperty CoveredContentProperty = DependencyProperty.Register(
        nameof(CoveredContent),
        typeof(UIElement),
        typeof(ExpandedEditorLayer),
        new PropertyMetadata(null));

    /// <summary>
    /// Release callback of the current occupant, invoked when another content replaces it.
    /// </summary>
    private Action? _release;

    public ExpandedEditorLayer()
    {
        Visibility = Visibility.Collapsed;
        SetResourceReference(BackgroundProperty, "BgRaised");
        SetResourceReference(BorderBrushProperty, "Border");
        SetResourceReference(BorderThicknessProperty, "BorderThin");
        SetResourceReference(CornerRadiusProperty, "RadiusCard");
        Padding = new Thickness(18d, 14d, 18d, 14d);
    }

    public static ExpandedEditorLayer? GetLayer(DependencyObject element) =>
        (ExpandedEditorLayer?)element.GetValue(LayerProperty);

    public static void SetLayer(DependencyObject element, ExpandedEditorLayer? value) =>
        element.SetValue(LayerProperty, value);

    public UIElement? CoveredContent
    {
        get => (UIElement?)GetValue(CoveredContentProperty);
        set => SetValue(CoveredContentProperty, value);
    }

    public void Show(UIElement content, Action release)
    {
        // Evicts the previous occupant first: if section A is expanded and B expands, A's Collapse
        // calls Release for A's chrome, which clears Child before B's chrome is set.
        _release?.Invoke();
        _release = release;
        Child = content;
        Visibility = Visibility.Visible;

        if (CoveredContent is { } covered)
        {
            // Hidden through opacity, hit testing and tab navigation rather than Visibility, so
            // the covered content keeps its layout slot.
            covered.Opacity = 0d;
            covered.IsHitTestVisible = false;
            System.Windows.Input.KeyboardNavigation.SetTabNavigation(
                covered, System.Windows.Input.KeyboardNavigationMode.None);
        }
    }

    public void Release(UIElement content)
    {
        // A release for content that has already been replaced is ignored.
        if (!ReferenceEquals(Child, content)) return;
        _release = null;
        Child = null;
        Visibility = Visibility.Collapsed;

        if (CoveredContent is { } covered)
        {
            // Clears the local values that Show set on the covered content.
            covered.ClearValue(OpacityProperty);
            covered.ClearValue(IsHitTestVisibleProperty);
            covered.ClearValue(System.Windows.Input.KeyboardNavigation.TabNavigationProperty);
        }
    }
}
