/*
 * Supplies a fixed, in-memory catalog of twelve builtins, six recipe categories and an area lookup
 * through IBuiltinCatalog. The static BuiltinInfo fields are gathered into All, which backs
 * Builtins and Find; RecipeMap pairs each recipe category with one of those builtins for Recipes
 * and ForRecipe; and ResolveArea derives an area from the start of a builtin's name. The builtins
 * and recipes are static, so every instance shares them, while PluginsLoaded, Plugins and Changed
 * belong to each instance. Changed fires only when RaiseChanged is called, and setting
 * PluginsLoaded raises nothing.
 */
using Input.Observer.Config.Core.Scripts;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// An in-process <see cref="IBuiltinCatalog" /> for the editor's tests and its disconnected
/// previews — a handful of representative builtins (design.md §12/§15), without a catalog engine
/// behind it. One shared definition, so the editor scenes and the app's own tests can't drift apart.
/// </summary>
public sealed class FakeBuiltinCatalog : IBuiltinCatalog
{
    /// <summary>
    /// The public fields let tests and scenes compare against the exact instances the catalog hands
    /// out, since Find and ForRecipe return these same objects.
    /// </summary>
    public static readonly BuiltinInfo SendKeys = new(
        "KeyboardPressKeyCombo",
        "Send keys",
        "Presses a key combination such as Control+T.",
        [new ParameterInfo("combo", ParameterValueKind.Text, null, true)],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo TypeText = new(
        "KeyboardTypeText",
        "Type text",
        "Types the given text as if it were entered on the keyboard.",
        [new ParameterInfo("text", ParameterValueKind.Text)],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo Wait = new(
        "UtilityWait",
        "Wait",
        "Pauses the action for the given number of milliseconds.",
        [new ParameterInfo("milliseconds", ParameterValueKind.Integer)],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo Print = new(
        "UtilityPrint",
        "Write to log",
        "Writes a line to the diagnostic console.",
        [new ParameterInfo("text", ParameterValueKind.Text)],
        ParameterValueKind.Bool);

    /// <summary>
    /// Its name starts with "Window", so ResolveArea files it under that area even though its
    /// friendly name says "Move window".
    /// </summary>
    public static readonly BuiltinInfo MoveWindow = new(
        "WindowSendToNextMonitor",
        "Move window to monitor",
        "A maximized window is restored, moved, then re-maximized.",
        [
            new ParameterInfo("window", ParameterValueKind.Window),
            new ParameterInfo("mouseFollows", ParameterValueKind.Bool),
        ],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo ShowHint = new(
        "UIShowDisplayMessage",
        "Show hint",
        "Shows a short message near the pointer.",
        [
            new ParameterInfo("text", ParameterValueKind.Text),
            new ParameterInfo("durationMs", ParameterValueKind.Integer),
        ],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo Click = new(
        "MouseClick",
        "Click",
        "Clicks the given mouse button at the pointer.",
        [new ParameterInfo("button", ParameterValueKind.Integer,
            ["MouseButton.Left", "MouseButton.Right", "MouseButton.Middle"])],
        ParameterValueKind.Bool);

    /// <summary>
    /// ClipboardSave and ClipboardRestore take no parameters, which gives tests a step with no
    /// controls.
    /// </summary>
    public static readonly BuiltinInfo ClipboardSave = new(
        "ClipboardSave",
        "Save clipboard",
        "Remembers everything currently on the clipboard.",
        [],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo ClipboardRestore = new(
        "ClipboardRestore",
        "Restore clipboard",
        "Puts back what Save clipboard remembered.",
        [],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo PasteText = new(
        "ClipboardPasteReplacementText",
        "Paste text",
        "Puts the text on the clipboard and pastes it.",
        [new ParameterInfo("text", ParameterValueKind.Text)],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo SetRtf = new(
        "ClipboardSetRtf",
        "Set clipboard RTF",
        "Puts the given RTF on the clipboard.",
        [new ParameterInfo("rtf", ParameterValueKind.Text)],
        ParameterValueKind.Bool);

    public static readonly BuiltinInfo SetHtml = new(
        "ClipboardSetHtml",
        "Set clipboard HTML",
        "Puts the given HTML fragment on the clipboard.",
        [new ParameterInfo("html", ParameterValueKind.Text)],
        ParameterValueKind.Bool);

    /// <summary>
    /// This order is the order Builtins reports, and Find returns the first entry whose name
    /// matches.
    /// </summary>
    private static readonly IReadOnlyList<BuiltinInfo> All =
    [
        SendKeys, TypeText, Wait, Print, MoveWindow, ShowHint, Click,
        ClipboardSave, ClipboardRestore, PasteText, SetRtf, SetHtml,
    ];

    /// <summary>
    /// Each entry pairs a category with the builtin a new step of that recipe starts from. Print
    /// and the clipboard builtins have no recipe.
    /// </summary>
    private static readonly IReadOnlyList<(RecipeCategory Category, BuiltinInfo Representative)>
        RecipeMap =
        [
            (new RecipeCategory("press-keys", "Send keys", "⌨"), SendKeys),
            (new RecipeCategory("type-text", "Type text", "✎"), TypeText),
            (new RecipeCategory("click", "Click", "◉"), Click),
            (new RecipeCategory("window", "Move window", "▢"), MoveWindow),
            (new RecipeCategory("show-hint", "Show a hint", "✉"), ShowHint),
            (new RecipeCategory("wait", "Wait", "◷"), Wait),
        ];

    /// <summary>
    /// Entries are tried in this order as case-sensitive prefixes of a builtin name, so
    /// "ClipboardSetRtf" resolves to "Clipboard" and "UIShowDisplayMessage" resolves to "UI".
    /// </summary>
    private static readonly string[] Areas =
    [
        "Clipboard", "Keyboard", "Mouse", "UI", "Utility", "Window",
    ];

    public IReadOnlyList<BuiltinInfo> Builtins => All;

    /// <summary>Simulates the editor's fire-and-forget <c>EnsurePluginsLoadedAsync</c> completing.</summary>
    public bool PluginsLoaded { get; set; }

    public event EventHandler? Changed;

    /// <summary>Simulates the plugin load finishing, so a scene or a test can fake the event.</summary>
    public void RaiseChanged() => Changed?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// Built once per instance from RecipeMap, so it keeps the same order and the same category
    /// objects that ForRecipe matches by Id.
    /// </summary>
    public IReadOnlyList<RecipeCategory> Recipes { get; } = RecipeMap.Select(r => r.Category).ToArray();

    /// <summary>
    /// An unknown id makes FirstOrDefault return the default tuple, whose Representative is null,
    /// so the result is null instead of an exception.
    /// </summary>
    public BuiltinInfo? ForRecipe(string recipeId) =>
        RecipeMap.FirstOrDefault(r => r.Category.Id == recipeId).Representative;

    /// <summary>
    /// The == comparison is ordinal and case-sensitive, so "mouseclick" finds nothing and returns
    /// null.
    /// </summary>
    public BuiltinInfo? Find(string name) =>
        All.FirstOrDefault(b => b.Name == name);

    /// <summary>
    /// A name with no known prefix gets an empty area, which BuiltinBrowserFilter sorts after every
    /// named area.
    /// </summary>
    public string ResolveArea(string builtinName) =>
        Areas.FirstOrDefault(a => builtinName.StartsWith(a, StringComparison.Ordinal)) ?? string.Empty;

    /// <summary>No buildable plugin, by default; a scene can set the vocabulary it should preview.</summary>
    public IReadOnlyList<PluginVocabulary> Plugins { get; set; } = [];
}
