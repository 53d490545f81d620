namespace Input.Observer.Config.Core.Autocorrect;

/// <summary>
/// What importing a file would do to the list: the parse, and how its entries compare with the
/// current rows. Replaced counts typos present with another correction, Unchanged those present
/// with the same one, and RemovedByReplace the current typos the file does not hold.
/// </summary>
public sealed record AutocorrectImportPlan(
    AutocorrectImportFormat Format,
    AutocorrectParseResult Parsed,
    int Added,
    int Replaced,
    int Unchanged,
    int RemovedByReplace)
{
    /// <summary>
    /// How the file was decoded.
    /// </summary>
    public AutocorrectImportEncoding Encoding { get; init; }

    /// <summary>
    /// The code page the file was read in; 0 unless it was read in the system code page.
    /// </summary>
    public int CodePage { get; init; }

    public int Skipped => Parsed.SkippedCount;

    public IReadOnlyList<int> FirstSkippedLines => Parsed.FirstSkippedLines;

    /// <summary>
    /// AutoHotkey scripts only: lines that were not hotstrings at all.
    /// </summary>
    public int NotHotstring => Parsed.NotHotstringCount;

    public bool HasEntries => Parsed.Entries.Count > 0;
}
