namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// The statement language's lexical facts: keywords and the identifier character classes.
/// </summary>
public static class ScriptLanguage
{
    /// <summary>
    /// Identifiers the statement language reserves.
    /// </summary>
    public static readonly IReadOnlyList<string> Keywords = ["if", "else", "for", "true", "false"];

    /// <summary>The line comment marker the editor toggle assumes.</summary>
    public const string LineCommentMarker = "//";

    /// <summary>Whether <paramref name="c"/> belongs to a script identifier.</summary>
    public static bool IsIdentifierChar(char c) => char.IsAsciiLetterOrDigit(c) || c == '_';

    /// <summary>Whether <paramref name="c"/> may open a script identifier.</summary>
    public static bool IsIdentifierStart(char c) => char.IsAsciiLetter(c) || c == '_';
}
