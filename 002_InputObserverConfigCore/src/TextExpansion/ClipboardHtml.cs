namespace Input.Observer.Config.Core.TextExpansion;

public static class ClipboardHtml
{
    private const string StartMarker = "<!--StartFragment-->";
    private const string EndMarker = "<!--EndFragment-->";

    /// <summary>
    /// Extracts the fragment between the fragment markers of clipboard HTML. Windows clipboard HTML
    /// also carries a header and the surrounding document. <c>null</c> when the clipboard
    /// holds no HTML, or HTML that carries no fragment markers.
    /// </summary>
    public static string? ExtractFragment(string? clipboardHtml)
    {
        if (string.IsNullOrEmpty(clipboardHtml))
        {
            return null;
        }

        var start = clipboardHtml.IndexOf(StartMarker, StringComparison.Ordinal);
        var end = clipboardHtml.IndexOf(EndMarker, StringComparison.Ordinal);
        // Both markers must be present with the end after the start; otherwise there is no
        // fragment to return.
        if (start < 0 || end < start)
        {
            return null;
        }

        start += StartMarker.Length;
        // Only line breaks next to the markers are trimmed; spaces inside the fragment are kept.
        return clipboardHtml[start..end].Trim('\r', '\n');
    }
}
