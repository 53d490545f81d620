/*
 * Shows a set of issues as cards grouped by severity and title. Items in Issues are opaque
 * objects. Every field (Severity, Title, Detail, Row, Resolve, ResolveAll, Note) is obtained by
 * calling TextConverter with that part name as the parameter. Changes to Issues, to its collection
 * notifications, to TextConverter, or to either command queue one Rebuild on the dispatcher.
 * Rebuild regroups the issues, restores each group's expanded state by key, and updates
 * HiddenSummary's badge and severity. CanHide and IsHidden let the user fold the whole list into
 * HiddenSummary, whose command shows it again.
 */
using Input.Observer.Config.Core.Conflicts;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

public partial class IssueList : UserControl
{
    // Groups with more rows than this become collapsible.
    private const int FoldThreshold = 4;
    internal const int CollapsedRows = 3;

    public static readonly DependencyProperty IssuesProperty =
        DependencyProperty.Register(nameof(Issues), typeof(IEnumerable), typeof(IssueList), new PropertyMetadata(null, OnIssuesChanged));
    public static readonly DependencyProperty TextConverterProperty =
        DependencyProperty.Register(nameof(TextConverter), typeof(System.Windows.Data.IValueConverter), typeof(IssueList),
            new PropertyMetadata(null, OnInputChanged));
    public static readonly DependencyProperty ResolveCommandProperty =
        DependencyProperty.Register(nameof(ResolveCommand), typeof(System.Windows.Input.ICommand), typeof(IssueList),
            new PropertyMetadata(null, OnInputChanged));
    public static readonly DependencyProperty ResolveAllCommandProperty =
        DependencyProperty.Register(nameof(ResolveAllCommand), typeof(System.Windows.Input.ICommand), typeof(IssueList),
            new PropertyMetadata(null, OnInputChanged));

    public static readonly DependencyProperty ItemMarginProperty =
        DependencyProperty.Register(nameof(ItemMargin), typeof(Thickness), typeof(IssueList), new PropertyMetadata(new Thickness(0, 0, 0, 10)));

    public static readonly DependencyProperty CanHideProperty =
        DependencyProperty.Register(nameof(CanHide), typeof(bool), typeof(IssueList),
            new PropertyMetadata(false, OnHideStateChanged));

