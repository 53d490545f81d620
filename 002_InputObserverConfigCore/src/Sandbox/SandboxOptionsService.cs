/*
 * Holds the display text for a sandbox: an engine choice paired with its label, and a record of
 * wording and format strings where every property starts with a non-null default, so partial
 * initialisation still leaves usable values.
 */
namespace Input.Observer.Config.Core.Sandbox;

public sealed record SandboxEngineOption(SandboxEngine Engine, string Label)
{
    /// <summary>
    /// Replaces the record's generated ToString, which would print every member, so converting an
    /// option to a string shows only its label.
    /// </summary>
    public override string ToString() => Label;
}

public sealed record SandboxWords
{
    public string DefaultLayoutName { get; init; } = string.Empty;

    /// <summary>
    /// Format properties default to "{0}", so a single-argument string.Format call such as
    /// string.Format("{0}", "Layout 2") returns "Layout 2" unchanged.
    /// </summary>
    public string NewLayoutNameFormat { get; init; } = "{0}";

    public string NewWindowTitleFormat { get; init; } = "{0}";

    public string StarterEditorTitle { get; init; } = string.Empty;

    public string StarterFolderTitle { get; init; } = string.Empty;

    public string StarterBrowserTitle { get; init; } = string.Empty;

    public string StarterTypedText { get; init; } = string.Empty;

    public string SnippetName { get; init; } = string.Empty;

    public string SpeedFormat { get; init; } = "{0}";

    public string EngineNoAnswer { get; init; } = string.Empty;

    public string TooLargeFormat { get; init; } = "{0}";

    public string RunOk { get; init; } = string.Empty;

    public string RunLimitFormat { get; init; } = "{0}";

    public string RuntimeErrorFormat { get; init; } = "{0}";

    public string RuntimeErrorNoStepFormat { get; init; } = "{0}";

    public string RuntimeErrorLineFormat { get; init; } = "{0}";

    public string StepsEngine { get; init; } = string.Empty;

    public string ScriptEngine { get; init; } = string.Empty;

    public string ScreenNameFormat { get; init; } = "{0}";

    public string Truncated { get; init; } = string.Empty;

    public string StepsPanel { get; init; } = string.Empty;

    public string BeforeRunPanel { get; init; } = string.Empty;

    public string ClipboardSummaryFormat { get; init; } = "{0}";

    public string ClipboardEmpty { get; init; } = string.Empty;

    public string MessageBoxSummaryFormat { get; init; } = "{0}";

    public string MessageBoxSummaryDefault { get; init; } = string.Empty;

    /// <summary>
    /// The only non-format string here with a non-empty default.
    /// </summary>
    public string ListSeparator { get; init; } = ", ";

    /// <summary>
    /// Defaults to an empty dictionary rather than null, so indexing a missing answer throws
    /// KeyNotFoundException.
    /// </summary>
    public IReadOnlyDictionary<SandboxMessageBoxAnswer, string> AnswerNames { get; init; } =
        new Dictionary<SandboxMessageBoxAnswer, string>();
}
