namespace Input.Observer.Config.Core.Autocorrect;

/// <summary>
/// Carries the row now at the place of the rows just removed, or null when none survived.
/// </summary>
public sealed class AutocorrectRowsReplacedEventArgs(AutocorrectRow? select) : EventArgs
{
    /// <summary>
    /// The row to select once the view is refilled.
    /// </summary>
    public AutocorrectRow? Select { get; } = select;
}
