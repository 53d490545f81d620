using System;
using System.Collections.Generic;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>A window as of one frame, in exactly the shape the preview paints.</summary>
public sealed record SandboxReplayWindow(
    uint Id,
    string Title,
    string ClassName,
    string ExeName,
    SandboxRect Rect,
    SandboxWindowState State,
    bool Topmost,
    bool Closed,       // destroyed during the run
    string Text,
    bool Hidden = false);

/// <summary>A message box as of one frame — a SandboxEvent whose payload says how to paint it.</summary>
public sealed record SandboxReplayMessageBox(
    string Title,
    string Message,
    SandboxMessageBoxButtons Buttons,
    SandboxMessageBoxIcon Icon,
    SandboxMessageBoxAnswer Answer)
{
    /// <summary>The buttons actually shown, in the order Windows lays them out
    ///   left to right. The dialog draws a button for every answer this
    ///   returns and no other.</summary>
    public static IReadOnlyList<SandboxMessageBoxAnswer> ButtonsOf(SandboxMessageBoxButtons buttons)
        => buttons switch
        {
            SandboxMessageBoxButtons.OkCancel          => [SandboxMessageBoxAnswer.Ok, SandboxMessageBoxAnswer.Cancel],
            SandboxMessageBoxButtons.YesNo             => [SandboxMessageBoxAnswer.Yes, SandboxMessageBoxAnswer.No],
            SandboxMessageBoxButtons.YesNoCancel       => [SandboxMessageBoxAnswer.Yes, SandboxMessageBoxAnswer.No, SandboxMessageBoxAnswer.Cancel],
            SandboxMessageBoxButtons.RetryCancel       => [SandboxMessageBoxAnswer.Retry, SandboxMessageBoxAnswer.Cancel],
            SandboxMessageBoxButtons.AbortRetryIgnore  => [SandboxMessageBoxAnswer.Abort, SandboxMessageBoxAnswer.Retry, SandboxMessageBoxAnswer.Ignore],
            _ => [SandboxMessageBoxAnswer.Ok],
        };

    /// <summary>The event carries the title and the message in one payload,
    ///   split at D. Every unknown byte falls back to the default (OK).</summary>
    public static SandboxReplayMessageBox From(SandboxEvent e)
    {
        // D is clamped into 0..Text.Length, so a split past the end or a negative
        // value can never throw on the range slices below; e.g. Text "SaveProceed?" with D 4 gives
        // title "Save", message "Proceed?", and D 99 gives the whole text as title and an empty
        // message.
        var titleLength = Math.Clamp(e.D, 0, e.Text.Length);
        var title = e.Text[..titleLength];
        var message = e.Text[titleLength..];
        // Only the low byte of A is checked, so a value whose low byte names a defined member is
        // accepted even if higher bits are set; anything else paints as plain OK.
        var buttons = Enum.IsDefined(typeof(SandboxMessageBoxButtons), (byte)e.A)
            ? (SandboxMessageBoxButtons)(byte)e.A : SandboxMessageBoxButtons.Ok;
        // An unknown icon byte paints no icon rather than failing.
        var icon = Enum.IsDefined(typeof(SandboxMessageBoxIcon), (byte)e.B)
            ? (SandboxMessageBoxIcon)(byte)e.B : SandboxMessageBoxIcon.None;
        // The answer falls back to OK independently of the buttons, so it may name a button that
        // ButtonsOf does not return for this box.
        var answer = Enum.IsDefined(typeof(SandboxMessageBoxAnswer), (byte)e.C)
            ? (SandboxMessageBoxAnswer)(byte)e.C : SandboxMessageBoxAnswer.Ok;
        return new(title, message, buttons, icon, answer);
    }
}

/// <summary>Everything the Sandbox preview needs to paint one point in a run:
///   the desktop the run has built up at that point (not the final one), the
///   cursor, and the one step that got us here.</summary>
public sealed record SandboxReplayFrame(
    IReadOnlyList<SandboxReplayWindow> Windows,
    uint ActiveId,
    int CursorX,
    int CursorY,
    ushort StepIndex,
    uint TimeMs,
    IReadOnlyList<string> Printed,
    SandboxEvent LastEvent,
    SandboxClipboardFormat ClipboardFormat = SandboxClipboardFormat.Empty,
    string ClipboardText = "",
    SandboxReplayMessageBox? MessageBox = null);
