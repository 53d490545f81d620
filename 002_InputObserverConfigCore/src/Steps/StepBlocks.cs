using System;
using System.Collections.Generic;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// If/EndIf and Repeat/EndRepeat closers, matched by row index:
/// <code>
/// If(A)
///   B()
/// Else
///   C()
/// EndIf
/// </code>
/// <para>
/// The matched blocks aren't only for rendering: a block is moved and removed as a whole,
/// so the script stays balanced.
/// </para>
/// </summary>
public static class StepBlocks
{
    public static bool IsOpener(StepRowKind kind) => kind is StepRowKind.If or StepRowKind.Repeat;

    public static bool IsCloser(StepRowKind kind) => kind is StepRowKind.EndIf or StepRowKind.EndRepeat;

    public static bool IsBlockPart(StepRowKind kind) => kind is StepRowKind.Else || IsCloser(kind);

    /// <summary>Null when balanced; otherwise why it isn't.</summary>
    public static StepsProblem? CheckBalanced(IReadOnlyList<StepRowKind> kinds) =>
        Match(kinds, out _, out var reason) ? null : reason;

    /// <summary>One depth per row — the indentation to draw it at.</summary>
    public static int[] Depths(IReadOnlyList<StepRowKind> kinds)
    {
        var depths = new int[kinds.Count];
        var depth = 0;
        for (var i = 0; i < kinds.Count; i++)
        {
            var kind = kinds[i];
            // Else and closers step back out before they are placed, so they line up with their
            // opener; the floor at zero keeps a stray closer from going negative.
            if (IsCloser(kind) || kind == StepRowKind.Else)
            {
                depth = Math.Max(0, depth - 1);
            }

            depths[i] = depth;

            // Else steps back in after itself, so its branch indents like the If branch. For If,
            // B, Else, C, EndIf the depths are 0, 1, 0, 1, 0.
            if (IsOpener(kind) || kind == StepRowKind.Else)
            {
                depth++;
            }
        }

        return depths;
    }

    /// <summary>The (If, Else, EndIf) rows matching <paramref name="index"/>; Else is -1 when absent.</summary>
    public static (int If, int Else, int EndIf)? BlockAt(IReadOnlyList<StepRowKind> kinds, int index)
    {
        // An unbalanced script has no blocks at all, so any index then gives null.
        if (index < 0 || index >= kinds.Count || !Match(kinds, out var blocks, out _))
        {
            return null;
        }

        foreach (var block in blocks)
        {
            if (block.If == index || block.Else == index || block.EndIf == index)
            {
                return block;
            }
        }

        return null;
    }

    /// <summary>
    /// Whether this row runs inside a Repeat. Only a Repeat permits <c>Break</c>.
    /// </summary>
    public static bool IsInsideRepeat(IReadOnlyList<StepRowKind> kinds, int index)
    {
        var open = new Stack<StepRowKind>();
        // Only rows above index are scanned, so a Repeat row itself is not inside its own Repeat,
        // and stray closers are ignored rather than failing.
        for (var i = 0; i < index && i < kinds.Count; i++)
        {
            var kind = kinds[i];
            if (IsOpener(kind))
            {
                open.Push(kind);
            }
            else if (IsCloser(kind) && open.Count > 0)
            {
                open.Pop();
            }
        }

        // Anything still open around the row is an enclosing If or Repeat.
        return open.Contains(StepRowKind.Repeat);
    }

    /// <summary>
    /// The consecutive run a reorder carries: a block opener carries through its matching
    /// closer, anything else is one step on its own.
    /// </summary>
    public static (int Start, int Length)? MoveRange(IReadOnlyList<StepRowKind> kinds, int index)
    {
        // Else and closers cannot start a move; they only travel with their opener.
        if (index < 0 || index >= kinds.Count || IsBlockPart(kinds[index]))
        {
            return null;
        }

        if (!IsOpener(kinds[index]))
        {
            return (index, 1);
        }

        // An opener in an unbalanced script cannot be moved, since its extent is unknown.
        if (BlockAt(kinds, index) is not { } block)
        {
            return null;
        }

        // For If at 2 and EndIf at 5, the range is (2, 4).
        return (block.If, block.EndIf - block.If + 1);
    }

    /// <summary>
    /// The rows that go with deleting <paramref name="index"/>, bottom-most first so
    /// removing them in this order leaves indexes valid.
    /// </summary>
    public static IReadOnlyList<int> RemovalRows(IReadOnlyList<StepRowKind> kinds, int index)
    {
        if (index < 0 || index >= kinds.Count)
        {
            return [];
        }

        // Else is neither opener nor closer, so deleting it removes only that row and leaves the
        // If block without an Else.
        if (!IsOpener(kinds[index]) && !IsCloser(kinds[index]))
        {
            return [index];
        }

        // When the script does not balance, only the chosen row goes.
        if (BlockAt(kinds, index) is not { } block)
        {
            return [index];
        }

        // EndIf goes first, then Else, then If, so the order runs from the highest index down.
        var rows = new List<int> { block.EndIf };
        if (block.Else >= 0)
        {
            rows.Add(block.Else);
        }

        rows.Add(block.If);

        return rows;
    }

    /// <summary>
    /// All (If, Else, EndIf) blocks in the order they close; false names the first problem.
    /// </summary>
    private static bool Match(
        IReadOnlyList<StepRowKind> kinds,
        out List<(int If, int Else, int EndIf)> blocks,
        out StepsProblem? reason)
    {
        blocks = [];
        var open = new Stack<(int If, int Else)>();
        for (var i = 0; i < kinds.Count; i++)
        {
            var kind = kinds[i];
            if (IsOpener(kind))
            {
                open.Push((i, -1));
                continue;
            }

            if (kind == StepRowKind.Else)
            {
                // Only an If can hold an Else; an Else directly inside a Repeat is rejected.
                if (open.Count == 0 || kinds[open.Peek().If] != StepRowKind.If)
                {
                    // Problem rows are reported one-based.
                    reason = new StepsProblem(StepsProblemCode.ElseOutsideIf, i + 1);
                    return false;
                }

                if (open.Peek().Else >= 0)
                {
                    reason = new StepsProblem(StepsProblemCode.SecondElse, i + 1);
                    return false;
                }

                // The top entry is replaced to record where its Else sits, so a second Else can be
                // caught.
                open.Push((open.Pop().If, i));
                continue;
            }

            if (!IsCloser(kind))
            {
                continue;
            }

            // Each closer has to match the kind of block it says it ends — counting
            // them alone would accept `If ... EndRepeat`.
            var opener = kind == StepRowKind.EndIf ? StepRowKind.If : StepRowKind.Repeat;
            if (open.Count == 0 || kinds[open.Peek().If] != opener)
            {
                reason = new StepsProblem(StepsProblemCode.CloseWithoutOpen, i + 1);
                return false;
            }

            // Blocks are added as they close, so inner blocks come before the blocks around them.
            var (if_, else_) = open.Pop();
            blocks.Add((if_, else_, i));
        }

        if (open.Count > 0)
        {
            // The innermost unclosed opener is the one reported.
            reason = new StepsProblem(StepsProblemCode.NeverClosed, open.Peek().If + 1);
            return false;
        }

        reason = null;
        return true;
    }
}
