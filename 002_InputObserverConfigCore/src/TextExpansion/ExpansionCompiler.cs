/*
 * Turns an expansion spec into a steps body of function calls, and reads such a body back into a
 * spec. Compile builds a call list: an optional clipboard save, the write itself, optional caret
 * keys, then a wait and a restore. It passes that list to StepsBodyCodec.Write. Recognize parses a
 * body and accepts only those same shapes, using ExpansionCursorMarker to rebuild the caret marker
 * from the caret key count. MovesCaret uses the same caret key parser to check steps or script
 * bodies for caret-move key strings.
 */
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.TextExpansion;

public static class ExpansionCompiler
{
    private const string SendKeys = "KeyboardSendKeys";

    /// <summary>
    /// Moves the caret left/right. Each token repeats the key 1-1000 times; a longer move is written
    /// as several tokens in one string.
    /// </summary>
    private const string LeftPrefix = "{LEFT ";
    private const string RightPrefix = "{RIGHT ";

    /// <summary>
    /// Shared cap: CaretKeys splits a move into tokens of at most this many keys, and
    /// TryParseCaretKeys rejects any token above it.
    /// </summary>
    private const int MaxKeysPerDispatch = 1000;

    private const string TypeText = "KeyboardTypeText";
    private const string PasteText = "ClipboardPasteReplacementText";
    private const string SetRtf = "ClipboardSetRtf";
    private const string SetHtml = "ClipboardSetHtml";
    private const string PressCombo = "KeyboardPressKeyCombo";
    private const string Save = "ClipboardSave";
    private const string Restore = "ClipboardRestore";
    private const string Wait = "UtilityWait";
    /// <summary>
    /// Compile writes only this spelling of the paste combo, while Recognize accepts either this
    /// one or OlderPasteCombo.
    /// </summary>
    private const string PasteCombo = "^v";
    private const string OlderPasteCombo = "Control+V";

    public static string Compile(ExpansionSpec spec)
    {
        var calls = new List<StepCallData>();
        // The Text type never gets save/restore calls, whatever RestoreClipboard holds;
        // RecognizeCore mirrors this by matching Text only when there is no wrapper.
        var restore = spec.Type != ExpansionType.Text && spec.RestoreClipboard;
        if (restore)
        {
            calls.Add(new StepCallData(Save, []));
        }

        var payload = spec.Payload;
        var caret = 0;
        // Only plain-text types have their marker split out. When there is no marker, or it is too
        // far from the end, caret stays 0 and payload keeps the literal marker text.
        if (ExpansionTypes.IsPlainText(spec.Type) && ExpansionCursorMarker.TrySplit(spec.Payload, out var text, out caret))
        {
            payload = text;
        }

        switch (spec.Type)
        {
            case ExpansionType.Text:
                calls.Add(new(TypeText, [payload]));
                AddCaretKeys(calls, caret, spec.CursorRightToLeft);
                break;
            case ExpansionType.TextClipboard:
                calls.Add(new(PasteText, [payload]));
                AddCaretKeys(calls, caret, spec.CursorRightToLeft);
                break;
            case ExpansionType.Rtf:
                // RTF and HTML payloads go through unchanged; no marker processing happens for
                // them.
                calls.Add(new(SetRtf, [spec.Payload!]));
                calls.Add(new(PressCombo, [PasteCombo]));
                break;
            case ExpansionType.Html:
                calls.Add(new(SetHtml, [spec.Payload!]));
                calls.Add(new(PressCombo, [PasteCombo]));
                break;
            default:
                throw new ArgumentException("Only a replacement type compiles to steps.", nameof(spec));
        }

        if (restore)
        {
            // A negative delay is written as 0, so -50 becomes "0". Recognize depends on this,
            // because it parses the argument with NumberStyles.None.
            calls.Add(new(Wait, [Math.Max(0, spec.DelayMs).ToString(CultureInfo.InvariantCulture)]));
            calls.Add(new(Restore, []));
        }

        // KindsFor marks the wait argument as an integer; a null body from the codec becomes an
        // empty string.
        return StepsBodyCodec.Write(calls, KindsFor).Body ?? string.Empty;
    }

