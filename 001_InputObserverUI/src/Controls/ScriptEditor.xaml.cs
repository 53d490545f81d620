/*
 * Wraps an AvalonEdit text editor as a bindable WPF control whose dependency properties carry the
 * script text, completion catalog, diagnostics, language, context variables and the debugger's
 * stopped line. Text moves both ways between the Text property and the editor, and the
 * _syncingText flag stops each direction from echoing back into the other. Changes to the
 * language, catalog or variables all lead to ApplyLanguage, which picks a completer and queues one
 * debounced highlighting rebuild. Palette brushes are private dependency properties bound to theme
 * resources, so a theme swap arrives as change callbacks that repaint the renderers and the
 * margin. Keystrokes open the completion list and the call tip; both are closed together on unload
 * or when advanced mode ends. Find/replace and comment toggling edit the document inside RunUpdate
 * groups, and diagnostics become tracked text segments that a renderer draws and the hover handler
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Rendering;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Scripts.AutoHotkey;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls.ScriptEditing;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Advanced-mode script editor: highlighting, completion and call tips for the script
/// language and AutoHotkey, a variables strip, find/replace, and diagnostic squiggles
/// with hover tips.
/// </summary>
public partial class ScriptEditor : UserControl
{
    /// <summary>
    /// The script text, two-way.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
        nameof(Text), typeof(string), typeof(ScriptEditor),
        new FrameworkPropertyMetadata(string.Empty,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            OnTextChanged));

    /// <summary>
    /// The catalog backing completion and call tips.
    /// </summary>
    public static readonly DependencyProperty CatalogProperty = DependencyProperty.Register(
        nameof(Catalog), typeof(IScriptCatalog), typeof(ScriptEditor),
        new PropertyMetadata(null, OnCatalogChanged));

    /// <summary>
    /// Diagnostics produced by the owning tab's live compile, drawn as squiggles.
    /// </summary>
    public static readonly DependencyProperty DiagnosticsProperty = DependencyProperty.Register(
        nameof(Diagnostics), typeof(IEnumerable<ScriptDiagnostic>), typeof(ScriptEditor),
        new PropertyMetadata(null, OnDiagnosticsChanged));

    /// <summary>
    /// Whether the editor is visible; advanced mode shows it in place of the visual
    /// inputs.
    /// </summary>
    public static readonly DependencyProperty IsAdvancedModeProperty = DependencyProperty.Register(
        nameof(IsAdvancedMode), typeof(bool), typeof(ScriptEditor),
        new PropertyMetadata(false, OnIsAdvancedModeChanged));

    /// <summary>
    /// Which dialect the editor highlights, completes, and inserts hotkeys with.
    /// </summary>
    public static readonly DependencyProperty EditorLanguageProperty = DependencyProperty.Register(
        nameof(EditorLanguage), typeof(ScriptEditorLanguage), typeof(ScriptEditor),
        new PropertyMetadata(ScriptEditorLanguage.Script, OnLanguageInputChanged));

    /// <summary>
    /// What the AutoHotkey variables strip offers; empty hides it.
    /// </summary>
    public static readonly DependencyProperty ContextVariablesProperty = DependencyProperty.Register(
        nameof(ContextVariables), typeof(IReadOnlyList<AhkContextVariable>), typeof(ScriptEditor),
        new PropertyMetadata(null, OnLanguageInputChanged));

    /// <summary>
    /// Whether the footer's Insert hotkey control shows at all.
    /// </summary>
    public static readonly DependencyProperty ShowInsertHotkeyProperty = DependencyProperty.Register(
        nameof(ShowInsertHotkey), typeof(bool), typeof(ScriptEditor),
        new PropertyMetadata(true, OnShowInsertHotkeyChanged));

    /// <summary>
    /// The 1-based trace line the debugger has stopped on, or 0 for none. The highlight
    /// uses the theme's accent brushes.
    /// </summary>
    public static readonly DependencyProperty HighlightedLineProperty = DependencyProperty.Register(
        nameof(HighlightedLine), typeof(int), typeof(ScriptEditor),
        new PropertyMetadata(0, OnHighlightedLineChanged));

    /// <summary>
    /// Resource keys for the theme brushes the editor draws with. The order matters:
    /// PaletteProperties is built from this array, and every lookup maps a key to its property
    /// through Array.IndexOf on it.
    /// </summary>
    private static readonly string[] PaletteKeys =
        ["EditorKeyword", "EditorBuiltin", "EditorConstant", "EditorComment", "EditorString", "EditorNumber",
         "Danger", "Warn", "Accent", "AccentBg", "EditorCurrentLine"];

    /// <summary>
    /// Registers one private Brush property per key, named "Palette" plus the key. The constructor
    /// binds each one to its theme resource, so a theme swap changes the property value and
    /// OnPaletteChanged runs for it.
    /// </summary>
    private static readonly DependencyProperty[] PaletteProperties = PaletteKeys
        .Select(key => DependencyProperty.Register("Palette" + key, typeof(Brush), typeof(ScriptEditor),
            new PropertyMetadata(null, OnPaletteChanged)))
        .ToArray();

    /// <summary>
    /// Built on the editor's own document, so AvalonEdit moves each marker's offsets as text is
    /// edited between two diagnostic refreshes.
    /// </summary>
    private readonly TextSegmentCollection<DiagnosticMarker> _markers;
    /// <summary>
    /// A single hover tooltip reused for every diagnostic; its content is replaced on each hover
    /// and it is closed when the hover stops.
    /// </summary>
    private readonly ToolTip _diagnosticTip = new() { MaxWidth = 420 };
    /// <summary>
    /// The left margin that marks the debugger line and the caret line next to the text, painted
    /// with the same lambdas as the background renderer.
    /// </summary>
    private readonly HighlightedLineMargin _highlightedLineMargin;
    private int _caretLine = 1;
    /// <summary>
    /// Null for plain text, and for the script language while no catalog is set; ShowCompletion
    /// then does nothing.
    /// </summary>
    private IScriptCompleter? _engine;
    /// <summary>
    /// The open completion list, or null. Its Closed handler clears this only if it still points at
    /// that same window.
    /// </summary>
    private CompletionWindow? _completionWindow;
    private const double CompletionMinWidth = 175;
    private const double CompletionMaxWidth = 640;
    /// <summary>
    /// The diagnostics collection currently subscribed to, kept so its CollectionChanged handler
    /// can be detached when the property gets a new value.
    /// </summary>
    private INotifyCollectionChanged? _observedDiagnostics;
    /// <summary>
    /// Reentrancy guard shared by both text directions: while one side is writing, the other side's
    /// change handler does not write back.
    /// </summary>
    private bool _syncingText;
    /// <summary>
    /// True from the moment a rebuild is queued until it runs, so a burst of palette or language
    /// changes produces a single rebuild.
    /// </summary>
    private bool _highlightingPending;
    /// <summary>
    /// Set by Escape and cleared by any text change; while it is set, UpdateCallTip keeps the tip
    /// hidden.
    /// </summary>
    private bool _callTipDismissed;
    /// <summary>
    /// Set while SyncCallTipsCheck writes the check box, so the resulting Checked/Unchecked event
    /// does not write the preference back.
    /// </summary>
    private bool _syncingCallTipsCheck;
    /// <summary>
    /// The catalog whose Changed event is subscribed. It is null while the control is unloaded.
    /// </summary>
    private IScriptCatalog? _watchedCatalog;

    /// <summary>
    /// Initializes the editor.
    /// </summary>
    public ScriptEditor()
    {
        // This creates the named XAML elements (Editor, CallTip, FindBar and the rest), so it has
        // to run before any line below touches them.
        InitializeComponent();
        // IsAdvancedMode defaults to false, and a property's default value raises no change
        // callback, so the hidden state is set here directly.
        Visibility = Visibility.Collapsed;
        EditorMenu.FlowDirection = UiLanguage.FlowDirection;

        // Create the document exactly once, before the marker collection below touches
        // Editor.Document.
        Editor.Document ??= new TextDocument();
        // Diagnostic markers track this document. If Editor.Document were replaced later, the
        // markers would still follow the old document.
        _markers = new TextSegmentCollection<DiagnosticMarker>(Editor.Document);
        // Binds each palette property to its resource. Each binding can raise OnPaletteChanged
        // immediately, before the margin field below has been assigned.
        for (int i = 0; i < PaletteKeys.Length; i++)
            SetResourceReference(PaletteProperties[i], PaletteKeys[i]);
        _diagnosticTip.SetResourceReference(BackgroundProperty, "SurfaceMuted");
        _diagnosticTip.SetResourceReference(BorderBrushProperty, "Border");
        _diagnosticTip.SetResourceReference(ForegroundProperty, "Text");
        // The hover tip is placed relative to the editor, so it opens at the mouse position over
        // the text.
        _diagnosticTip.PlacementTarget = Editor;

        TextArea textArea = Editor.TextArea;
        // The selection takes the theme's own brush instead of AvalonEdit's default.
        textArea.SetResourceReference(TextArea.SelectionBrushProperty, "EditorSelection");
        // A null selection foreground keeps the syntax colours visible under the themed selection
        // instead of painting every selected character in one colour.
        textArea.SelectionForeground = null;
        Editor.Options.EnableHyperlinks = false;
        Editor.Options.EnableEmailHyperlinks = false;
        Editor.Options.EnableTextDragDrop = true;
        // The severity-to-brush function is passed rather than a brush, so squiggles pick up the
        // current theme colours each time they are drawn.
        textArea.TextView.BackgroundRenderers.Add(
            new DiagnosticMarkerRenderer(_markers, BrushForSeverity));
        // Every argument is a lambda, so the renderer reads the live debugger line, caret line and
        // brushes on each paint rather than values captured here.
        textArea.TextView.BackgroundRenderers.Add(
            new HighlightedLineRenderer(
                () => HighlightedLine,
                () => PaletteBrush("AccentBg"),
                () => _caretLine,
                () => PaletteBrush("EditorCurrentLine")));
        _highlightedLineMargin = new HighlightedLineMargin(
            () => HighlightedLine, () => PaletteBrush("AccentBg"), () => PaletteBrush("Accent"),
            () => _caretLine, () => PaletteBrush("EditorCurrentLine"));
        textArea.LeftMargins.Add(_highlightedLineMargin);

        // Diagnostic messages are shown on hover; they have no separate panel.
        textArea.TextView.MouseHover += OnTextViewMouseHover;
        textArea.TextView.MouseHoverStopped += (_, _) => _diagnosticTip.IsOpen = false;
        // TextEntering runs before the typed text is inserted and TextEntered runs after it;
        // completion uses both.
        textArea.TextEntering += OnTextEntering;
        textArea.TextEntered += OnTextEntered;
        // Every caret move re-checks the call tip, because moving between arguments or out of the
        // parentheses changes or removes it.
        textArea.Caret.PositionChanged += (_, _) =>
        {
            UpdateCallTip();
            OnCaretLineMaybeChanged();
        };
        // The call tip is hidden when the text area loses focus and re-checked when focus returns,
        // so a tip never stays up over another control.
        textArea.LostKeyboardFocus += (_, _) => HideCallTip();
        textArea.GotKeyboardFocus += (_, _) => UpdateCallTip();
        // The editor's keyboard shortcuts: completion, comment toggle, find/replace,
        // the call-tip toggle and find next/previous.
        Editor.PreviewKeyDown += OnPreviewKeyDown;

        // Raised for user edits and for text pushed in from the Text property alike; the handler
        // tells the two apart through _syncingText.
        Editor.TextChanged += OnEditorTextChanged;

        ApplyMenuText();
        ApplyFindBarText();
        CallTipsCheckLabel.Text = Strings.ScriptEditorShowCallTips;
        CallTipsCheck.ToolTip = Strings.ScriptEditorShowCallTipsTip;
        // Runs with the default language and, at this point, no catalog, so no completer is set
        // until Catalog or the language is assigned.
        ApplyLanguage();

        // Watch the catalog's Changed only while the editor is on a page, so editors kept
        // alive off-page don't rebuild on every catalog change.
        Loaded += (_, _) =>
        {
            // Attaches whatever catalog was set before loading, because OnCatalogChanged only
            // subscribes while the control is loaded.
            WatchCatalog(Catalog);
            // ScriptCallTipPreference.Changed is static and would keep the editor alive, so it is
            // subscribed only while loaded and the check box is resynced each time.
            ScriptCallTipPreference.Changed += OnCallTipPreferenceChanged;
            SyncCallTipsCheck();
        };
        Unloaded += (_, _) =>
        {
            // Closes the completion list and both tips first, so none of them stays open once the
            // editor leaves the page.
            CloseTransientWindows();
            WatchCatalog(null);
            ScriptCallTipPreference.Changed -= OnCallTipPreferenceChanged;
        };
    }

    /// <summary>
    /// Which dialect the editor highlights and completes.
    /// </summary>
    public ScriptEditorLanguage EditorLanguage
    {
        get => (ScriptEditorLanguage)GetValue(EditorLanguageProperty);
        set => SetValue(EditorLanguageProperty, value);
    }

    /// <summary>
    /// The tab's AutoHotkey variables; empty hides the strip.
    /// </summary>
    public IReadOnlyList<AhkContextVariable> ContextVariables
    {
        get => (IReadOnlyList<AhkContextVariable>)GetValue(ContextVariablesProperty);
        set => SetValue(ContextVariablesProperty, value);
    }

    /// <summary>
    /// Whether the footer's Insert hotkey shows at all.
    /// </summary>
    public bool ShowInsertHotkey
    {
        get => (bool)GetValue(ShowInsertHotkeyProperty);
        set => SetValue(ShowInsertHotkeyProperty, value);
    }

    /// <summary>
    /// The trace line the debugger has stopped on, or 0 for none.
    /// </summary>
    public int HighlightedLine
    {
        get => (int)GetValue(HighlightedLineProperty);
        set => SetValue(HighlightedLineProperty, value);
    }

    private bool IsAutoHotkey => EditorLanguage == ScriptEditorLanguage.AutoHotkey;

    private bool IsPlain => EditorLanguage == ScriptEditorLanguage.Plain;

    private bool IsScriptLanguage => EditorLanguage == ScriptEditorLanguage.Script;

    /// <summary>
    /// The line comment marker for the current language.
    /// </summary>
    private string CommentMarker => IsAutoHotkey ? ";" : "//";

    /// <summary>
    /// The word-character test for the current language, for the shared word-scanning
    /// passes.
    /// </summary>
    private bool IsWordChar(char c) => IsAutoHotkey ? AhkLanguage.IsIdentifierChar(c) : ScriptLanguage.IsIdentifierChar(c);

    /// <summary>
    /// The script text, two-way.
    /// </summary>
    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    /// <summary>
    /// The catalog backing completion and call tips.
    /// </summary>
    public IScriptCatalog? Catalog
    {
        get => (IScriptCatalog?)GetValue(CatalogProperty);
        set => SetValue(CatalogProperty, value);
    }

    /// <summary>
    /// Diagnostics produced by the owning tab's live compile.
    /// </summary>
    public IEnumerable<ScriptDiagnostic>? Diagnostics
    {
        get => (IEnumerable<ScriptDiagnostic>?)GetValue(DiagnosticsProperty);
        set => SetValue(DiagnosticsProperty, value);
    }

    /// <summary>
    /// Whether the editor is visible; advanced mode shows it in place of the visual
    /// inputs.
    /// </summary>
    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }

    /// <summary>
    /// Pushes a bound Text value into the editor. A null value becomes an empty string. When the
    /// editor itself is publishing its text through SetCurrentValue, the flag is already set and
    /// this returns without writing back.
    /// </summary>
    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ScriptEditor editor = (ScriptEditor)d;
        if (editor._syncingText)
            return;

        editor._syncingText = true;
        try
        {
            string text = e.NewValue as string ?? string.Empty;
            // Equal text is not reassigned, so a value that round-trips from the binding does not
            // replace the document content the user is typing into.
            if (editor.Editor.Text != text)
                editor.Editor.Text = text;
        }
        finally
        {
            editor._syncingText = false;
        }
    }

    /// <summary>
    /// Handles every document change. The Escape dismissal of the call tip lasts only until the
    /// next edit. When the change came from the Text property, the text is not pushed back out.
    /// </summary>
    private void OnEditorTextChanged(object? sender, EventArgs e)
    {
        _callTipDismissed = false;
        if (!_syncingText)
        {
            _syncingText = true;
            try
            {
                // SetCurrentValue changes the effective value without replacing a binding on Text,
                // so the two-way binding stays attached and carries the edit to its source.
                SetCurrentValue(TextProperty, Editor.Text);
            }
            finally
            {
                _syncingText = false;
            }
        }

        UpdateCallTip();
    }

    /// <summary>
    /// The subscription is only switched while loaded; otherwise Loaded attaches the current
    /// catalog later. The completer and highlighting are rebuilt either way, since both come from
    /// the catalog.
    /// </summary>
    private static void OnCatalogChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ScriptEditor editor = (ScriptEditor)d;
        if (editor.IsLoaded)
            editor.WatchCatalog(e.NewValue as IScriptCatalog);
        editor.ApplyLanguage();
    }

    /// <summary>
    /// Moves the single Changed subscription from the old catalog to the new one. Passing the same
    /// instance does nothing, which prevents a double subscription.
    /// </summary>
    private void WatchCatalog(IScriptCatalog? catalog)
    {
        if (ReferenceEquals(catalog, _watchedCatalog))
            return;

        if (_watchedCatalog is not null)
            _watchedCatalog.Changed -= OnCatalogContentChanged;
        _watchedCatalog = catalog;
        if (catalog is not null)
            catalog.Changed += OnCatalogContentChanged;
    }

    /// <summary>
    /// A catalog content change can add or remove names, so the completer and the highlighting
    /// keyword sets are rebuilt.
    /// </summary>
    private void OnCatalogContentChanged(object? sender, EventArgs e) => ApplyLanguage();

    /// <summary>
    /// Shared by EditorLanguage and ContextVariables: either one changes the completer, the
    /// variables strip and the highlighting.
    /// </summary>
    private static void OnLanguageInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ScriptEditor)d).ApplyLanguage();

    private static void OnShowInsertHotkeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ScriptEditor)d).UpdateFooter();

    /// <summary>
    /// Picks the completer for the language (AutoHotkey from the context variables, the script
    /// language from the catalog, none for plain text or without a catalog), fills the variables
    /// strip, then refreshes the highlighting and the footer.
    /// </summary>
    private void ApplyLanguage()
    {
        // A null variables list is treated as empty; the header then shows a count of zero and
        // UpdateFooter hides the strip.
        IReadOnlyList<AhkContextVariable> variables = ContextVariables ?? [];
        // A fresh completer is created on every call. AutoHotkey gets each variable paired with
        // its description, the script language needs a catalog, and any other case leaves
        // completion off.
        _engine = EditorLanguage switch
        {
            ScriptEditorLanguage.AutoHotkey => new AhkCompletionEngine(variables.Select(v => (v, AhkVariableText.Describe(v.Name)))),
            ScriptEditorLanguage.Script when Catalog is { } catalog => new ScriptCompletionEngine(catalog),
            _ => null,
        };
        // The header and rows are filled for every language; only UpdateFooter decides whether the
        // strip shows, which it does for AutoHotkey alone.
        VariablesHeader.Text = string.Format(CultureInfo.CurrentCulture, Strings.ScriptEditorVariablesHeaderFormat, variables.Count);
        VariablesItems.ItemsSource = variables
            .Select(v => new VariableRow(v.Name, AhkVariableText.Describe(v.Name), Strings.ScriptEditorVariableInsertTip))
            .ToList();
        ScheduleHighlightingRebuild();
        UpdateFooter();
    }

    private void UpdateFooter()
    {
        // The strip shows only in AutoHotkey mode with at least one variable.
        bool hasVariables = IsAutoHotkey && (ContextVariables is { Count: > 0 });
        VariablesPanel.Visibility = hasVariables ? Visibility.Visible : Visibility.Collapsed;
        InsertHotkeyButton.Visibility = ShowInsertHotkey ? Visibility.Visible : Visibility.Collapsed;
        MenuInsertHotkey.Visibility = ShowInsertHotkey ? Visibility.Visible : Visibility.Collapsed;
        MenuInsertHotkeySeparator.Visibility = MenuInsertHotkey.Visibility;
        // Plain text has no comment marker, so the comment menu items are hidden along with it.
        MenuComment.Visibility = IsPlain ? Visibility.Collapsed : Visibility.Visible;
        MenuUncomment.Visibility = MenuComment.Visibility;
        // The footer collapses only when it would hold neither the variables strip nor the Insert
        // hotkey button.
        Footer.Visibility = hasVariables || ShowInsertHotkey ? Visibility.Visible : Visibility.Collapsed;
        // Call tips only work for the script language (UpdateCallTip and
        // ShowSignatureForWordBeforeCaret check it), so the toggle is hidden elsewhere.
        CallTipsCheck.Visibility = IsScriptLanguage ? Visibility.Visible : Visibility.Collapsed;
    }

    // The check mirrors the preference, which every open editor shares; writing IsChecked
    // re-fires OnCallTipsCheckChanged (a no-op then) and the Changed path refreshes live tips.
    private void SyncCallTipsCheck()
    {
        _syncingCallTipsCheck = true;
        try
        {
            CallTipsCheck.IsChecked = ScriptCallTipPreference.IsOn;
        }
        finally
        {
            _syncingCallTipsCheck = false;
        }
    }

    /// <summary>
    /// A user click writes the shared preference. Its Changed event then reaches every loaded
    /// editor, including this one, which resyncs and refreshes its tip.
    /// </summary>
    private void OnCallTipsCheckChanged(object? sender, RoutedEventArgs e)
    {
        if (!_syncingCallTipsCheck)
            ScriptCallTipPreference.IsOn = CallTipsCheck.IsChecked == true;
    }

    private void OnCallTipPreferenceChanged(object? sender, EventArgs e)
    {
        SyncCallTipsCheck();
        UpdateCallTip();
    }

    /// <summary>
    /// Shows or collapses the list of variables under the strip's header to match the toggle.
    /// </summary>
    private void OnVariablesToggled(object sender, RoutedEventArgs e) =>
        VariablesList.Visibility = VariablesToggle.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;

    private void OnVariableClick(object sender, RoutedEventArgs e)
    {
        // Each variable's button carries the variable name in its Tag.
        if (sender is FrameworkElement { Tag: string name })
            InsertAtCaret(name);
    }

    /// <summary>
    /// Replaces the current selection, or inserts at the caret when nothing is selected, then
    /// places the caret after the new text. For example, a 4-character selection at offset 10
    /// replaced by 5 characters leaves the caret at 15. Focus returns to the text area because the
    /// clicked button took it.
    /// </summary>
    private void InsertAtCaret(string text)
    {
        int offset = Editor.SelectionStart;
        Editor.Document.Replace(offset, Editor.SelectionLength, text);
        Editor.Select(offset + text.Length, 0);
        Editor.TextArea.Focus();
    }

    private void OnInsertHotkeyClick(object sender, RoutedEventArgs e)
    {
        // A cancelled dialog returns null and nothing is inserted.
        if (InsertHotkeyDialog.Ask(Window.GetWindow(this)) is not { } binding)
            return;

        // The hotkey text depends on the language, and when InsertHotkeyText.For has no text for
        // the current language (it returns null), nothing is inserted.
        string? text = InsertHotkeyText.For(EditorLanguage, binding.Item1, binding.Item2);
        if (text is not null)
            InsertAtCaret(text);
    }

    /// <summary>
    /// With eleven palette brushes, one theme swap can fire this many times in a row; the
    /// highlighting rebuild is debounced, and repainting the two text-view layers is cheap.
    /// </summary>
    private static void OnPaletteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ScriptEditor editor = (ScriptEditor)d;
        editor.ScheduleHighlightingRebuild();
        editor.Editor.TextArea.TextView.InvalidateLayer(KnownLayer.Selection);
        editor.Editor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
        // The null check is needed because the constructor's resource bindings can raise this
        // callback before the margin field is assigned.
        editor._highlightedLineMargin?.InvalidateVisual();
    }

    /// <summary>
    /// Repaints the line highlight and the margin. Only a line between 1 and the document's line
    /// count is scrolled to, so 0 just clears the highlight and a line beyond the end is not
    /// scrolled to.
    /// </summary>
    private static void OnHighlightedLineChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ScriptEditor editor = (ScriptEditor)d;
        editor.Editor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
        editor._highlightedLineMargin.InvalidateVisual();
        if (e.NewValue is int line && line > 0 && line <= editor.Editor.Document.LineCount)
            editor.Editor.ScrollToLine(line);
    }

    /// <summary>
    /// Reacts only when the caret actually moves to another line, so caret moves within a line cost
    /// no repaint.
    /// </summary>
    private void OnCaretLineMaybeChanged()
    {
        int line = Editor.TextArea.Caret.Line;
        if (line == _caretLine)
            return;

        _caretLine = line;
        // The whole-line highlight is a background-layer renderer with no internal
        // invalidation: repaint both the old and the new caret line.
        Editor.TextArea.TextView.InvalidateLayer(KnownLayer.Background);
        _highlightedLineMargin.InvalidateVisual();
    }

    /// <summary>
    /// Returns null when the theme resource is missing or is not a Brush; the renderer and margin
    /// receive that null.
    /// </summary>
    private Brush? PaletteBrush(string key) =>
        GetValue(PaletteProperties[Array.IndexOf(PaletteKeys, key)]) as Brush;

    /// <summary>
    /// Visibility follows the mode. When the editor is hidden, the completion list and tips are
    /// closed, since they are separate windows or popups that would otherwise stay open.
    /// </summary>
    private static void OnIsAdvancedModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ScriptEditor editor = (ScriptEditor)d;
        editor.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        if (!(bool)e.NewValue)
            editor.CloseTransientWindows();
    }

    /// <summary>
    /// Moves the CollectionChanged subscription to the new value when it is observable. A plain
    /// enumerable is applied once and then only refreshed by assigning the property again.
    /// </summary>
    private static void OnDiagnosticsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ScriptEditor editor = (ScriptEditor)d;
        if (editor._observedDiagnostics is not null)
            editor._observedDiagnostics.CollectionChanged -= editor.OnDiagnosticsCollectionChanged;

        editor._observedDiagnostics = e.NewValue as INotifyCollectionChanged;
        if (editor._observedDiagnostics is not null)
            editor._observedDiagnostics.CollectionChanged += editor.OnDiagnosticsCollectionChanged;

        editor.ApplyDiagnostics();
    }

    private void OnDiagnosticsCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) =>
        ApplyDiagnostics();

    /// <summary>
    /// Rebuilds every marker from scratch against the current document. A diagnostic whose range
    /// ResolveRange cannot map into the text is skipped.
    /// </summary>
    private void ApplyDiagnostics()
    {
        _markers.Clear();
        foreach (ScriptDiagnostic diagnostic in Diagnostics ?? [])
        {
            if (DiagnosticMarkerRenderer.ResolveRange(Editor.Document, diagnostic) is var (start, length))
                _markers.Add(new DiagnosticMarker(diagnostic) { StartOffset = start, Length = length });
        }

        // The text view is told to redraw so the new marker set is painted at once.
        Editor.TextArea.TextView.InvalidateLayer(KnownLayer.Selection);
    }

    /// <summary>
    /// Errors use the Danger brush and every other severity uses Warn. Red is the fallback when the
    /// theme brush is missing.
    /// </summary>
    private Brush BrushForSeverity(ScriptDiagnosticSeverity severity) =>
        (GetValue(PaletteProperties[Array.IndexOf(PaletteKeys,
            severity == ScriptDiagnosticSeverity.Error ? "Danger" : "Warn")]) as Brush) ?? Brushes.Red;

    /// <summary>
    /// Debounced to background priority: theme swaps can change dozens of resources
    /// at once, and the rule set rebuild is not free.
    /// </summary>
    private void ScheduleHighlightingRebuild()
    {
        if (_highlightingPending)
            return;

        _highlightingPending = true;
        // Background priority lets the rest of a theme swap's resource updates run first, and the
        // pending flag drops every further request until this callback runs.
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
            () =>
            {
                _highlightingPending = false;
                RebuildHighlighting();
            });
    }

    private void RebuildHighlighting()
    {
        // Only solid brushes carry a single colour; a missing or non-solid brush falls back to
        // gray in the palette.
        Color ColorOf(string key) =>
            GetValue(PaletteProperties[Array.IndexOf(PaletteKeys, key)]) is SolidColorBrush brush ? brush.Color : Colors.Gray;

        ScriptSyntaxPalette palette = new(
            ColorOf("EditorKeyword"), ColorOf("EditorBuiltin"), ColorOf("EditorConstant"),
            ColorOf("EditorComment"), ColorOf("EditorString"), ColorOf("EditorNumber"));

        // AutoHotkey gets its own rule set, plain text gets no highlighting, and the script
        // language builds its rules from the catalog, which may still be null.
        Editor.SyntaxHighlighting = IsAutoHotkey
            ? ScriptHighlightingBuilder.BuildAutoHotkey(palette)
            : IsPlain
                ? null
                : ScriptHighlightingBuilder.Build(Catalog, palette);
    }

    private void OnTextEntering(object? sender, TextCompositionEventArgs e)
    {
        // A keystroke that ends the word discards the now pointless list.
        if (_completionWindow is not null && e.Text.Length > 0 && !IsWordChar(e.Text[0]))
            _completionWindow.Close();
    }

    /// <summary>
    /// An already open list filters itself as typing continues, so only the first character of a
    /// word opens one. A dot triggers member completion for every language except AutoHotkey.
    /// </summary>
    private void OnTextEntered(object? sender, TextCompositionEventArgs e)
    {
        if (e.Text.Length == 0 || _completionWindow is not null)
            return;

        if (IsWordChar(e.Text[0])
            || (e.Text[0] == '.' && !IsAutoHotkey))
        {
            ShowCompletion(manual: false);
        }
    }

    /// <summary>
    /// The engine decides from the full text and the caret position whether there is anything to
    /// offer; manual is true for Ctrl+Space.
    /// </summary>
    private void ShowCompletion(bool manual)
    {
        if (_engine is null)
            return;

        TextDocument document = Editor.Document;
        CompletionResult? result = _engine.Complete(document.Text, Editor.CaretOffset, manual);
        if (result is null)
            return;

        // The engine can ask for one character (a dot) to be removed before the list opens; this
        // is done before the window is created.
        if (result.RemoveDotAt is { } dotOffset)
            document.Remove(dotOffset, 1);

        OpenCompletionWindow(result.ReplaceStart, result.Items);
    }

    /// <summary>
    /// An empty list returns before anything else, so any list that is already open stays as it is.
    /// </summary>
    private void OpenCompletionWindow(int replaceStart, IReadOnlyList<CompletionItem> items)
    {
        if (items.Count == 0)
            return;

        // The call tip is hidden first because the list would cover it; UpdateCallTip also keeps
        // it hidden while a list is open.
        HideCallTip();
        // Closing the previous window runs its Closed handler, which clears the field before the
        // new window is stored below.
        _completionWindow?.Close();
        // CloseWhenCaretAtBeginning closes the list when the caret moves back to the replacement
        // start, for example after backspacing the whole typed prefix.
        CompletionWindow window = new(Editor.TextArea)
        {
            CloseWhenCaretAtBeginning = true,
        };
        window.StartOffset = replaceStart;
        // Resource references, so a theme switch recolors an open list.
        window.SetResourceReference(BackgroundProperty, "Surface");
        window.SetResourceReference(BorderBrushProperty, "Border");
        window.SetResourceReference(ForegroundProperty, "Text");
        window.CompletionList.ListBox.SetResourceReference(BackgroundProperty, "Surface");
        window.CompletionList.ListBox.SetResourceReference(ForegroundProperty, "Text");
        window.CompletionList.ListBox.BorderThickness = new Thickness(0);
        window.CompletionList.ListBox.Padding = new Thickness(2);
        window.CompletionList.ListBox.ItemContainerStyle = (Style)FindResource("CompletionListItemStyle");
        foreach (CompletionItem item in items)
            window.CompletionList.CompletionData.Add(new ScriptCompletionData(item, OnCompletionAccepted));
        // The reference check keeps a late Closed event from an older window from clearing a newer
        // one. The call tip is re-checked once the list is gone.
        window.Closed += (_, _) =>
        {
            if (ReferenceEquals(_completionWindow, window))
                _completionWindow = null;
            UpdateCallTip();
        };


        window.Width = CompletionWindowWidth(items, window.FontSize);
        // Horizontal scrolling is disabled because the window width is computed from the widest
        // entry.
        ScrollViewer.SetHorizontalScrollBarVisibility(window.CompletionList.ListBox, ScrollBarVisibility.Disabled);
        _completionWindow = window;
        window.BorderThickness = new Thickness(1);
        window.SetResourceReference(TextElement.FontFamilyProperty, "UiFontFamily");
        // Strip the system frame border so the themed border carries the edge.
        window.SourceInitialized += (_, _) => DwmNativeMethods.TryRemoveFrameBorder(new WindowInteropHelper(window).Handle);
        window.Show();

        // The characters typed between the replacement start and the caret preselect the closest
        // entry. For example, a start of 20 and a caret at 23 select by the 3 characters at 20 to
        // 23. A list opened at the caret gets a length of 0 and an empty filter.
        int prefixLength = Math.Max(0, Editor.CaretOffset - replaceStart);
        window.CompletionList.SelectItem(prefixLength > 0
            ? Editor.Document.GetText(replaceStart, prefixLength)
            : string.Empty);
    }

    /// <summary>
    /// Widest entry of the list, measured in the editor's own monospace face so the window
    /// hugs its content, clamped to the floor and ceiling so short lists keep room for
    /// their type prefixes and long names don't widen it without limit.
    /// </summary>
    private double CompletionWindowWidth(IReadOnlyList<CompletionItem> items, double fontSize)
    {
        // Falls back to Consolas when the theme defines no MonoFontFamily resource.
        Typeface typeface = new(
            TryFindResource("MonoFontFamily") as FontFamily ?? new FontFamily("Consolas"),
            FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        // Measuring with the control's DPI scale keeps the computed width right on scaled
        // displays.
        double pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;
        double widest = 0;
        foreach (CompletionItem item in items)
        {
            FormattedText measured = new(item.DisplayText, CultureInfo.CurrentUICulture,
                FlowDirection, typeface, fontSize, Brushes.Black, pixelsPerDip);
            widest = Math.Max(widest, measured.WidthIncludingTrailingWhitespace);
        }

        // Padding both sides, the scrollbar gutter, and breathing room.
        double chrome = 22 + SystemParameters.VerticalScrollBarWidth + 4;
        // For example, a widest entry of 140.3 plus 22, a 17-pixel scrollbar and 4 gives 183.3,
        // which rounds up to 184. A widest entry of 100 gives 143, which is raised to the 175
        // minimum.
        return Math.Clamp(Math.Ceiling(widest + chrome), CompletionMinWidth, CompletionMaxWidth);
    }

    /// <summary>
    /// Called when an entry is accepted. Chained entries open the follow-up list at the caret, and
    /// builtins show their signature.
    /// </summary>
    private void OnCompletionAccepted(CompletionItem item)
    {
        // The replacement has landed in the document; chain drill-downs once AvalonEdit's
        // own handlers have run.
        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input, () =>
        {
            // The language may have changed before this callback runs, leaving no completer.
            if (_engine is null)
                return;

            if (item.Chain != CompletionChain.None)
                OpenCompletionWindow(Editor.CaretOffset, _engine.ChainedList(item));
            else if (item.Kind == CompletionKind.Builtin)
                ShowSignatureForWordBeforeCaret();
        });
    }

    /// <summary>
    /// Pops the call tip when the caret sits right after a completed function name.
    /// </summary>
    private void ShowSignatureForWordBeforeCaret()
    {
        // Scans back from the caret over identifier characters to find the word just completed.
        // For example, in "x = Max" with the caret at 7 the scan stops at 4 and yields "Max". The
        // -1 and the caret offset go into the call context, and the tip is anchored at the caret.
        if (!IsScriptLanguage
            || Catalog is not { } catalog)
        {
            return;
        }

        string hostText = Editor.Document.Text;
        int offset = Editor.CaretOffset;
        int start = offset;
        while (start > 0 && ScriptLanguage.IsIdentifierChar(hostText[start - 1]))
            start--;

        if (ScriptCallTip.Build(catalog, new ScriptCallContext(hostText[start..offset], -1, offset)) is { } model)
            ShowCallTip(model, offset);
    }

    /// <summary>
    /// Re-evaluates the call tip for the caret position.
    /// </summary>
    private void UpdateCallTip()
    {
        // Any one of these conditions hides the tip: another language, no catalog, an open
        // completion list, an Escape dismissal, or focus outside the text area.
        if (!IsScriptLanguage
            || Catalog is not { } catalog
            || _completionWindow is not null
            || _callTipDismissed
            || !Editor.TextArea.IsKeyboardFocusWithin)
        {
            HideCallTip();
            return;
        }

        // FindCall locates the call around the caret and Build turns it into a model. The tip is
        // anchored at the call's opening parenthesis, so it stays in place as the arguments are
        // typed.
        if (ScriptCallTip.FindCall(Editor.Document.Text, Editor.CaretOffset) is { } context
            && ScriptCallTip.Build(catalog, context) is { } model)
        {
            ShowCallTip(model, context.OpenParenOffset);
        }
        else
        {
            HideCallTip();
        }
    }

    private void ShowCallTip(CallTipModel model, int anchorOffset)
    {
        // With the shared preference off, the tip stays hidden even when a model was built.
        if (!ScriptCallTipPreference.IsOn)
        {
            HideCallTip();
            return;
        }

        // The tip's content is rebuilt on every update, so the bold active parameter always
        // follows the caret.
        CallTipText.Inlines.Clear();
        // The signature reads left to right even when the UI language is right to left.
        Span signature = new() { FlowDirection = FlowDirection.LeftToRight };
        signature.Inlines.Add(Themed(new Run(model.Name), "EditorBuiltin"));
        signature.Inlines.Add(new Run("("));
        for (int i = 0; i < model.ParameterLabels.Count; i++)
        {
            if (i > 0)
                signature.Inlines.Add(new Run(", "));
            Run parameter = new(model.ParameterLabels[i]);
            // Only the parameter at ActiveParameter is bolded and accented. An index outside the
            // label list highlights none.
            if (i == model.ActiveParameter)
            {
                parameter.FontWeight = FontWeights.Bold;
                Themed(parameter, "Accent");
            }

            signature.Inlines.Add(parameter);
        }
        signature.Inlines.Add(new Run(") → " + model.ReturnKind));
        CallTipText.Inlines.Add(signature);
        if (!string.IsNullOrEmpty(model.Description))
        {
            CallTipText.Inlines.Add(new LineBreak());
            CallTipText.Inlines.Add(Themed(new Run(model.Description), "TextMuted"));
        }

        if (!string.IsNullOrEmpty(model.ActiveParameterDescription))
        {
            CallTipText.Inlines.Add(new LineBreak());
            // The localized format decides where the parameter name and its description appear.
            // AddFormatted keeps their runs separate so each keeps its own styling.
            AddFormatted(CallTipText.Inlines, Strings.ScriptEditorCallTipParameterFormat,
                text => Themed(new Run(text), "TextMuted"),
                Themed(new Run(model.ActiveParameterName) { FontWeight = FontWeights.Bold }, "Accent"),
                Themed(new Run(model.ActiveParameterDescription), "TextMuted"));
        }

        if (!string.IsNullOrEmpty(model.ReturnsDescription))
        {
            CallTipText.Inlines.Add(new LineBreak());
            AddFormatted(CallTipText.Inlines, Strings.ScriptEditorCallTipReturnsFormat,
                text => new Run(text),
                Themed(new Run(model.ReturnsDescription), "TextMuted"));
        }

        TextView textView = Editor.TextArea.TextView;
        // Visual lines must be laid out before GetVisualPosition can map an offset. The anchor is
        // clamped to the text length because the text may have shrunk, and subtracting the scroll
        // offset turns document coordinates into view coordinates under the line.
        textView.EnsureVisualLines();
        Point anchor = textView.GetVisualPosition(
            new TextViewPosition(Editor.Document.GetLocation(Math.Min(anchorOffset, Editor.Document.TextLength))),
            VisualYPosition.LineBottom) - textView.ScrollOffset;
        CallTip.PlacementTarget = textView;
        CallTip.PlacementRectangle = new Rect(anchor.X, anchor.Y, 0, 0);
        CallTip.IsOpen = true;
    }

    // Inline colors are DynamicResource references so a theme swap recolors the tip.
    private static Run Themed(Run run, string brushKey)
    {
        // Binding the foreground as a resource reference lets an open tip recolour when the theme
        // changes.
        run.SetResourceReference(TextElement.ForegroundProperty, brushKey);
        return run;
    }

    /// <summary>
    /// Splits a localized format into runs around its arguments. For example, "{0}: {1}" formats to
    /// sentinel 0, the literal ": " and sentinel 1, which become args[0], a literal run ": " and
    /// args[1], in whatever order the locale's format places them.
    /// </summary>
    private static void AddFormatted(InlineCollection inlines, string format,
        Func<string, Run> literal, params Run[] args)
    {
        // Placeholders travel as private-use sentinels so the split works on any locale's
        // argument ordering and any number of arguments.
        object[] sentinels = new object[args.Length];
        for (int i = 0; i < args.Length; i++)
            sentinels[i] = ((char)(0xE000 + i)).ToString();
        string formatted = string.Format(CultureInfo.CurrentCulture, format, sentinels);
        int literalStart = 0;
        for (int i = 0; i < formatted.Length; i++)
        {
            // Characters outside the sentinel range are ordinary text and stay part of the current
            // literal stretch.
            int argIndex = formatted[i] - 0xE000;
            if (argIndex < 0 || argIndex >= args.Length)
                continue;
            // Flushes the literal text that came before this argument, if there is any, and then
            // appends the argument's own run.
            if (i > literalStart)
                inlines.Add(literal(formatted[literalStart..i]));
            inlines.Add(args[argIndex]);
            literalStart = i + 1;
        }
        // Any text after the last argument becomes a final literal run.
        if (literalStart < formatted.Length)
            inlines.Add(literal(formatted[literalStart..]));
    }

    /// <summary>
    /// Hiding only closes the popup; its content stays until the next ShowCallTip rebuilds it.
    /// </summary>
    private void HideCallTip() => CallTip.IsOpen = false;

    /// <summary>
    /// Closes everything that floats over the text: the completion list, the call tip and the
    /// diagnostic hover tip.
    /// </summary>
    private void CloseTransientWindows()
    {
        _completionWindow?.Close();
        HideCallTip();
        _diagnosticTip.IsOpen = false;
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Ctrl+Space opens the completion list on demand.
        bool controlOnly = Keyboard.Modifiers == ModifierKeys.Control;
        if (controlOnly && e.Key == Key.Space)
        {
            e.Handled = true;
            ShowCompletion(manual: true);
            return;
        }

        // Ctrl+/ toggles comments on the touched lines.
        if (controlOnly && e.Key == Key.OemQuestion)
        {
            e.Handled = true;
            ToggleComment(null);
            return;
        }

        if (controlOnly && e.Key == Key.F)
        {
            e.Handled = true;
            ShowFindBar(replace: false);
            return;
        }

        if (controlOnly && e.Key == Key.H)
        {
            e.Handled = true;
            ShowFindBar(replace: true);
            return;
        }

        // Ctrl+T toggles the call-tip preference, which every open editor shares.
        // Script-only.
        if (controlOnly && e.Key == Key.T && IsScriptLanguage)
        {
            e.Handled = true;
            ScriptCallTipPreference.IsOn = !ScriptCallTipPreference.IsOn;
            return;
        }

        // No modifier or Shift alone: F3 searches forward and Shift+F3 searches backward.
        bool shiftOnly = Keyboard.Modifiers == ModifierKeys.None
                         || Keyboard.Modifiers == ModifierKeys.Shift;
        if (e.Key == Key.F3 && shiftOnly)
        {
            e.Handled = true;
            FindAndSelect(backwards: Keyboard.Modifiers == ModifierKeys.Shift);
            return;
        }

        // Escape dismisses the call tip alone; it then stays dismissed until the next
        // edit.
        if (e.Key == Key.Escape && CallTip.IsOpen && _completionWindow is null)
        {
            _callTipDismissed = true;
            HideCallTip();
            e.Handled = true;
            return;
        }

        // The call-tip check comes first, so one Escape closes one thing. Neither check fires
        // while a completion list is open, which leaves that Escape to the list.
        if (e.Key == Key.Escape && FindBar.Visibility == Visibility.Visible && _completionWindow is null)
        {
            HideFindBar();
            e.Handled = true;
        }
    }

    /// <summary>
    /// An indeterminate or unset toggle counts as off.
    /// </summary>
    private bool MatchCase => MatchCaseToggle.IsChecked.GetValueOrDefault();

    private bool WholeWord => WholeWordToggle.IsChecked.GetValueOrDefault();

    private void OnMenuFindClick(object sender, RoutedEventArgs e) => ShowFindBar(replace: false);

    private void OnMenuReplaceClick(object sender, RoutedEventArgs e) => ShowFindBar(replace: true);

    /// <summary>
    /// Opening the bar with replace false collapses the replace row, so Ctrl+F after Ctrl+H returns
    /// to a find-only bar.
    /// </summary>
    private void ShowFindBar(bool replace)
    {
        FindBar.Visibility = Visibility.Visible;
        ReplaceRow.Visibility = replace ? Visibility.Visible : Visibility.Collapsed;

        // A single-line selection seeds the needle, the way every editor behaves.
        string selected = Editor.SelectedText;
        if (selected.Length > 0 && selected.IndexOfAny(['\r', '\n']) < 0)
            FindBox.Text = selected;

        FindBox.Focus();
        FindBox.SelectAll();
        // Refreshes the match count and placeholder for the needle that is now in the box.
        UpdateFindStatus();
    }

    private void HideFindBar()
    {
        FindBar.Visibility = Visibility.Collapsed;
        FindStatus.Text = string.Empty;
        Editor.TextArea.Focus();
    }

    /// <summary>
    /// Forward searches start at the selection end and backward searches at the selection start, so
    /// the current match is not found again. The result is true when a match was selected.
    /// </summary>
    private bool FindAndSelect(bool backwards)
    {
        string needle = FindBox.Text;
        if (needle.Length == 0)
        {
            // With an empty needle, the bar is opened and focused instead, keeping the replace row
            // as it was.
            ShowFindBar(ReplaceRow.Visibility == Visibility.Visible);
            return false;
        }

        int from = backwards ? Editor.SelectionStart : Editor.SelectionStart + Editor.SelectionLength;
        TextMatch? match = ScriptTextSearch.FindNext(Editor.Document.Text, needle, from, MatchCase, WholeWord, IsWordChar, backwards);
        if (match is not { } found)
        {
            UpdateFindStatus();
            return false;
        }

        Editor.Select(found.Offset, found.Length);
        // The editor scrolls to the match's line and column so a match outside the visible area
        // comes into view.
        TextLocation location = Editor.Document.GetLocation(found.Offset);
        Editor.ScrollTo(location.Line, location.Column);
        UpdateFindStatus();
        return true;
    }

    /// <summary>
    /// Shows nothing for an empty needle, "no matches" when nothing is found, and otherwise the
    /// position of the selection among all matches. For example, with three matches and the second
    /// one selected, the format gets 2 and 3. A selection that is not exactly a match leaves the
    /// status blank.
    /// </summary>
    private void UpdateFindStatus()
    {
        string needle = FindBox.Text;
        FindPlaceholder.Visibility = needle.Length == 0 ? Visibility.Visible : Visibility.Collapsed;
        if (needle.Length == 0)
        {
            FindStatus.Text = string.Empty;
            return;
        }

        // Counting every match is a linear scan on each keystroke: plenty for a script.
        IReadOnlyList<TextMatch> matches = ScriptTextSearch.FindAll(Editor.Document.Text, needle, MatchCase, WholeWord, IsWordChar);
        if (matches.Count == 0)
        {
            FindStatus.Text = Strings.ScriptEditorFindNoMatches;
            return;
        }

        int current = -1;
        for (int i = 0; i < matches.Count; i++)
        {
            if (matches[i].Offset == Editor.SelectionStart && matches[i].Length == Editor.SelectionLength)
            {
                current = i;
                break;
            }
        }

        FindStatus.Text = current < 0
            ? string.Empty
            : string.Format(CultureInfo.CurrentCulture, Strings.ScriptEditorFindPositionFormat, current + 1, matches.Count);
    }

    private void OnFindTextChanged(object sender, TextChangedEventArgs e)
    {
        // Anchor the search at the current selection start rather than skipping past it,
        // so a match under the selection is found again as the needle grows.
        Editor.Select(Editor.SelectionStart, 0);
        if (FindBox.Text.Length > 0)
            FindAndSelect(backwards: false);
        else
            UpdateFindStatus();
    }

    private void OnReplaceTextChanged(object sender, TextChangedEventArgs e) =>
        ReplacePlaceholder.Visibility = ReplaceBox.Text.Length == 0 ? Visibility.Visible : Visibility.Collapsed;

    private void OnFindOptionChanged(object sender, RoutedEventArgs e)
    {
        // The toggles fire while InitializeComponent still wires them up, before Editor
        // exists; the status then stays blank until the first search runs.
        if (IsLoaded && FindBar.Visibility == Visibility.Visible)
            UpdateFindStatus();
    }

    /// <summary>
    /// Enter and F3 in the find box both search, and Shift reverses the direction; Escape closes
    /// the bar.
    /// </summary>
    private void OnFindBoxKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key is Key.Enter or Key.F3)
        {
            FindAndSelect(backwards: Keyboard.Modifiers == ModifierKeys.Shift);
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            HideFindBar();
            e.Handled = true;
        }
    }

    private void OnReplaceBoxKeyDown(object sender, KeyEventArgs e)
    {
        // Return replaces and advances, so stepping through a file is a single hand on
        // the keyboard.
        if (e.Key == Key.Enter)
        {
            ReplaceCurrent();
            e.Handled = true;
        }
        else if (e.Key == Key.Escape)
        {
            HideFindBar();
            e.Handled = true;
        }
    }

    private void OnFindNextClick(object sender, RoutedEventArgs e) => FindAndSelect(backwards: false);

    private void OnFindPreviousClick(object sender, RoutedEventArgs e) => FindAndSelect(backwards: true);

    private void OnFindCloseClick(object sender, RoutedEventArgs e) => HideFindBar();

    private void OnReplaceClick(object sender, RoutedEventArgs e) => ReplaceCurrent();

    /// <summary>
    /// Replaces the selection when it is a match - Replace then advances - otherwise just
    /// jumps to the next match, the way Replace behaves in every editor.
    /// </summary>
    private void ReplaceCurrent()
    {
        string needle = FindBox.Text;
        if (ScriptTextSearch.IsMatchAt(Editor.Document.Text, Editor.SelectionStart, Editor.SelectionLength, needle, MatchCase, WholeWord, IsWordChar))
        {
            int offset = Editor.SelectionStart;
            Editor.Document.Replace(offset, Editor.SelectionLength, ReplaceBox.Text);
            Editor.Select(offset + ReplaceBox.Text.Length, 0);
        }

        FindAndSelect(backwards: false);
    }

    private void OnReplaceAllClick(object sender, RoutedEventArgs e)
    {
        // Matches are collected once from the unedited text. The count reported afterwards is that
        // number, not a re-count.
        IReadOnlyList<TextMatch> matches = ScriptTextSearch.FindAll(Editor.Document.Text, FindBox.Text, MatchCase, WholeWord, IsWordChar);
        if (matches.Count == 0)
        {
            FindStatus.Text = Strings.ScriptEditorFindNoMatches;
            return;
        }

        // Back to front, so the offsets ahead of an edit stay valid, inside one undo group.
        TextDocument document = Editor.Document;
        using (document.RunUpdate())
        {
            for (int i = matches.Count - 1; i >= 0; i--)
                document.Replace(matches[i].Offset, matches[i].Length, ReplaceBox.Text);
        }

        FindStatus.Text = string.Format(CultureInfo.CurrentCulture, Strings.ScriptEditorFindReplacedFormat, matches.Count);
    }

    /// <summary>
    /// Icon-only controls get the same text as tooltip and automation name, so screen readers
    /// announce them.
    /// </summary>
    private void ApplyFindBarText()
    {
        void SetTip(FrameworkElement element, string text)
        {
            element.ToolTip = text;
            AutomationProperties.SetName(element, text);
        }

        FindPlaceholder.Text = Strings.ScriptEditorFindPlaceholder;
        ReplacePlaceholder.Text = Strings.ScriptEditorReplacePlaceholder;
        AutomationProperties.SetName(FindBox, Strings.ScriptEditorFindPlaceholder);
        AutomationProperties.SetName(ReplaceBox, Strings.ScriptEditorReplacePlaceholder);
        SetTip(MatchCaseToggle, Strings.ScriptEditorFindMatchCase);
        SetTip(WholeWordToggle, Strings.ScriptEditorFindWholeWord);
        SetTip(FindPreviousButton, Strings.ScriptEditorFindPrevious);
        SetTip(FindNextButton, Strings.ScriptEditorFindNext);
        SetTip(FindCloseButton, Strings.ScriptEditorFindClose);
        ReplaceButton.Content = Strings.ScriptEditorReplaceOne;
        ReplaceAllButton.Content = Strings.ScriptEditorReplaceAll;
        InsertHotkeyLabel.Text = Strings.ScriptEditorInsertHotkey;
    }

    // A toggle comments or uncomments the touched lines as a block, decided once for all
    // of them; the menu items force the direction.

    private void OnCommentClick(object sender, RoutedEventArgs e) => ToggleComment(CommentAction.Comment);

    private void OnUncommentClick(object sender, RoutedEventArgs e) => ToggleComment(CommentAction.Uncomment);

    /// <summary>
    /// Finds the lines the selection touches and decides once whether to comment or uncomment them
    /// all, unless the menu forced a direction. The edits run back to front inside one update, so
    /// the toggle is a single undo step.
    /// </summary>
    private void ToggleComment(CommentAction? forced)
    {
        if (IsPlain)
            return;

        TextDocument document = Editor.Document;
        int selectionStart = Editor.SelectionStart;
        int selectionEnd = selectionStart + Editor.SelectionLength;
        DocumentLine startLine = document.GetLineByOffset(selectionStart);
        // GetLineByOffset accepts the offset equal to the text length, so a caret at the very end
        // resolves to the last line.
        DocumentLine endLine = document.GetLineByOffset(selectionEnd);

        // A selection ending at column 0 doesn't touch that line.
        if (selectionEnd > selectionStart && selectionEnd == endLine.Offset && endLine.LineNumber > startLine.LineNumber)
            endLine = endLine.PreviousLine!;

        List<DocumentLine> touched = [];
        // Collects every line from the first to the last touched one; NextLine is null after the
        // final line, which ends the loop.
        for (DocumentLine? line = startLine; line is not null && line.LineNumber <= endLine.LineNumber; line = line.NextLine)
            touched.Add(line);

        string marker = CommentMarker;
        // ScriptCommentToggle.Decide looks at all touched lines together, so a mixed block goes
        // one way as a whole rather than flipping line by line.
        CommentAction action = forced ?? ScriptCommentToggle.Decide(
            touched.Select(line => document.GetText(line)), marker);
        using (document.RunUpdate())
        {
            for (int i = touched.Count - 1; i >= 0; i--)
            {
                DocumentLine line = touched[i];
                string text = document.GetText(line);
                if (action == CommentAction.Comment)
                {
                    // A line for which CommentInsertOffset gives no offset is left unchanged;
                    // otherwise the marker and a space are inserted at that offset.
                    if (ScriptCommentToggle.CommentInsertOffset(text) is { } insertAt)
                        document.Insert(line.Offset + insertAt, marker + " ");
                }
                else if (ScriptCommentToggle.UncommentDeleteRange(text, marker) is var (deleteAt, deleteLength))
                {
                    // The range comes from UncommentDeleteRange and is relative to the line, so
                    // the line's offset is added. A line with no range is left unchanged.
                    document.Remove(line.Offset + deleteAt, deleteLength);
                }
            }
        }
    }

    /// <summary>
    /// Fills the context menu headers from the localized strings.
    /// </summary>
    private void ApplyMenuText()
    {
        MenuUndo.Header = Strings.ScriptEditorUndo;
        MenuRedo.Header = Strings.ScriptEditorRedo;
        MenuCut.Header = Strings.ScriptEditorCut;
        MenuCopy.Header = Strings.ScriptEditorCopy;
        MenuPaste.Header = Strings.ScriptEditorPaste;
        MenuDelete.Header = Strings.ScriptEditorDelete;
        MenuSelectAll.Header = Strings.ScriptEditorSelectAll;
        MenuComment.Header = Strings.ScriptEditorComment;
        MenuUncomment.Header = Strings.ScriptEditorUncomment;
        MenuFind.Header = Strings.ScriptEditorFind;
        MenuReplace.Header = Strings.ScriptEditorReplace;
        MenuInsertHotkey.Header = Strings.ScriptEditorInsertHotkey;

        // The off-the-shelf text-editing commands, routed at the text area so each verb
        // acts on the editor's own selection rather than whatever stole focus for the
        // right-click.
        MenuItem[] editingItems = [MenuUndo, MenuRedo, MenuCut, MenuCopy, MenuPaste, MenuDelete, MenuSelectAll];
        foreach (MenuItem item in editingItems)
            item.CommandTarget = Editor.TextArea;
    }

    /// <summary>
    /// Shows the messages of every diagnostic marker that covers the hovered offset, one per line,
    /// in the shared tooltip. A hover with no marker leaves the event unhandled.
    /// </summary>
    private void OnTextViewMouseHover(object? sender, MouseEventArgs e)
    {
        TextView textView = Editor.TextArea.TextView;

        // GetPositionFloor tolerates the pointer resting between lines or past a line end,
        // which a find by coordinates would reject outright.
        if (textView.GetPositionFloor(e.GetPosition(textView) + textView.ScrollOffset) is not { } position)
            return;

        // GetOffset converts the line and column into an absolute offset, which is what the marker
        // lookup works with.
        int offset = Editor.Document.GetOffset(position.Location);
        IReadOnlyList<DiagnosticMarker> matches = DiagnosticMarkerRenderer.At(_markers, offset);
        if (matches.Count == 0)
            return;

        _diagnosticTip.Content = new TextBlock
        {
            Text = string.Join(Environment.NewLine, matches.Select(marker => marker.Diagnostic.Message)),
            TextWrapping = TextWrapping.Wrap,
        };
        _diagnosticTip.IsOpen = true;
        e.Handled = true;
    }

    /// <summary>
    /// One row of the variables strip. Every row carries the same insert tooltip, and its name is
    /// the text inserted when its button is clicked.
    /// </summary>
    private sealed record VariableRow(string Name, string Description, string InsertTip);
}
