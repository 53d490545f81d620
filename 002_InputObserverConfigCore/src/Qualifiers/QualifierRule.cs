using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>
/// Represents a qualifier rule configuration.
/// </summary>
public partial class QualifierRule : ObservableObject
{
    /// <summary>
    /// Gets or sets the kind of qualifier.
    /// </summary>
    [ObservableProperty]
    private QualifierKind _kind = QualifierKind.ExecutableName;

    /// <summary>
    /// Gets or sets the type of matching to perform.
    /// </summary>
    [ObservableProperty]
    private QualifierMatchType _matchType;

    /// <summary>
    /// Gets or sets the value to match against.
    /// </summary>
    [ObservableProperty, NotNull]
    private string _value = string.Empty;

    /// <summary>
    /// Gets or sets whether the match should be case-sensitive.
    /// </summary>
    [ObservableProperty]
    private bool _caseSensitive;

    /// <summary>
    /// Gets or sets whether the rule currently matches the active window.
    /// </summary>
    [ObservableProperty]
    private QualifierMatchesStatus _matchesStatus;

    /// <summary>
    /// Gets or sets the stringified version of the current matched data for UI.
    /// </summary>
    [ObservableProperty, NotNull]
    private string _matchesText = string.Empty;
}