    /// <summary>Undoes <see cref="Compile"/>. Null when the body is not a shape that <see cref="Compile"/> produces.</summary>
    public static ExpansionSpec? Recognize(string? stepsBody)
    {
        var parsed = StepsBodyCodec.Parse(stepsBody);
        // Only a non-empty row-form body qualifies. Every step must also be a plain call with no
        // result variable, so any other step rejects the whole body.
        if (!parsed.IsRowForm || parsed.Steps.Count == 0)
        {
            return null;
        }

        var calls = parsed.Steps.OfType<StepCallData>().Where(c => c.ResultVariable is null).ToList();
        if (calls.Count != parsed.Steps.Count)
        {
            return null;
        }

        // Needs at least three calls to hold the wrapper. A delay that is not plain digits fails
        // here, and the body then falls through to the unwrapped path, where the leading save call
        // makes it fail too.
        if (calls.Count >= 3 && Is(calls[0], Save, 0) && Is(calls[^2], Wait, 1) && Is(calls[^1], Restore, 0)
            && int.TryParse(calls[^2].ArgumentTexts[0], NumberStyles.None, CultureInfo.InvariantCulture, out var delay))
        {
            return RecognizeCore(calls, 1, calls.Count - 2, restore: true, delay);
        }

        return RecognizeCore(calls, 0, calls.Count, restore: false, ExpansionSpec.DefaultDelayMs);
    }

    private static ExpansionSpec? RecognizeCore(IReadOnlyList<StepCallData> calls, int start, int end, bool restore, int delay)
    {
        var count = end - start;
        bool rightToLeft;
        if (!restore && Insertion(TypeText, out rightToLeft) is { } typed)
        {
            return new(ExpansionType.Text, typed, true, delay, rightToLeft);
        }

        if (Insertion(PasteText, out rightToLeft) is { } pasted)
        {
            return new(ExpansionType.TextClipboard, pasted, restore, delay, rightToLeft);
        }

        // RTF and HTML must be exactly two calls: the clipboard set, then a one-argument paste
        // combo.
        if (count == 2 && Is(calls[start + 1], PressCombo, 1)
            && calls[start + 1].ArgumentTexts[0] is PasteCombo or OlderPasteCombo)
        {
            if (Is(calls[start], SetRtf, 1))
            {
                return new(ExpansionType.Rtf, calls[start].ArgumentTexts[0], restore, delay);
            }
            if (Is(calls[start], SetHtml, 1))
            {
                return new(ExpansionType.Html, calls[start].ArgumentTexts[0], restore, delay);
            }
        }

        return null;

        // One or two calls: the write, then optionally the caret keys. rightToLeft reports the
        // direction the caret keys move.
        string? Insertion(string function, out bool rightToLeft)
        {
            rightToLeft = false;
            if (count is < 1 or > 2 || !Is(calls[start], function, 1))
            {
                return null;
            }

            var text = calls[start].ArgumentTexts[0];
            return count == 1
                ? text
                : TryParseCaret(calls[start + 1], out var resting, out rightToLeft)
                    ? ExpansionCursorMarker.Insert(text, resting)
                    : null;
        }
    }

    /// <summary>
    /// Matches both the function name and the exact argument count, so extra or missing arguments
    /// fail.
    /// </summary>
    private static bool Is(StepCallData call, string function, int argumentCount) =>
        call.Function == function && call.ArgumentTexts.Count == argumentCount;

    private static void AddCaretKeys(List<StepCallData> calls, int count, bool rightToLeft)
    {
        if (count > 0)
        {
            calls.Add(new(SendKeys, [CaretKeys(count, rightToLeft)]));
        }
    }

    /// <summary>
    /// Example: 2500 leftward gives "{LEFT 1000}{LEFT 1000}{LEFT 500}". A count of 0 or less gives
    /// an empty string.
    /// </summary>
    public static string CaretKeys(int count, bool rightToLeft)
    {
        var prefix = rightToLeft ? RightPrefix : LeftPrefix;
        var result = new StringBuilder();
        for (var remaining = count; remaining > 0; remaining -= MaxKeysPerDispatch)
        {
            result.Append(prefix).Append(Math.Min(remaining, MaxKeysPerDispatch).ToString(CultureInfo.InvariantCulture)).Append('}');
        }
        return result.ToString();
    }

    private static bool TryParseCaret(StepCallData call, out int count, out bool rightToLeft)
    {
        count = 0;
        rightToLeft = false;
        return Is(call, SendKeys, 1) && TryParseCaretKeys(call.ArgumentTexts[0], out count, out rightToLeft);
    }

