using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Fills a text block from a format string and its arguments, keeping chosen stretches (numbers,
/// code) in left-to-right spans so a right-to-left sentence around them does not reorder them.
/// </summary>
public static partial class BidiInlines
{
    /// <summary>
    /// The arguments <see cref="First"/> to <see cref="Last"/> (indices into the argument list),
    /// and the format text between them, kept as one left-to-right span.
    /// </summary>
    public readonly record struct LtrSpan(int First, int Last);

    /// <summary>"{{", "}}", or a placeholder with an optional alignment or format part.</summary>
    [GeneratedRegex(@"\{\{|\}\}|\{(\d+)(?:[,:][^}]*)?\}")]
    private static partial Regex Placeholder();

    /// <summary>
    /// Replaces the block's inlines with the formatted text. A span whose last argument does not
    /// follow its first one in this format (a translation may reorder them) isolates only the first
    /// argument. <paramref name="styleIsolated"/> styles the argument runs inside the spans.
    /// </summary>
    public static void Fill(TextBlock target, string format, IReadOnlyList<string> args, IReadOnlyList<LtrSpan> spans,
        Action<Run>? styleIsolated = null)
    {
        List<(string Text, int Arg)> pieces = Split(format ?? string.Empty, args);
        target.Inlines.Clear();
        int i = 0;
        while (i < pieces.Count)
        {
            (string text, int arg) = pieces[i];
            LtrSpan? span = arg < 0 ? null : spans.Cast<LtrSpan?>().FirstOrDefault(s => s!.Value.First == arg);
            if (span is not { } ltr)
            {
                if (text.Length > 0)
                    target.Inlines.Add(new Run(text));
                i++;
                continue;
            }

            int end = i;
            for (int j = i; j < pieces.Count; j++)
            {
                if (pieces[j].Arg == ltr.Last)
                {
                    end = j;
                    break;
                }
            }

            Span isolated = new() { FlowDirection = FlowDirection.LeftToRight };
            for (int j = i; j <= end; j++)
            {
                if (pieces[j].Text.Length == 0)
                    continue;
                Run run = new(pieces[j].Text);
                if (pieces[j].Arg >= 0)
                    styleIsolated?.Invoke(run);
                isolated.Inlines.Add(run);
            }

            target.Inlines.Add(isolated);
            i = end + 1;
        }
    }

    /// <summary>The format as literal pieces (argument -1) and argument pieces; an index past the arguments gives empty text.</summary>
    private static List<(string Text, int Arg)> Split(string format, IReadOnlyList<string> args)
    {
        List<(string Text, int Arg)> pieces = [];
        StringBuilder literal = new();
        int at = 0;
        foreach (Match match in Placeholder().Matches(format))
        {
            literal.Append(format, at, match.Index - at);
            at = match.Index + match.Length;
            if (!match.Groups[1].Success)
            {
                literal.Append(match.Value[0]);
                continue;
            }

            if (literal.Length > 0)
            {
                pieces.Add((literal.ToString(), -1));
                literal.Clear();
            }

            int index = int.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            pieces.Add((index < args.Count ? args[index] ?? string.Empty : string.Empty, index));
        }

        literal.Append(format, at, format.Length - at);
        if (literal.Length > 0)
            pieces.Add((literal.ToString(), -1));
        return pieces;
    }
}
