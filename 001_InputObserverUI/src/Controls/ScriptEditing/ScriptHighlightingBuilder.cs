using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Scripts.AutoHotkey;

namespace Input.Observer.UI.Controls.ScriptEditing;

/// <summary>
/// Builds the script editor's syntax highlighting from a colour palette: one
/// definition for scripts and one for the AutoHotkey preview editor.
/// </summary>
internal static class ScriptHighlightingBuilder
{
    /// <summary>
    /// The hex branch comes first so "0x1F" is one number rather than "0" followed by a word. A
    /// decimal needs digits after the dot: "3.25" is one number, while "3." matches only "3".
    /// </summary>
    private const string NumberRegex = "\\b0[xX][0-9a-fA-F]+|\\b\\d+(?:\\.\\d+)?";

    private sealed record SyntaxColors(
        XshdColor Keyword,
        XshdColor Builtin,
        XshdColor Constant,
        XshdColor Comment,
        XshdColor String,
        XshdColor Number);

    /// <summary>
    /// Creates a fresh definition with its six named colours and the rule set on it.
    /// </summary>
    private static (XshdSyntaxDefinition Definition, XshdRuleSet RuleSet, SyntaxColors Colors) NewDefinition(
        string name, ScriptSyntaxPalette palette, bool? ignoreCase)
    {
        // Rules refer to these colours by name, so each name here must be unique within the
        // definition.
        SyntaxColors colors = new(
            Keyword: Color("Keyword", palette.Keyword),
            Builtin: Color("Builtin", palette.Builtin),
            Constant: Color("Constant", palette.Constant),
            Comment: Color("Comment", palette.Comment),
            String: Color("String", palette.String),
            Number: Color("Number", palette.Number));
        XshdSyntaxDefinition definition = new() { Name = name };
        foreach (XshdColor color in new[] { colors.Keyword, colors.Builtin, colors.Constant, colors.Comment, colors.String, colors.Number })
            definition.Elements.Add(color);
        XshdRuleSet ruleSet = new() { IgnoreCase = ignoreCase };
        definition.Elements.Add(ruleSet);
        return (definition, ruleSet, colors);
    }

    /// <summary>
    /// Full highlighting for the script editor. Comments come before strings,
    /// which come before the namespace, keyword, builtin and number rules.
    /// </summary>
    public static IHighlightingDefinition Build(IScriptCatalog? catalog, ScriptSyntaxPalette palette)
    {
        (XshdSyntaxDefinition definition, XshdRuleSet ruleSet, SyntaxColors colors) =
            NewDefinition("InputObserverScript", palette, ignoreCase: null);

        ruleSet.Elements.Add(new XshdSpan { BeginRegex = "//", SpanColorReference = Ref(colors.Comment) });
        ruleSet.Elements.Add(new XshdSpan { BeginRegex = "/\\*", EndRegex = "\\*/", Multiline = true, SpanColorReference = Ref(colors.Comment) });

        // A backslash escapes the next character, so an escaped quote does not end the string.
        XshdRuleSet stringRuleSet = new();
        // The escape span covers the backslash and exactly one following character, even a line
        // break, so "\"" cannot close the string.
        stringRuleSet.Elements.Add(new XshdSpan { BeginRegex = "\\\\", EndRegex = "(?s).", Multiline = true });
        ruleSet.Elements.Add(new XshdSpan
        {
            BeginRegex = "\"",
            EndRegex = "\"",
            Multiline = true,
            SpanColorReference = Ref(colors.String),
            RuleSetReference = new XshdReference<XshdRuleSet>(stringRuleSet),
        });

        // Escaped so that characters such as '.' in a namespace name match literally.
        List<string>? namespaceNames = catalog?.Namespaces
            .Select(n => Regex.Escape(n.Name))
            .ToList();
        // With no names the group would be empty and match any ".member" after a word, such as
        // ".b" in "a.b", so the rule is skipped.
        if (namespaceNames is { Count: > 0 })
        {
            ruleSet.Elements.Add(new XshdRule
            {
                ColorReference = Ref(colors.Constant),
                Regex = "\\b(?:" + string.Join("|", namespaceNames) + ")\\.[A-Za-z_][A-Za-z0-9_]*",
            });
        }

        ruleSet.Elements.Add(Keywords(colors.Keyword, ScriptLanguage.Keywords));
        // A null catalog, or one with no builtins, adds no builtin rule.
        if (catalog is { Builtins.Count: > 0 })
            ruleSet.Elements.Add(Keywords(colors.Builtin, catalog.Builtins.Select(b => b.Name)));
        ruleSet.Elements.Add(NumberRule(colors.Number));
        return HighlightingLoader.Load(definition, HighlightingManager.Instance);
    }