    /// <summary>
    /// The direction comes from the first token, and every later token must use the same prefix.
    /// Each repeat must be 1-1000, and the running total must stay within MaxCharactersAfter. Empty
    /// keys never enter the loop and end with count 0, which fails.
    /// </summary>
    private static bool TryParseCaretKeys(string keys, out int count, out bool rightToLeft)
    {
        count = 0;
        rightToLeft = keys.StartsWith(RightPrefix, StringComparison.Ordinal);
        var prefix = rightToLeft ? RightPrefix : LeftPrefix;
        for (var index = 0; index < keys.Length;)
        {
            var close = keys.IndexOf('}', index);
            if (close < 0 || !keys.AsSpan(index).StartsWith(prefix, StringComparison.Ordinal)
                || !int.TryParse(keys.AsSpan(index + prefix.Length, close - index - prefix.Length), NumberStyles.None, CultureInfo.InvariantCulture, out var repeat)
                || repeat is < 1 or > MaxKeysPerDispatch
                || (count += repeat) > ExpansionCursorMarker.MaxCharactersAfter)
            {
                count = 0;
                rightToLeft = false;
                return false;
            }

            index = close + 1;
        }

        // && binds before ||, so a nonzero count must also equal CaretKeys output exactly. This
        // rejects non-canonical splits such as "{LEFT 500}{LEFT 500}". Otherwise ResetCaret zeroes
        // the outputs and returns false.
        return count != 0 && keys == CaretKeys(count, rightToLeft) || ResetCaret(out count, out rightToLeft);
    }

    /// <summary>
    /// Always returns false after zeroing both outputs, so it can end a boolean expression.
    /// </summary>
    internal static bool ResetCaret(out int count, out bool rightToLeft)
    {
        count = 0;
        rightToLeft = false;
        return false;
    }

    /// <summary>
    /// Whether the script's steps body or script body sends caret-move keys. Bodies holding neither
    /// caret prefix are rejected before any parsing.
    /// </summary>
    public static bool MovesCaret(ActionScriptModel script) => script.Engine switch
    {
        "" or "steps" => StepsMoveCaret(script.StepsBody),
        "script" => ScriptMovesCaret(script.ScriptBody),
        _ => false,
    };

    /// <summary>
    /// A cheap substring prefilter that lets most bodies skip the parse or regex that follows.
    /// </summary>
    private static bool MayHoldCaretKeys(string body) => body.Contains(LeftPrefix, StringComparison.Ordinal) || body.Contains(RightPrefix, StringComparison.Ordinal);

    /// <summary>
    /// Only row-form bodies count; a single call that parses as caret keys is enough.
    /// </summary>
    private static bool StepsMoveCaret(string? stepsBody) =>
        !string.IsNullOrWhiteSpace(stepsBody)
        && MayHoldCaretKeys(stepsBody)
        && StepsBodyCodec.Parse(stepsBody) is { IsRowForm: true, Steps: var steps }
        && steps.OfType<StepCallData>().Any(c => TryParseCaret(c, out _, out _));

    private static bool ScriptMovesCaret(string? scriptBody)
    {
        if (string.IsNullOrWhiteSpace(scriptBody) || !MayHoldCaretKeys(scriptBody))
        {
            return false;
        }

        // The regex has a 100 ms timeout; a timed-out match counts as no caret movement rather
        // than propagating.
        try
        {
            return ScriptCaretCall.Matches(scriptBody).Any(m => TryParseCaretKeys(m.Groups[1].Value, out _, out _));
        }
        catch (RegexMatchTimeoutException)
        {
            return false;
        }
    }

    // The wait call's argument is written as an integer; every other call keeps the codec's default kinds.
    private static IReadOnlyList<ParameterValueKind>? KindsFor(string function) => function is Wait ? [ParameterValueKind.Integer] : null;

    /// <summary>
    /// A KeyboardSendKeys call whose only argument is a literal string of caret-move keys; group 1
    /// holds the keys.
    /// </summary>
    private static readonly Regex ScriptCaretCall = new(@"\bKeyboardSendKeys\s*\(\s*""((?:\{(?:LEFT|RIGHT) [0-9]+\})+)""\s*\)", RegexOptions.CultureInvariant, TimeSpan.FromMilliseconds(100));
}
