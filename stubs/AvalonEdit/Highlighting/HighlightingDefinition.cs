// Stand-in for AvalonEdit: a loaded definition and the engine that colours text with it.
using System.Text.RegularExpressions;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace ICSharpCode.AvalonEdit.Highlighting;

/// <summary>A coloured stretch of the text.</summary>
internal readonly record struct HighlightedSection(int Offset, int Length, Brush Foreground);

/// <summary>
/// A definition compiled to regular expressions. Text is coloured line by line: at each point the
/// earliest of the open span's end, a span start or a rule match wins (in that order on a tie, and
/// in declaration order among spans or rules); spans that are not multiline close at the line end.
/// </summary>
internal sealed class HighlightingDefinition : IHighlightingDefinition
{
    private readonly Dictionary<string, Brush?> _colors = new(StringComparer.Ordinal);
    private readonly Dictionary<XshdRuleSet, RuleSet> _ruleSets = [];
    private readonly RuleSet _main;

    public HighlightingDefinition(XshdSyntaxDefinition definition)
    {
        Name = definition.Name;
        foreach (XshdColor color in definition.Elements.OfType<XshdColor>())
        {
            if (color.Name is not null)
                _colors[color.Name] = color.Foreground?.GetBrush();
        }

        XshdRuleSet? main = definition.Elements.OfType<XshdRuleSet>().FirstOrDefault();
        // The first rule set found is the main one; AvalonEdit takes the unnamed rule set instead.
        _main = main is null ? new RuleSet() : Compile(main);
    }

    public string? Name { get; }

    /// <summary>The coloured sections of the whole text, in order and not overlapping.</summary>
    public IReadOnlyList<HighlightedSection> Highlight(TextDocument document)
    {
        // The whole text is coloured again on every call, unlike AvalonEdit, whose highlighter
        // colours lines on demand and keeps each line's span stack.
        List<HighlightedSection> sections = [];
        List<Span> stack = [];
        string text = document.Text;
        for (int number = 1; number <= document.LineCount; number++)
        {
            DocumentLine line = document.GetLineByNumber(number);
            HighlightLine(text.Substring(line.Offset, line.Length), line.Offset, stack, sections);
            stack.RemoveAll(span => !span.Multiline);
        }

        return sections;
    }

    private void HighlightLine(string line, int lineOffset, List<Span> stack, List<HighlightedSection> sections)
    {
        int pos = 0;
        while (pos <= line.Length)
        {
            Span? open = stack.Count > 0 ? stack[^1] : null;
            RuleSet rules = open is null ? _main : open.RuleSet ?? RuleSet.Empty;
            Brush? spanColor = CurrentColor(stack);

            Match? end = open?.End?.Match(line, pos) is { Success: true } e ? e : null;
            (Match Match, Span Span)? begin = null;
            foreach (Span span in rules.Spans)
            {
                Match m = span.Begin.Match(line, pos);
                if (m.Success && m.Length > 0 && (begin is null || m.Index < begin.Value.Match.Index))
                    begin = (m, span);
            }

            (Match Match, Brush? Color)? rule = null;
            foreach ((Regex regex, Brush? color) in rules.Rules)
            {
                Match m = regex.Match(line, pos);
                if (m.Success && m.Length > 0 && (rule is null || m.Index < rule.Value.Match.Index))
                    rule = (m, color);
            }

            int endAt = end?.Index ?? int.MaxValue;
            int beginAt = begin?.Match.Index ?? int.MaxValue;
            int ruleAt = rule?.Match.Index ?? int.MaxValue;
            if (end is not null && endAt <= beginAt && endAt <= ruleAt)
            {
                Add(sections, lineOffset + pos, end.Index + end.Length - pos, spanColor);
                stack.RemoveAt(stack.Count - 1);
                pos = Math.Max(end.Index + end.Length, pos + (end.Length == 0 ? 1 : 0));
            }
            else if (begin is { } b && beginAt <= ruleAt)
            {
                Add(sections, lineOffset + pos, b.Match.Index - pos, spanColor);
                stack.Add(b.Span);
                Add(sections, lineOffset + b.Match.Index, b.Match.Length, CurrentColor(stack));
                pos = b.Match.Index + b.Match.Length;
            }
            else if (rule is { } r)
            {
                Add(sections, lineOffset + pos, r.Match.Index - pos, spanColor);
                Add(sections, lineOffset + r.Match.Index, r.Match.Length, r.Color ?? spanColor);
                pos = r.Match.Index + r.Match.Length;
            }
            else
            {
                Add(sections, lineOffset + pos, line.Length - pos, spanColor);
                break;
            }
        }
    }