    /// <summary>
    /// Highlighting for the AutoHotkey preview editor: <c>;</c> line and
    /// <c>/* */</c> block comments, case-insensitive keywords, functions in the
    /// builtin colour, and strings with backtick escapes.
    /// </summary>
    public static IHighlightingDefinition BuildAutoHotkey(ScriptSyntaxPalette palette)
    {
        (XshdSyntaxDefinition definition, XshdRuleSet ruleSet, SyntaxColors colors) =
            NewDefinition("InputObserverAutoHotkey", palette, ignoreCase: true);

        // A line comment needs a line start or whitespace before the ';'; a block
        // comment must open at the start of a line.
        ruleSet.Elements.Add(new XshdSpan { BeginRegex = "(?<=^|[ \\t]);", SpanColorReference = Ref(colors.Comment) });
        // Indentation is allowed before the opening marker, but nothing else may come before it on
        // the line.
        ruleSet.Elements.Add(new XshdSpan { BeginRegex = "^[ \\t]*/\\*", EndRegex = "\\*/", Multiline = true, SpanColorReference = Ref(colors.Comment) });

        // A backtick escapes the next character; an unclosed string ends at the end of the line.
        foreach (string quote in new[] { "\"", "'" })
        {
            XshdRuleSet stringRuleSet = new();
            // Not multiline, so a backtick at the end of a line escapes nothing and the string
            // still ends there.
            stringRuleSet.Elements.Add(new XshdSpan { BeginRegex = "`", EndRegex = "." });
            ruleSet.Elements.Add(new XshdSpan
            {
                BeginRegex = quote,
                EndRegex = quote + "|$",
                SpanColorReference = Ref(colors.String),
                RuleSetReference = new XshdReference<XshdRuleSet>(stringRuleSet),
            });
        }

        // Names with an IO_ or A_ prefix take the constant colour.
        ruleSet.Elements.Add(new XshdRule { ColorReference = Ref(colors.Constant), Regex = "\\b(?:IO|A)_[A-Za-z0-9_]+" });
        ruleSet.Elements.Add(Keywords(colors.Keyword, AhkLanguage.Keywords));
        ruleSet.Elements.Add(Keywords(colors.Builtin, AhkLanguage.Functions));
        ruleSet.Elements.Add(NumberRule(colors.Number));
        return HighlightingLoader.Load(definition, HighlightingManager.Instance);
    }

    private static XshdRule NumberRule(XshdColor number) => new()
    {
        ColorReference = Ref(number),
        Regex = NumberRegex,
    };

    /// <summary>
    /// With no definition name, the colour is looked up by name in the same definition.
    /// </summary>
    private static XshdReference<XshdColor> Ref(XshdColor color) => new(null, color.Name);

    private static XshdColor Color(string name, Color color) => new()
    {
        Name = name,
        Foreground = new SimpleHighlightingBrush(color),
    };

    private static XshdKeywords Keywords(XshdColor color, IEnumerable<string> words)
    {
        XshdKeywords keywords = new() { ColorReference = Ref(color) };
        // Longest first so a longer word wins over its prefix, then ordinal for a stable order.
        foreach (string word in words.OrderByDescending(w => w.Length).ThenBy(w => w, System.StringComparer.Ordinal))
            keywords.Words.Add(word);
        return keywords;
    }
}
