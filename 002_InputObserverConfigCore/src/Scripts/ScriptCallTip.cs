using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Scripts;

/// A reading of where the caret sits inside a call: the function being called, how many
/// commas at its depth separate the caret from its open parenthesis, and where that parenthesis is.
public sealed record ScriptCallContext(string Name, int ActiveParameter, int OpenParenOffset);

/// Everything to render one call signature help window with, built from the vocabulary entry. The
/// reference sentence is the description, and the parameter and return lines are facts the
/// function declares.
public sealed record CallTipModel(
    string Name,
    IReadOnlyList<string> ParameterLabels,
    int ActiveParameter,
    string ReturnKind,
    string Description)
{
    /// Whether the active parameter indexes an entry in ParameterLabels. False past the last
    /// parameter, so no bold range is defined there.
    public bool HasActiveParameter => ActiveParameter >= 0 && ActiveParameter < ParameterLabels.Count;

    /// The active parameter's own name and the sentence saying what an argument to it means. Empty
    /// when there is no active parameter.
    public string ActiveParameterName { get; init; } = string.Empty;
    public string ActiveParameterDescription { get; init; } = string.Empty;

    /// What the function produces, as the builtin describes it.
    public string ReturnsDescription { get; init; } = string.Empty;
}

/// The call signature help engine, pure over text and a catalog so it is testable without the
/// editor. It does not know where the caret is in pixels or where the document begins:
/// the editor decides both and asks here only what is being called and how to render it.
public static class ScriptCallTip
{
    /// The call the caret sits inside, found by scanning the text before the caret for the
    /// innermost unclosed named parenthesis and the commas at its depth. Strings and comments are
    /// skipped so a comma or a parenthesis written inside one is not counted as a boundary.
    public static ScriptCallContext? FindCall(string text, int caret)
    {
        // Clamp the caret so that a caret beyond the text, or a negative one, scans the whole text
        // or nothing, rather than running past the end.
        caret = Math.Clamp(caret, 0, text.Length);
        // The stack holds one entry per unclosed paren before the caret, innermost last. Each
        // entry records its name, the commas counted at its depth, and its offset.
        var stack = new List<(string Name, int Params, int Open)>();
        var state = ScriptLexicalState.Code;
        for (var i = 0; i < caret; i++)
        {
            var wasCode = state == ScriptLexicalState.Code;
            var next = ScriptLexicalScanner.Step(text, i, ref state);
            // Only a single character consumed in code that stays in code is checked as
            // punctuation. Parens and commas inside strings or comments, or as part of a longer
            // token, are skipped.
            if (!wasCode || state != ScriptLexicalState.Code || next != i)
            {
                i = next;
                continue;
            }

            switch (text[i])
            {
                case '(':
                    stack.Add((IdentifierBefore(text, i), 0, i));
                    break;
                case ')':
                    // A closing paren without a matching open one is ignored, so unbalanced text
                    // does not underflow the stack.
                    if (stack.Count > 0)
                    {
                        stack.RemoveAt(stack.Count - 1);
                    }

                    break;
                case ',':
                    if (stack.Count > 0)
                    {
                        // A comma counts only toward the innermost open paren. In "F(a, G(b, c"
                        // the caret is on parameter 1 of G, and F stays at 1.
                        var top = stack[^1];
                        stack[^1] = (top.Name, top.Params + 1, top.Open);
                    }

                    break;
            }
        }

        // The state left after the loop is the state at the caret.
        if (state != ScriptLexicalState.Code)
        {
            return null; // the caret is inside a string or comment, and nothing here is a call
        }

        for (var i = stack.Count - 1; i >= 0; i--)
        {
            // An unnamed paren is a grouping rather than a call, so the search moves outward.
            if (stack[i].Name.Length > 0)
            {
                return new ScriptCallContext(stack[i].Name, stack[i].Params, stack[i].Open);
            }
        }

        return null;
    }

    /// The signature help model for a call, or null when the name is not a known builtin, in which
    /// case there is no window to show. An unknown name is the normal state while the user is still
    /// typing it, so this is a lookup miss rather than an error to report.
    public static CallTipModel? Build(IScriptCatalog catalog, ScriptCallContext context)
    {
        var builtin = catalog.FindBuiltin(context.Name);
        if (builtin is null)
        {
            return null;
        }

        // The active index can run past the declared parameters, for example after an extra comma.
        // The model then has no active parameter, but the labels are kept.
        var active = context.ActiveParameter >= 0 && context.ActiveParameter < builtin.Parameters.Count
            ? builtin.Parameters[context.ActiveParameter]
            : null;
        return new CallTipModel(
            builtin.Name,
            builtin.Parameters.Select(p => $"{p.Name}: {p.Kind}").ToList(),
            context.ActiveParameter,
            builtin.ReturnKind.ToString(),
            builtin.ReferenceText)
        {
            ActiveParameterName = active?.Name ?? string.Empty,
            ActiveParameterDescription = active?.Description ?? string.Empty,
            ReturnsDescription = builtin.ReturnsDescription,
        };
    }

    /// The identifier immediately before an open paren, or empty when the paren is a grouping
    /// written on its own rather than the call of a named function.
    private static string IdentifierBefore(string text, int openParen)
    {
        var end = openParen;
        var start = end;
        while (start > 0 && ScriptLanguage.IsIdentifierChar(text[start - 1]))
        {
            start--;
        }

        // The run must begin with a valid identifier start. A run such as "2(" from "12(" yields
        // empty and is treated as grouping, not a call.
        return start < end && ScriptLanguage.IsIdentifierStart(text[start]) ? text[start..end] : string.Empty;
    }

}
