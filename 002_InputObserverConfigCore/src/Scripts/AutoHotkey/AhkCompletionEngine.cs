/*
 * Builds one completion list from the given context variables and the AHK function,
 * builtin-variable and keyword tables, sorted once at construction. Complete then filters that
 * shared list by the identifier prefix before the caret, and only does so when the lexical scanner
 * reports normal code at the caret. Items carry no chain, and ChainedList always returns an empty
 * list.
 */
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Scripts.AutoHotkey;

/// AHK completion source (spec §5): builtin functions/variables, the keyword list, and
/// the action's context variables, sorted by display text.
public sealed class AhkCompletionEngine : IScriptCompleter {
    /// <summary>
    /// Automatic completion needs at least this many prefix characters. A manual request accepts a
    /// shorter prefix, or an empty one.
    /// </summary>
    public const int MinAutoPrefixLength = 2;

    private readonly IReadOnlyList<CompletionItem> _items;

    public AhkCompletionEngine(IEnumerable<(AhkContextVariable Variable, string Doc)> contextVariables) {
        var items = new List<CompletionItem>();
        items.AddRange(contextVariables.Select(v => new CompletionItem(
            v.Variable.Name, v.Variable.Name, CompletionKind.Variable, CompletionChain.None, Description: v.Doc)));
        items.AddRange(AhkLanguage.Functions.Select(f =>
            new CompletionItem(f, f, CompletionKind.Builtin, CompletionChain.None)));
        items.AddRange(AhkLanguage.BuiltinVariables.Select(v =>
            new CompletionItem(v, v, CompletionKind.Variable, CompletionChain.None)));
        items.AddRange(AhkLanguage.Keywords.Select(k =>
            new CompletionItem(k, k, CompletionKind.Keyword, CompletionChain.None)));
        // Sorting ignores case and keeps duplicates. OrderBy is stable, so items with equal names
        // keep insertion order, with context variables first.
        _items = items.OrderBy(i => i.DisplayText, StringComparer.OrdinalIgnoreCase).ToList();
    }

    public bool IsIdentifierChar(char c) => AhkLanguage.IsIdentifierChar(c);

    public IReadOnlyList<CompletionItem> ChainedList(CompletionItem accepted) => [];

    public CompletionResult? Complete(string text, int caret, bool manual) {
        // An out-of-range caret is pulled into the text. For example, caret 10 on a 4-character
        // text becomes 4.
        caret = Math.Clamp(caret, 0, text.Length);
        // No completion is offered when the scanner reports any state other than Normal at the
        // caret.
        if (AhkLexicalScanner.StateAt(text, caret) != LexState.Normal) return null;

        // Identifier prefix behind the caret; not after `.` member access (spec §5.6).
        var replaceStart = caret;
        while (replaceStart > 0 && AhkLanguage.IsIdentifierChar(text[replaceStart - 1])) replaceStart--;
        // The prefix is a member name after a dot, as in "obj.Na", so no completion is offered.
        if (replaceStart > 0 && text[replaceStart - 1] == '.') return null;
        var prefix = text[replaceStart..caret];
        // A prefix that starts with a digit, such as "2x", is a number, not a name.
        if (prefix.Length > 0 && char.IsDigit(prefix[0])) return null;     // numeric literal

        if (prefix.Length == 0 && !manual) return null;
        // Manual requests with an empty prefix match every item. Automatic ones need "Ms" or
        // longer.
        if (!manual && prefix.Length < MinAutoPrefixLength) return null;

        var matches = _items
            .Where(i => i.MatchText.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            .ToList();
        // replaceStart tells the caller where the prefix begins. For text "x := Ms" with the caret
        // at the end, it is 5, and the prefix "Ms" is replaced.
        return matches.Count == 0 ? null : new CompletionResult(replaceStart, matches);
    }
}
