using System;

namespace Input.Observer.Config.Core.TextExpansion;

/// <summary>
/// One text expansion action in structured form — the unit the config editor reads
/// and writes.
/// </summary>
/// <param name="Type">Shape of the output — literal, key sequence, or template.</param>
/// <param name="Payload">
/// The decoded value, with <c>{0}</c>–<c>{9}</c> still literal: literal text, a template,
/// or a space-separated key sequence.
/// </param>
/// <param name="RestoreClipboard">
/// True when the action saves the clipboard and puts it back once the paste has landed
/// (<c>{Text:...}</c>, <c>text:restore-clipboard=1</c>). False when the text is simply
/// left on the clipboard (<c>{text:...}</c>, <c>text:restore-clipboard=0</c>).
/// </param>
/// <param name="DelayMs">
/// Restore delay. Only meaningful when
/// <paramref name="RestoreClipboard"/> is true, but always carried along.
/// </param>
/// <param name="CursorRightToLeft">
/// After the paste, emit left-arrow keys to walk the cursor back toward
/// {_CursorPos_}. Only meaningful for templates that use <c>{_CursorPos_}</c>.
/// </param>
public sealed record ExpansionSpec(ExpansionType Type, string Payload,
    bool RestoreClipboard = true, int DelayMs = ExpansionSpec.DefaultDelayMs, bool CursorRightToLeft = false)
{
    /// <summary>
    /// Default restore delay in milliseconds, used by Empty and available wherever a new spec needs
    /// a starting delay.
    /// </summary>
    public const int DefaultDelayMs = 150;

    /// <summary>Blank payload, restoring by default.</summary>
    public static ExpansionSpec Empty { get; } =
        new(ExpansionType.Text, string.Empty, true, DefaultDelayMs);
}

/// <summary>
/// Keeps the checks on which ExpansionType values the editor compiles or shows as plain text in one
/// place, so callers don't repeat them.
/// </summary>
public static class ExpansionTypes
{
    /// <summary>True for the shapes this editor can compile and recognize.</summary>
    public static bool IsCompiled(ExpansionType type) => type switch
    {
        ExpansionType.Text or ExpansionType.TextClipboard or ExpansionType.Rtf
            or ExpansionType.Html => true,
        _                             => false,
    };

    /// <summary>
    /// True for the shapes whose payload is literal text shown verbatim.
    /// </summary>
    public static bool IsPlainText(ExpansionType type) =>
        type is ExpansionType.Text or ExpansionType.TextClipboard;
}
