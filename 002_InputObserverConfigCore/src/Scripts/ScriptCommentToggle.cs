namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// Whole-line <c>//</c> toggle.
/// </summary>
public static class ScriptCommentToggle
{
    /// <summary>
    /// The offset a line comment's marker goes at: past the leading whitespace. <c>null</c>
    /// when the line is blank.
    /// </summary>
    public static int? CommentInsertOffset(string line)
    {
        var indent = LeadingWhitespaceLength(line);
        return indent == line.Length ? null : indent;
    }

    /// <summary>
    /// The <c>{ Start, Length }</c> range of the marker (and the one space behind it) that
    /// uncomments <paramref name="line"/>; <c>null</c> when the line is not commented.
    /// </summary>
    public static (int Start, int Length)? UncommentDeleteRange(string line, string marker = ScriptLanguage.LineCommentMarker)
    {
        var indent = LeadingWhitespaceLength(line);
        // CompareOrdinal clamps at the string's end, so the length check also rejects a line that
        // holds only a prefix of the marker.
        if (string.CompareOrdinal(line, indent, marker, 0, marker.Length) != 0
            || indent + marker.Length > line.Length)
        {
            return null;
        }

        var length = marker.Length;
        // Removes one space after the marker, matching the one Apply inserts when commenting, so
        // commenting and uncommenting round-trip.
        if (indent + length < line.Length && line[indent + length] == ' ')
        {
            length++;
        }

        return (indent, length);
    }

    /// <summary>
    /// Decides a selection's action by its non-blank lines alone: all commented means
    /// uncomment, anything else (or nothing non-blank) means comment.
    /// </summary>
    public static CommentAction Decide(IEnumerable<string> lines, string marker = ScriptLanguage.LineCommentMarker)
    {
        // Blank lines cannot carry a marker, so counting them would stop a commented block with
        // gaps from ever uncommenting.
        List<string> nonBlank = lines.Where(l => l.Trim().Length != 0).ToList();
        return nonBlank.Count > 0 && nonBlank.All(l => UncommentDeleteRange(l, marker) != null)
            ? CommentAction.Uncomment
            : CommentAction.Comment;
    }

    /// <summary>The line with <paramref name="action"/> applied.</summary>
    public static string Apply(string line, CommentAction action, string marker = ScriptLanguage.LineCommentMarker)
    {
        return action is CommentAction.Comment
            ? CommentInsertOffset(line) is int offset ? line.Insert(offset, marker + " ") : line
            : UncommentDeleteRange(line, marker) is (var start, var length) ? line.Remove(start, length) : line;
    }

    private static int LeadingWhitespaceLength(string line)
    {
        var i = 0;
        // Only spaces and tabs count as indentation; other whitespace starts the content.
        while (i < line.Length && (line[i] == ' ' || line[i] == '\t'))
        {
            i++;
        }

        return i;
    }
}
