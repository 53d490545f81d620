/*
 * Pairs a value with a display label for list controls. ToString returns the label, and the hash
 * code follows the value so it agrees with Equals.
 */
namespace Input.Observer.UI.Controls;

public sealed class LabeledOption<TValue>(TValue value, string displayName)
{
	public TValue Value { get; } = value;

	public string DisplayName { get; } = displayName;

	public override string ToString() => DisplayName;

	// Equality covers only the underlying value, not DisplayName.
	public override bool Equals(object? obj) => obj is LabeledOption<TValue> other && EqualityComparer<TValue>.Default.Equals(Value, other.Value);

	public override int GetHashCode() => EqualityComparer<TValue>.Default.GetHashCode(Value);
}
