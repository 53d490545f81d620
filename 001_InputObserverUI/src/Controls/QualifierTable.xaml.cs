/*
 * Edits a collection of qualifier rules in a grid and, for each rule, asks the scan service how
 * many open windows it matches, writing the resulting status and text back onto the rule. Setting
 * Rules moves the collection and per-rule change handlers from the old collection to the new one
 * and rescans. Edits that affect matching restart that rule's scan. The per-rule token sources in
 * _scans make sure only the latest scan's result is written. Loading rescans everything, unloading
 * cancels every pending scan, and the identify button fills a rule's value from a captured window.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

public partial class QualifierTable : UserControl
{
	/// <summary>
	/// The change callback passes the old collection so AttachRules can unhook it before hooking
	/// the new one.
	/// </summary>
	public static readonly DependencyProperty RulesProperty =
		DependencyProperty.Register(nameof(Rules),
			typeof(ObservableCollection<QualifierRule>),
			typeof(QualifierTable),
			new PropertyMetadata(null, OnRulesChanged));

	/// <summary>
	/// Every rule is rescanned when the service changes; a null service resets each rule to Unknown
	/// with empty text.
	/// </summary>
	public static readonly DependencyProperty ScanServiceProperty =
		DependencyProperty.Register(nameof(ScanService),
			typeof(IWindowScanService),
			typeof(QualifierTable),
			new PropertyMetadata(null, OnScanServiceChanged));

	public static IReadOnlyList<EnumChoice<QualifierKind>> KindChoices { get; } =
	[
		new(QualifierKind.ExecutableName,  Strings.QualifierKindExecutableName),
		new(QualifierKind.ExecutablePath,  Strings.QualifierKindExecutablePath),
		new(QualifierKind.WindowTitle,     Strings.QualifierKindWindowTitle),
		new(QualifierKind.WindowClassName, Strings.QualifierKindWindowClassName),
	];

	public static IReadOnlyList<EnumChoice<QualifierMatchType>> MatchTypeChoices { get; } =
	[
		new(QualifierMatchType.Exact,      Strings.QualifierMatchExact),
		new(QualifierMatchType.Contains,   Strings.QualifierMatchContains),
		new(QualifierMatchType.StartsWith, Strings.QualifierMatchStartsWith),
		new(QualifierMatchType.EndsWith,   Strings.QualifierMatchEndsWith),
		new(QualifierMatchType.Wildcard,   Strings.QualifierMatchWildcard),
		new(QualifierMatchType.Regex,      Strings.QualifierMatchRegex),
	];

	public static readonly DependencyProperty IdentifyServiceProperty =
		DependencyProperty.Register(nameof(IdentifyService),
			typeof(IWindowIdentifyService), typeof(QualifierTable), new PropertyMetadata(null));

	/// <summary>
	/// Hides the title when false, for callers that supply their own heading.
	/// </summary>
	public static readonly DependencyProperty ShowTitleProperty =
		DependencyProperty.Register(nameof(ShowTitle), typeof(bool), typeof(QualifierTable),
			new PropertyMetadata(true, (d, e) =>
				((QualifierTable)d).TitleText.Visibility =
					(bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

	/// <summary>
	/// The rules the table edits. Each row binds to a rule property directly; the grid
	/// being the authoring surface, there is no detail panel to split it from.
	/// </summary>
	public ObservableCollection<QualifierRule>? Rules
	{
		get => (ObservableCollection<QualifierRule>?)GetValue(RulesProperty);
		set => SetValue(RulesProperty, value);
	}

	/// <summary>
	/// Counts the open windows each rule matches. When unset, the count column stays empty.
	/// </summary>
	public IWindowScanService? ScanService
	{
		get => (IWindowScanService?)GetValue(ScanServiceProperty);
		set => SetValue(ScanServiceProperty, value);
	}

	public bool ShowTitle
	{
		get => (bool)GetValue(ShowTitleProperty);
		set => SetValue(ShowTitleProperty, value);
	}

	public IWindowIdentifyService? IdentifyService
	{
		get => (IWindowIdentifyService?)GetValue(IdentifyServiceProperty);
		set => SetValue(IdentifyServiceProperty, value);
	}

	/// <summary>
	/// Holds each rule's latest scan source; entries stay after a scan completes and leave only
	/// through Cancel or CancelAllScans, which also cancel and dispose them.
	/// </summary>
	private readonly Dictionary<QualifierRule, CancellationTokenSource> _scans = [];
	private ObservableCollection<QualifierRule>? _subscribed;

	public QualifierTable()
	{
		InitializeComponent();
		// Unloading cancels pending scans, so loading must rescan to refresh counts that may be
		// stale or were never written.
		Unloaded += (_, _) => CancelAllScans();
		Loaded += (_, _) => RescanAll();
	}

	/// <summary>
	/// Set while a capture is awaited, so a second press cannot start an overlapping capture.
	/// </summary>
	private bool _identifying;

	private static void OnRulesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
		((QualifierTable)d).AttachRules((ObservableCollection<QualifierRule>?)e.OldValue);

	private static void OnScanServiceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
		((QualifierTable)d).RescanAll();

	private void AttachRules(ObservableCollection<QualifierRule>? old)
	{
		if (old is not null)
		{
			old.CollectionChanged -= OnRulesCollectionChanged;
			foreach (var rule in old)
				rule.PropertyChanged -= OnRulePropertyChanged;
		}

		// Cancelling first stops scans for the previous rules from running on after the grid has
		// switched collections.
		CancelAllScans();
		_subscribed = Rules;
		Table.ItemsSource = Rules;
		if (_subscribed is not null)
		{
			_subscribed.CollectionChanged += OnRulesCollectionChanged;
			foreach (var rule in _subscribed)
				rule.PropertyChanged += OnRulePropertyChanged;
		}

		RescanAll();
	}

	/// <summary>
	/// Removed rules are unhooked and their scans cancelled; added rules are hooked and scanned at
	/// once, so a rule added with a value shows its count straight away.
	/// </summary>
	private void OnRulesCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		if (e.OldItems is not null)
			foreach (QualifierRule rule in e.OldItems)
			{
				rule.PropertyChanged -= OnRulePropertyChanged;
				Cancel(rule);
			}

		if (e.NewItems is not null)
			foreach (QualifierRule rule in e.NewItems)
			{
				rule.PropertyChanged += OnRulePropertyChanged;
				_ = ScanAsync(rule);
			}
	}

	private void OnRulePropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// Only the properties that decide matching trigger a scan; MatchesStatus and MatchesText,
		// which the scan itself sets, are not listed, so writing a result never starts another
		// scan.
		if (sender is QualifierRule rule
			&& e.PropertyName is nameof(QualifierRule.Kind) or nameof(QualifierRule.MatchType)
				or nameof(QualifierRule.Value) or nameof(QualifierRule.CaseSensitive))
			_ = ScanAsync(rule);
	}

	private void RescanAll()
	{
		if (Rules is null)
			return;
		foreach (var rule in Rules)
			_ = ScanAsync(rule);
	}

	private async Task ScanAsync(QualifierRule rule)
	{
		// Restart, never queue: each scan enumerates every window, so stacking scans
		// behind a run of edits piles work up.
		Cancel(rule);

		var scanner = ScanService;
		if (scanner is null)
		{
			rule.MatchesStatus = QualifierMatchesStatus.Unknown;
			rule.MatchesText = string.Empty;
			return;
		}

		var cts = new CancellationTokenSource();
		_scans[rule] = cts;

		try
		{
			var result = await scanner.CountMatchesAsync(rule, cts.Token);
			// A newer scan may cancel this one after the service has already returned a result
			// without throwing; returning here keeps that stale count from overwriting the newer
			// one.
			if (cts.IsCancellationRequested)
				return;

			// An invalid pattern takes precedence over any count. Otherwise a count of 1234 is
			// formatted with N0, giving "1,234" under en-US, and inserted into the open-windows
			// format.
			if (result.IsInvalidPattern)
			{
				rule.MatchesStatus = QualifierMatchesStatus.InvalidPattern;
				rule.MatchesText = Strings.QualifierMatchesInvalidPattern;
			}
			else if (result.Count > 0)
			{
				rule.MatchesStatus = QualifierMatchesStatus.Matched;
				rule.MatchesText = string.Format(
					System.Globalization.CultureInfo.CurrentCulture,
					Strings.QualifierMatchesOpenFormat,
					result.Count.ToString("N0", System.Globalization.CultureInfo.CurrentCulture));
			}
			else
			{
				rule.MatchesStatus = QualifierMatchesStatus.NoneOpen;
				rule.MatchesText = Strings.QualifierMatchesNoneOpen;
			}
		}
		catch (OperationCanceledException)
		{
			// A superseded scan.
		}
	}

	private void Cancel(QualifierRule rule)
	{
		// Does nothing when the rule has no entry, for example when no scan service was set at the
		// time of its last scan.
		if (_scans.Remove(rule, out var cts))
		{
			cts.Cancel();
			cts.Dispose();
		}
	}

	private void CancelAllScans()
	{
		foreach (var cts in _scans.Values)
		{
			cts.Cancel();
			cts.Dispose();
		}
		_scans.Clear();
	}

	private void OnAddClick(object sender, RoutedEventArgs e)
	{
		// Nothing happens while Rules is null; otherwise the collection-changed handler hooks the
		// new rule and scans it.
		Rules?.Add(new QualifierRule());
	}

	private async void OnIdentifyMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		// Handled before the capture so nothing underneath opens or selects behind it.
		e.Handled = true;

		// Returns early while another capture is running, when no identify service is set, or when
		// the pressed element's DataContext is not a rule.
		if (_identifying
			|| IdentifyService is not { } identifier
			|| (sender as FrameworkElement)?.DataContext is not QualifierRule rule)
			return;

		_identifying = true;
		try
		{
			// Only the value for the kind the rule currently matches on.
			var value = (await identifier.IdentifyAsync(CancellationToken.None))
				?.ValueFor(rule.Kind);
			// A null or empty capture leaves the value as it is; assigning Value raises
			// PropertyChanged, which rescans the rule.
			if (!string.IsNullOrEmpty(value))
				rule.Value = value;
		}
		catch (Exception ex) when (ex is InvalidOperationException or System.ComponentModel.Win32Exception)
		{
			// The capture failed; the rule keeps its value.
		}
		finally
		{
			_identifying = false;
		}
	}

	private void OnRemoveClick(object sender, RoutedEventArgs e)
	{
		// Removal goes through the collection, so OnRulesCollectionChanged unhooks the rule and
		// cancels its scan.
		if ((sender as FrameworkElement)?.DataContext is QualifierRule rule)
			Rules?.Remove(rule);
	}
}
