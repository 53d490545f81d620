// Stand-in for AvalonEdit: the elements of a syntax definition, as built in code.
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Highlighting.Xshd;

/// <summary>Any element of a syntax definition.</summary>
public abstract class XshdElement
{
}

/// <summary>A whole syntax definition: its named colours and its rule sets (the first rule set is the main one).</summary>
public sealed class XshdSyntaxDefinition
{
    public string? Name { get; set; }

    public IList<XshdElement> Elements { get; } = new List<XshdElement>();
}

/// <summary>A set of spans, rules and keywords that apply together.</summary>
public sealed class XshdRuleSet : XshdElement
{
    /// <summary>True makes the rule set's rules, spans and keywords match regardless of case.</summary>
    public bool? IgnoreCase { get; set; }

    public IList<XshdElement> Elements { get; } = new List<XshdElement>();
}

/// <summary>A reference to an element: either by name (within a definition) or to the element itself.</summary>
public readonly struct XshdReference<T> where T : XshdElement
{
    /// <summary>A reference by name; a null definition name means the definition the reference is in.</summary>
    public XshdReference(string? referencedDefinition, string referencedElement)
    {
        ReferencedDefinition = referencedDefinition;
        ReferencedElement = referencedElement;
        InlineElement = null;
    }

    /// <summary>A reference to an element that needs no name.</summary>
    public XshdReference(T inlineElement)
    {
        ReferencedDefinition = null;
        ReferencedElement = null;
        InlineElement = inlineElement;
    }

    public string? ReferencedDefinition { get; }

    public string? ReferencedElement { get; }

    public T? InlineElement { get; }
}

/// <summary>A named colour.</summary>
public sealed class XshdColor : XshdElement
{
    public string? Name { get; set; }

    public HighlightingBrush? Foreground { get; set; }
}

/// <summary>A regular expression whose matches take a colour.</summary>
public sealed class XshdRule : XshdElement
{
    public string? Regex { get; set; }

    public XshdReference<XshdColor> ColorReference { get; set; }
}

/// <summary>
/// A stretch of text from a begin match to an end match (or the end of the line when there is no
/// end), coloured as a whole; inside it only the referenced rule set applies.
/// </summary>
public sealed class XshdSpan : XshdElement
{
    public string? BeginRegex { get; set; }

    public string? EndRegex { get; set; }

    /// <summary>Whether the span can run past the end of its line.</summary>
    public bool Multiline { get; set; }

    public XshdReference<XshdColor> SpanColorReference { get; set; }

    public XshdReference<XshdRuleSet> RuleSetReference { get; set; }
}

/// <summary>Whole words that take a colour.</summary>
public sealed class XshdKeywords : XshdElement
{
    public XshdReference<XshdColor> ColorReference { get; set; }

    public IList<string> Words { get; } = new List<string>();
}
