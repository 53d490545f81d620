namespace Input.Observer.Config.Core.Scripts;

/// <summary>Offers completions in the script editor.</summary>
public interface IScriptCompleter
{
    /// <summary>
    /// Manual is true when the user asked for completions rather than typing.
    /// </summary>
    CompletionResult? Complete(string text, int caret, bool manual);

    IReadOnlyList<CompletionItem> ChainedList(CompletionItem accepted);

    /// <summary>
    /// Decides where the word under the caret starts and ends.
    /// </summary>
    bool IsIdentifierChar(char c);
}
