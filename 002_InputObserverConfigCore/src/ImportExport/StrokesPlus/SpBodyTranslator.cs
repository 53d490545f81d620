using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>The body an item carries once it has been translated, and which translator produced it.</summary>
/// <remarks>
/// <paramref name="Engine"/> names what did the work — empty when nothing was
/// translated. <paramref name="Complete"/> says whether the translation covered
/// everything.
/// </remarks>
public sealed record SpTranslation(string Engine, string Body, bool Complete) {
    /// <summary>Nothing translated.</summary>
    public static SpTranslation Empty {
        // Complete is true because an empty payload loses nothing in translation.
        get;
    } = new(Engine: "", Body: string.Empty, Complete: true);
}

/// <summary>
/// Translates both payload kinds: scripts through <see cref="SpScriptTranslator"/>
/// and steps through <see cref="SpStepsTranslator"/>.
/// </summary>
public sealed class SpBodyTranslator : ISpBodyTranslator {
    private readonly SpStepsTranslator _steps;
    private readonly SpScriptTranslator _script = new();

    /// <summary>Creates the provider for one catalogue.</summary>
    public SpBodyTranslator(IBuiltinCatalog catalog) => _steps = new SpStepsTranslator(catalog);

    /// <summary>The body for a script payload, through <see cref="SpScriptTranslator"/>.</summary>
    public SpTranslation TranslateScript(string javaScript) => _script.Translate(javaScript);

    /// <summary>The body for a step payload, through <see cref="SpStepsTranslator"/>.</summary>
    public SpTranslation TranslateSteps(IReadOnlyList<SpActionStep> steps) => _steps.Translate(steps);
}

/// <summary>Translates nothing; keeps the original payload as comment lines.</summary>
public sealed class SpCommentOnlyTranslator : ISpBodyTranslator {
    /// <summary>Comments the script verbatim, one marker per line.</summary>
    public SpTranslation TranslateScript(string javaScript) =>
        string.IsNullOrWhiteSpace(javaScript)
            ? SpTranslation.Empty
            : new SpTranslation(Engine: "script", SpComments.Lines(javaScript), false);

    /// <summary>Comments each step, one line per step.</summary>
    public SpTranslation TranslateSteps(IReadOnlyList<SpActionStep> steps) =>
        steps.Count == 0
            ? SpTranslation.Empty
            : new SpTranslation(Engine: "script", string.Join("\n", steps.Select(SpComments.Step)), false);
}

/// <summary>Writes the original SP.net content as marked comment lines.</summary>
public static class SpComments {
    /// <summary>Every emitted line starts with this.</summary>
    public const string Marker = "// SP.net: ";

    /// <summary>A script, kept in <paramref name="code"/>, one marker per line.</summary>
    public static string Lines(string code) =>
        string.Join("\n", code.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n').Select(l => Marker + l));

    /// <summary>One step — its method and what it was given — as one comment.</summary>
    public static string Step(SpActionStep step) {
        StringBuilder line = new();
        line.Append(Marker);
        // Inactive steps are still written out, but flagged so they can be told apart from steps
        // that ran.
        if (!step.Active) {
            line.Append("(inactive) ");
        }

        // A missing method name prints as ?, so the step still yields a well-formed line such as
        // "// SP.net: ?(x = 1)".
        line.Append(step.Method ?? "?").Append('(');
        // A parameter fed by the call stack has no value of its own; saying so is the comment's whole job.
        line.Append(string.Join(", ", (step.MethodParameters ?? []).Select(Parameter)));
        line.Append(')');
        return line.ToString();
    }

    private static string Parameter(SpStepParameter p) {
        // A stack-fed parameter has no JSON value to print, so the placeholder stands in for it
        // instead of reading Value.
        string value = p.FromStack ? "<stack>" : Value(p.Value);
        // A missing parameter name also prints as ?.
        return (p.Name ?? "?") + " = " + value;
    }

    /// <summary>
    /// Scalars render as literals. Objects and arrays fall back to raw JSON with line breaks
    /// flattened, so the value stays on the one marker-prefixed comment line. For example, [1,\n2]
    /// becomes [1, 2].
    /// </summary>
    private static string Value(JsonElement value) => value.ValueKind switch {
        JsonValueKind.String => '"' + value.GetString()!.Replace("\r\n", "\n").Replace('\r', '\n').Replace('\n', ' ') + '"',
        JsonValueKind.Number => value.GetRawText(),
        JsonValueKind.True => "true",
        JsonValueKind.False => "false",
        JsonValueKind.Null or JsonValueKind.Undefined => "null",
        _ => value.GetRawText().Replace("\r", string.Empty).Replace("\n", " "),
    };
}
