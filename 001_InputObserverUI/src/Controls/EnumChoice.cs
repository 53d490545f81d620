namespace Input.Observer.UI.Controls;

/// <summary>An enum value with the label a combo box shows for it.</summary>
public sealed record EnumChoice<T>(T Value, string Label);
