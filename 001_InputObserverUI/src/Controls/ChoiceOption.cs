namespace Input.Observer.UI.Controls;

/// <summary>
/// One (value, displayName) option. <c>Value</c> is the typed
/// identifier; <c>DisplayName</c> is the user-facing label.
/// </summary>
public sealed record ChoiceOption(object Value, string DisplayName)
{
    /// <summary>
    /// Lets controls without a display template show the label instead of the record's default
    /// text.
    /// </summary>
    public override string ToString() => DisplayName;
}
