namespace Input.Observer.Config.Core.Scripts;

/// <summary>Where in the text the lexer stands.</summary>
public enum ScriptLexicalState
{
    /// <summary>
    /// A comment or string may carry on across lines, so the state is kept between them.
    /// </summary>
    Code = 0,
    LineComment = 1,
    BlockComment = 2,
    String = 3,
}
