/*
 * Holds one titled group of conflict issues for a list view: a severity, optional detail, badge
 * and note text, an optional resolve command and the rows it lists. A collapsible group can show
 * only a short prefix of its rows. SetExpanded recomputes VisibleRows and raises change
 * notifications, so bound views refresh their rows and toggle text together.
 */
using System.ComponentModel;
using System.Windows.Input;

using Input.Observer.Config.Core.Conflicts;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

public sealed record IssueRow(object Issue, string Text, string ResolveLabel);

public sealed class IssueGroup : INotifyPropertyChanged
{
	private readonly IReadOnlyList<IssueRow> _rows;

	public IssueGroup(string key, ConflictSeverity severity, string title, IReadOnlyList<IssueRow> rows)
	{
		Key = key;
		Severity = severity;
		Title = title;
		_rows = rows;
		// Every row starts visible; the collapsed prefix applies only once SetExpanded runs.
		VisibleRows = rows;
	}

	public event PropertyChangedEventHandler? PropertyChanged;

	public string Key { get; }

	public ConflictSeverity Severity { get; }

	public string Title { get; }

	public string Detail { get; init; } = string.Empty;

	public string Badge { get; init; } = string.Empty;

	public string Note { get; init; } = string.Empty;

	public ICommand? ResolveCommand { get; set; }

	public object? ResolveCommandParameter { get; set; }

	public string ResolveLabel { get; set; } = string.Empty;

	public bool IsFolded => _rows.Count > 0;

	public bool IsCollapsible { get; set; }

	public bool IsExpanded { get; private set; }

	public IReadOnlyList<IssueRow> VisibleRows { get; private set; }

	/// <summary>
	/// Example: a collapsible group with 12 rows shows the show-all text filled with 12 while
	/// collapsed, and the show-fewer text once expanded.
	/// </summary>
	public string ToggleLabel => IsCollapsible
		? (IsExpanded ? Strings.IssueListShowFewer : string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.IssueListShowAllFormat, _rows.Count))
		: string.Empty;

	internal void SetExpanded(bool expanded)
	{
		IsExpanded = expanded;
		// The collapsed view is a new list holding the first IssueList.CollapsedRows rows. A group
		// that is not collapsible shows all of its rows whatever the expanded flag is.
		VisibleRows = IsCollapsible && !expanded ? _rows.Take(IssueList.CollapsedRows).ToList() : _rows;
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsExpanded)));
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VisibleRows)));
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ToggleLabel)));
	}
}
