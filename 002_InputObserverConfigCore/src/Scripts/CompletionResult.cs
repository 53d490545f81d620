/*
 * Completion records: a result pairs the offset where replacement starts with its candidate items
 * and an optional position of a dot to remove.
 */
using System.Buffers;
using System.Collections.Frozen;
using System.Collections.Generic;
using Acornima;
using Acornima.Ast;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// Chain, ChainTarget and Description default to none, so a plain item needs only display text,
/// insert text and kind.
/// </summary>
public sealed record CompletionItem(
    string DisplayText,
    string InsertText,
    CompletionKind Kind,
    CompletionChain Chain = CompletionChain.None,
    string? ChainTarget = null,
    string? Description = null)
{
    // Namespace-member items are matched against their insert text without trailing dots.
    public string MatchText => Chain == CompletionChain.NamespaceMembers
        ? InsertText.TrimEnd('.')
        : InsertText;
}

public sealed record CompletionResult(int ReplaceStart, IReadOnlyList<CompletionItem> Items, int? RemoveDotAt = null);
