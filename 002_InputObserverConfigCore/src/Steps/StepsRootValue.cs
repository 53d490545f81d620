namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// One parsed <c>Key = literal</c> declaration from a <c>.steps</c> file.
/// <para/>
/// <paramref name="Key"/> is the identifier the macro call site references.
/// <paramref name="Text"/> is the literal body with the opening <c>{{ </c> and closing <c> }}</c> whitespace framing stripped.
/// <paramref name="Kind"/> records which of the three literal forms was authored, including any preserved block tag.
/// </summary>
public sealed record StepsRootValue( string Key, string Text, StepLiteralKind Kind );
