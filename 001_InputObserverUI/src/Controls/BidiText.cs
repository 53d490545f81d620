using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Input.Observer.UI.Controls;

/// <summary>BidiText.Text Wrapper, das BidiText-Marken im Inhalt rendert.</summary>
public static class BidiText {
    /// <summary>
    /// Setting the value, including through Set or Block, calls OnTextChanged, which rebuilds the
    /// inlines; the value is ignored on anything that is not a TextBlock.
    /// </summary>
    public static readonly DependencyProperty TextProperty = DependencyProperty.RegisterAttached("Text", typeof(string), typeof(BidiText), new PropertyMetadata(null, OnTextChanged));

    public static string GetText(TextBlock target) {
        return (string)target.GetValue(TextProperty);
    }

    public static void SetText(TextBlock target, string value) {
        target.SetValue(TextProperty, value);
    }

    private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
        if (d is TextBlock target) {
            Fill(target, e.NewValue as string);
        }
    }

    public static void Set(TextBlock target, string text) { SetText(target, text); }

    public static TextBlock Block(string text) {
        TextBlock t = new TextBlock();
        SetText(t, text);
        return t;
    }

    private const char Lrm = '\u200E';
    private const char Rlm = '\u200F';

    /// <summary>
    /// Clearing first means old inlines never survive a change; null or empty text leaves the block
    /// empty.
    /// </summary>
    private static void Fill(TextBlock target, string? text) {
        target.Inlines.Clear();
        if (!string.IsNullOrEmpty(text)) {
            Parse(text, target.Inlines);
        }
    }

    private static bool IsOpenIsolate(char c) {
        return c == '\u2066' || c == '\u2067';
    }

    private static void Parse(string text, InlineCollection into) {
        StringBuilder plain = new StringBuilder();
        int i = 0;
        while (i < text.Length) {
            char mark = text[i];
            if (IsOpenIsolate(mark)) {
                // An opener with no matching pop is dropped, and the characters after it are read
                // at the current level.
                int close = MatchingPop(text, i + 1);
                if (close < 0) {
                    i++;
                    continue;
                }
                // Pending plain text is flushed first so that the inlines keep the order of the
                // string.
                Flush(into, plain);
                Span span = new Span { FlowDirection = mark == '\u2066' ? FlowDirection.LeftToRight : FlowDirection.RightToLeft };
                // Only the text between the opener and its pop is parsed, recursively, so nested
                // marks inside the isolate still work.
                Parse(text.Substring(i + 1, close - i - 1), span.Inlines);
                into.Add(span);
                i = close + 1;
                continue;
            }
            // A pop reaching this point has no opener in front of it, so it is dropped.
            if (mark == '\u2069') {
                i++;
                continue;
            }
            if (mark != Lrm && mark != Rlm) {
                plain.Append(mark);
                i++;
                continue;
            }
            // Example: in "a", LRM, LRM, "xy", LRM, "b" the run of two LRMs ends at index 3 and
            // the partner is found at 5, so "xy" becomes a left-to-right Run and parsing resumes
            // at "b".
            int end = i;
            while (end < text.Length && text[end] == mark) {
                end++;
            }
            int next = NextAtSameLevel(text, end, mark);
            if (next < 0) {
                // Marks without a partner stay in the text as ordinary characters.
                plain.Append(text, i, end - i);
                i = end;
                continue;
            }
            Flush(into, plain);
            FlowDirection direction = mark == Lrm ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
            string chunk = text.Substring(end, next - end);
            // A chunk that still contains marks is parsed into a nested Span; otherwise a single
            // Run holds it.
            if (chunk.Any(c => IsOpenIsolate(c) || c == Lrm || c == Rlm)) {
                Span nested = new Span { FlowDirection = direction };
                Parse(chunk, nested.Inlines);
                into.Add(nested);
            } else {
                into.Add(new Run(chunk) { FlowDirection = direction });
            }
            i = next;
            // The whole run of closing marks is consumed, not just the first one.
            while (i < text.Length && text[i] == mark) {
                i++;
            }
        }
        Flush(into, plain);
    }

    /// <summary>
    /// Counts nested openers and returns the pop that brings the depth back to zero, or -1 if none
    /// does.
    /// </summary>
    private static int MatchingPop(string text, int from) {
        int depth = 0;
        for (int i = from; i < text.Length; i++) {
            if (IsOpenIsolate(text[i])) {
                depth++;
            } else if (text[i] == '\u2069') {
                if (depth == 0) {
                    return i;
                }
                depth--;
            }
        }
        return -1;
    }

    /// <summary>
    /// Marks inside isolates are skipped by tracking depth, so a partner is only matched outside
    /// any isolate that follows.
    /// </summary>
    private static int NextAtSameLevel(string text, int from, char mark) {
        int depth = 0;
        for (int i = from; i < text.Length; i++) {
            if (IsOpenIsolate(text[i])) {
                depth++;
            } else if (text[i] == '\u2069' && depth > 0) {
                depth--;
            } else if (text[i] == mark && depth == 0) {
                return i;
            }
        }
        return -1;
    }

    private static void Flush(InlineCollection into, StringBuilder plain) {
        if (plain.Length > 0) {
            into.Add(new Run(plain.ToString()));
            plain.Clear();
        }
    }
}