    private static Brush? CurrentColor(List<Span> stack)
    {
        for (int i = stack.Count - 1; i >= 0; i--)
        {
            if (stack[i].Color is { } color)
                return color;
        }

        return null;
    }

    private static void Add(List<HighlightedSection> sections, int offset, int length, Brush? color)
    {
        if (length <= 0 || color is null)
            return;

        // Neighbouring pieces of one colour are merged, so a span is drawn as one piece.
        if (sections.Count > 0 && sections[^1] is var last && last.Offset + last.Length == offset && ReferenceEquals(last.Foreground, color))
            sections[^1] = last with { Length = last.Length + length };
        else
            sections.Add(new HighlightedSection(offset, length, color));
    }

    private Brush? Resolve(XshdReference<XshdColor> reference)
    {
        if (reference.InlineElement is { } inline)
            return inline.Foreground?.GetBrush();
        // The definition name of a reference is never read: a name is looked up among this
        // definition's colours only, where AvalonEdit asks the resolver for the other definition.
        return reference.ReferencedElement is { } name && _colors.TryGetValue(name, out Brush? brush) ? brush : null;
    }

    private RuleSet Compile(XshdRuleSet xshd)
    {
        if (_ruleSets.TryGetValue(xshd, out RuleSet? compiled))
            return compiled;

        RuleSet ruleSet = new();
        _ruleSets[xshd] = ruleSet;
        // A null IgnoreCase counts as case-sensitive here; in AvalonEdit it takes the setting of
        // the enclosing rule set.
        RegexOptions options = RegexOptions.CultureInvariant | (xshd.IgnoreCase == true ? RegexOptions.IgnoreCase : RegexOptions.None);
        foreach (XshdElement element in xshd.Elements)
        {
            switch (element)
            {
                case XshdSpan { BeginRegex: { } beginRegex } span:
                    // A span that names its rule set gets none here, so only its own colour shows
                    // inside; AvalonEdit resolves the name.
                    ruleSet.Spans.Add(new Span(
                        new Regex(beginRegex, options),
                        span.EndRegex is null ? null : new Regex(span.EndRegex, options),
                        span.Multiline,
                        Resolve(span.SpanColorReference),
                        span.RuleSetReference.InlineElement is { } inner ? Compile(inner) : null));
                    break;
                case XshdRule { Regex: { } regex } rule:
                    ruleSet.Rules.Add((new Regex(regex, options), Resolve(rule.ColorReference)));
                    break;
                case XshdKeywords keywords when keywords.Words.Count > 0:
                    string words = string.Join("|", keywords.Words.Select(Regex.Escape));
                    ruleSet.Rules.Add((new Regex(@"\b(?:" + words + @")\b", options), Resolve(keywords.ColorReference)));
                    break;
            }
        }

        return ruleSet;
    }

    private sealed class RuleSet
    {
        public static readonly RuleSet Empty = new();

        public List<Span> Spans { get; } = [];

        public List<(Regex Regex, Brush? Color)> Rules { get; } = [];
    }

    private sealed record Span(Regex Begin, Regex? End, bool Multiline, Brush? Color, RuleSet? RuleSet);
}
