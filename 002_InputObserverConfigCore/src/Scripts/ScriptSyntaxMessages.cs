/*
 * Composite format strings for syntax messages, whose placeholders take a bracket and a line
 * number.
 */
namespace Input.Observer.Config.Core.Scripts;

/// <summary>The formats of the syntax messages.</summary>
internal static class ScriptSyntaxMessages
{
    public const string UnterminatedCommentFormat = "unterminated /* comment (line {0})";
    public const string UnterminatedStringFormat = "unterminated string (line {0})";
    public const string UnexpectedClosingBracketFormat = "unexpected \"{0}\" with nothing open to close (line {1})";
    public const string MissingClosingBracketFormat = "missing closing \"{0}\" (line {1})";
}
