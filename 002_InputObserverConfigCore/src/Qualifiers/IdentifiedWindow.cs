namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>A top-level window as a rule sees it: its title, class and the program that owns it.</summary>
public sealed record IdentifiedWindow(string Title, string ClassName, string ExecutableName, string ExecutablePath)
{
    /// <summary>The property a rule of <paramref name="kind"/> compares its pattern against.</summary>
    public string ValueFor(QualifierKind kind) => kind switch
    {
        QualifierKind.WindowTitle => Title,
        QualifierKind.WindowClassName => ClassName,
        QualifierKind.ExecutablePath => ExecutablePath,
        _ => ExecutableName,
    };
}