    /// <summary>
    /// Binds two-way by default, so hiding with the link or restoring from the summary flows back
    /// to the bound source.
    /// </summary>
    public static readonly DependencyProperty IsHiddenProperty =
        DependencyProperty.Register(nameof(IsHidden), typeof(bool), typeof(IssueList),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnHideStateChanged));

    private static void OnHideStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((IssueList)d).UpdateHideState();

    private void OnHideClick(object sender, RoutedEventArgs e) => IsHidden = true;

    /// <summary>
    /// With zero issues, neither the summary nor the hide link shows and Groups stays visible,
    /// whatever IsHidden says.
    /// </summary>
    private void UpdateHideState()
    {
        var hidden = CanHide && IsHidden && _issueCount > 0;
        HiddenSummary.Visibility = hidden ? Visibility.Visible : Visibility.Collapsed;
        Groups.Visibility = hidden ? Visibility.Collapsed : Visibility.Visible;
        HideLink.Visibility = CanHide && !IsHidden && _issueCount > 0 ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Keys of folded groups the user expanded. The ordinal comparer matches the key dictionary in
    /// Rebuild.
    /// </summary>
    private readonly HashSet<string> _expanded = new(System.StringComparer.Ordinal);
    /// <summary>
    /// The collection currently subscribed to, kept so its handler can be removed when Issues is
    /// replaced.
    /// </summary>
    private INotifyCollectionChanged? _watched;
    /// <summary>
    /// Set while a Rebuild is pending, so a burst of changes produces only one rebuild.
    /// </summary>
    private bool _rebuildQueued;
    private int _issueCount;

    public IssueList()
    {
        InitializeComponent();
        // HiddenSummary's resolve command is used to show the list again.
        HiddenSummary.ResolveCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(() => IsHidden = false);
    }

    public IEnumerable? Issues
    {
        get => (IEnumerable?)GetValue(IssuesProperty);
        set => SetValue(IssuesProperty, value);
    }

    public System.Windows.Data.IValueConverter TextConverter
    {
        get => (System.Windows.Data.IValueConverter)GetValue(TextConverterProperty);
        set => SetValue(TextConverterProperty, value);
    }

    public System.Windows.Input.ICommand? ResolveCommand
    {
        get => (System.Windows.Input.ICommand?)GetValue(ResolveCommandProperty);
        set => SetValue(ResolveCommandProperty, value);
    }

    public System.Windows.Input.ICommand? ResolveAllCommand
    {
        get => (System.Windows.Input.ICommand?)GetValue(ResolveAllCommandProperty);
        set => SetValue(ResolveAllCommandProperty, value);
    }

    public Thickness ItemMargin
    {
        get => (Thickness)GetValue(ItemMarginProperty);
        set => SetValue(ItemMarginProperty, value);
    }

    public bool CanHide
    {
        get => (bool)GetValue(CanHideProperty);
        set => SetValue(CanHideProperty, value);
    }

    public bool IsHidden
    {
        get => (bool)GetValue(IsHiddenProperty);
        set => SetValue(IsHiddenProperty, value);
    }

    private static void OnIssuesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var list = (IssueList)d;
        if (list._watched is not null)
        {
            // The weak event manager unsubscribes the old collection before the new one is hooked,
            // so only the current source triggers rebuilds.
            CollectionChangedEventManager.RemoveHandler(list._watched, list.OnCollectionChanged);
        }
        list._watched = e.NewValue as INotifyCollectionChanged;
        if (list._watched is not null)
        {
            CollectionChangedEventManager.AddHandler(list._watched, list.OnCollectionChanged);
        }
        list.QueueRebuild();
    }

    private static void OnInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((IssueList)d).QueueRebuild();

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => QueueRebuild();

    private void QueueRebuild()
    {
        if (_rebuildQueued) return;
        _rebuildQueued = true;
        // Render priority runs the rebuild after the current changes have settled, for example
        // after Issues and TextConverter are set in the same pass.
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, Rebuild);
    }

    private void Rebuild()
    {
        _rebuildQueued = false;
        // A null Issues yields an empty list.
        var issues = (Issues?.Cast<object>() ?? []).ToList();

        // Issues are grouped by severity and title, in the order each group
        // first appears.
        var groups = new List<IssueGroup>();
        var buckets = new Dictionary<string, List<object>>(System.StringComparer.Ordinal);
        var order = new List<(string key, ConflictSeverity severity, string title)>();
        foreach (var issue in issues)
        {
            // A missing severity, or a value that is not a ConflictSeverity, falls back to Info. A
            // title that is not a string becomes empty.
            var severity = Text(issue, "Severity") is ConflictSeverity s ? s : ConflictSeverity.Info;
            var title = Text(issue, "Title") as string ?? string.Empty;
            var key = ((int)severity).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\u0001" + title;

            if (!buckets.TryGetValue(key, out var bucket))
            {
                bucket = new List<object>();
                buckets.Add(key, bucket);
                order.Add((key, severity, title));
            }
            bucket.Add(issue);
        }

        foreach (var (key, severity, title) in order)
        {
            var members = buckets[key];
            // A group with one member uses that issue's own detail and resolve action. Larger
            // groups are folded with one row per issue.
            groups.Add(members.Count == 1 ? Lone(members[0], severity, title) : Folded(key, members, severity, title));
        }

        // Drops expanded state for keys absent from this rebuild, so a group that vanishes and
        // returns later starts collapsed.
        _expanded.IntersectWith(buckets.Keys);
        Groups.ItemsSource = groups;

        _issueCount = issues.Count;
        HiddenSummary.Badge = _issueCount.ToString(System.Globalization.CultureInfo.CurrentCulture);
        // Takes the highest severity by enum order, or Info when there are no groups.
        HiddenSummary.Severity = groups.Count > 0 ? groups.Max(g => g.Severity) : ConflictSeverity.Info;

        UpdateHideState();
    }

    private IssueGroup Lone(object issue, ConflictSeverity severity, string title)
    {
        // No resolve label is produced when there is no command to run.
        var resolve = ResolveCommand is null ? string.Empty : Label(issue, "Resolve");
        // An empty key and no rows: lone groups are never tracked in _expanded.
        return new IssueGroup(string.Empty, severity, title, [])
        {
            Detail = Label(issue, "Detail"),
            ResolveLabel = resolve,
            ResolveCommand = ResolveCommand,
            ResolveCommandParameter = issue,
        };
    }

    private IssueGroup Folded(string key, List<object> members, ConflictSeverity severity, string title)
    {
        // Each row shows the "Row" text when it is non-empty, otherwise the "Detail" text.
        var rows = members.Select(issue => new IssueRow(issue, Label(issue, "Row") is { Length: > 0 } row ? row : Label(issue, "Detail"),
            ResolveCommand is null ? string.Empty : Label(issue, "Resolve"))).ToList();

        var group = new IssueGroup(key, severity, title, rows)
        {
            Badge = members.Count.ToString(System.Globalization.CultureInfo.CurrentCulture),
            Note = Label(members[0], "Note"),
        };
        // Labels for the group come from the first member. The command parameter is an array of
        // all members.
        group.ResolveLabel = ResolveAllCommand is null ? string.Empty : Label(members[0], "ResolveAll");
        group.ResolveCommand = ResolveAllCommand;
        group.ResolveCommandParameter = members.ToArray();

        // Only groups above FoldThreshold rows are collapsible. The saved choice is reapplied so a
        // rebuild keeps it.
        group.IsCollapsible = rows.Count > FoldThreshold;
        group.SetExpanded(_expanded.Contains(key));
        return group;
    }

    /// <summary>
    /// The clicked element's DataContext is the group. Recording the key in _expanded lets the
    /// choice survive the next Rebuild.
    /// </summary>
    private void OnToggleClick(object sender, RoutedEventArgs e)
    {
        if (sender is not System.Windows.FrameworkElement { DataContext: IssueGroup group }) return;
        var expanded = !group.IsExpanded;
        if (expanded) _expanded.Add(group.Key); else _expanded.Remove(group.Key);
        group.SetExpanded(expanded);
    }

    /// <summary>
    /// The part name is passed as the converter parameter. Without a converter every issue lands in
    /// Info with an empty title.
    /// </summary>
    private object? Text(object issue, string part) => TextConverter?.Convert(issue, typeof(object), part, CultureInfo.CurrentCulture);
    /// <summary>
    /// Any result that is not a string becomes empty.
    /// </summary>
    private string Label(object issue, string part) => Text(issue, part) as string ?? string.Empty;
}
