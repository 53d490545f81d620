namespace Input.Observer.Config.Core.Autocorrect;

/// <summary>
/// What is wrong with an entry for the excluded applications list.
/// </summary>
public enum ExcludedAppProblem
{
    /// <summary>
    /// None is zero, so a default result means the entry can be added.
    /// </summary>
    None,
    NotAFileName,
    AlreadyListed
}

/// <summary>
/// A row's note line.
/// </summary>
public enum AutocorrectRowNote
{
    /// <summary>
    /// None is zero and means the row shows no note.
    /// </summary>
    None,
    TextExpansionTakesIt,
    CjkOrHangul,
}

/// <summary>
/// Whether the autocorrect list can be edited.
/// </summary>
public enum AutocorrectListAvailability
{
    /// <summary>
    /// Available is the zero value and so the default state.
    /// </summary>
    Available,
    EngineTooOld,
    Unreadable,
}

/// <summary>
/// How an imported autocorrect file is decoded.
/// </summary>
public enum AutocorrectImportEncoding
{
    /// <summary>
    /// Utf8 is zero and so the default decoding.
    /// </summary>
    Utf8,
    SystemCodePage,
    Utf8LinesOnly,
}

/// <summary>
/// The layout of an imported autocorrect file.
/// </summary>
public enum AutocorrectImportFormat
{
    TabSeparated,
    AutoHotkey,
}

/// <summary>
/// Whether an import is merged into the list or replaces it.
/// </summary>
public enum AutocorrectImportMode
{
    Merge,
    Replace,
}
