using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// The editor's completion decisions: which list to show for the text at a caret, how an
/// accept chains, and where the replaced word starts. All of it is pure text crunching over
/// the <see cref="IScriptCatalog"/>.
/// </summary>
public sealed class ScriptCompletionEngine : IScriptCompleter
{
    /// <summary>
    /// In-progress typing with fewer characters than this asks nobody to complete — one
    /// letter would otherwise drag in the whole builtin list.
    /// </summary>
    public const int MinAutoPrefixLength = 2;

    private readonly IScriptCatalog _catalog;

    public ScriptCompletionEngine(IScriptCatalog catalog) => _catalog = catalog;

    // ------------------------------------------------------- completion decision

    /// <summary>
    /// The completion to show for <paramref name="text"/> at <paramref name="caret"/>, or null
    /// for a moment that asks for none. A caret inside a comment or string literal asks for
    /// nothing, whatever the trigger.
    /// </summary>
    public CompletionResult? Complete(string text, int caret, bool manual)
    {
        // Clamping keeps a stale caret past the text's end from throwing in the slicing below.
        caret = Math.Clamp(caret, 0, text.Length);
        if (ScriptLexicalScanner.StateAt(text, caret) != ScriptLexicalState.Code)
        {
            return null;
        }

        var wordStart = caret;
        while (wordStart > 0 && ScriptLanguage.IsIdentifierChar(text[wordStart - 1]))
        {
            wordStart--;
        }

        var prefix = text[wordStart..caret];

        // A namespace or area member after the dot.
        if (wordStart > 0 && text[wordStart - 1] == '.')
        {
            return CompleteAfterDot(text, wordStart, prefix);
        }

        // A word starting with a digit is a number literal, never an identifier to complete.
        if (prefix.Length > 0 && char.IsAsciiDigit(prefix[0]))
        {
            return null;
        }

        if (prefix.Length == 0)
        {
            // A bare manual invoke is the builtin directory, areas and namespaces included.
            return manual ? new CompletionResult(caret, GroupedTopLevel(), null) : null;
        }

        if (!manual && prefix.Length < MinAutoPrefixLength)
        {
            return null;
        }

        // The replace range starts at wordStart so accepting replaces the typed prefix.
        return FilterByPrefix(GeneralList(), prefix) is { Count: > 0 } matches
            ? new CompletionResult(wordStart, matches, null)
            : null;
    }

    /// <summary>Whether <paramref name="c"/> belongs to a script identifier.</summary>
    public bool IsIdentifierChar(char c) => ScriptLanguage.IsIdentifierChar(c);

    /// <summary>
    /// What to request after an item has been accepted: namespace and area accepts chain
    /// straight into their member lists, everything else ends the batch.
    /// </summary>
    public IReadOnlyList<CompletionItem> ChainedList(CompletionItem accepted) => accepted.Chain switch
    {
        CompletionChain.NamespaceMembers => NamespaceMembers(accepted.ChainTarget ?? string.Empty),
        CompletionChain.AreaMembers => AreaMembers(accepted.ChainTarget ?? string.Empty),
        _ => [],
    };

    /// <summary>The members completed after a namespace's dot.</summary>
    public IReadOnlyList<CompletionItem> NamespaceMembers(string namespaceName)
    {
        if (_catalog.FindNamespace(namespaceName) is not { } ns)
        {
            return [];
        }

        return Sorted(
            from member in ns.Members
            select new CompletionItem(
                member, member, CompletionKind.Member, CompletionChain.None, null,
                ns.DescribeMember(member)));
    }

    /// <summary>
    /// The builtin names under an area, each with the area prefix stripped off.
    /// </summary>
    public IReadOnlyList<CompletionItem> AreaMembers(string area)
    {
        var items = new List<CompletionItem>();
        foreach (var builtin in _catalog.Builtins)
        {
            // Comparing the resolved area, not a plain prefix, leaves out builtins that belong to
            // a longer overlapping area; the length check drops a builtin named exactly like the
            // area, which would yield an empty member.
            if (_catalog.ResolveArea(builtin.Name) != area || builtin.Name.Length == area.Length)
            {
                continue;
            }

            // For area "mouse", "mouseMove" lists as "Move".
            var memberName = builtin.Name[area.Length..];
            items.Add(new CompletionItem(memberName, memberName, CompletionKind.Builtin,
                CompletionChain.None, null, Describe(builtin)));
        }

        return Sorted(items);
    }

    // ----------------------------------------------------------- lists

    private CompletionResult? CompleteAfterDot(string text, int wordStart, string prefix)
    {
        var dotOffset = wordStart - 1;
        var receiverStart = dotOffset;
        while (receiverStart > 0 && ScriptLanguage.IsIdentifierChar(text[receiverStart - 1]))
        {
            receiverStart--;
        }

        var receiver = text[receiverStart..dotOffset];
        // A namespace takes precedence over an area of the same name.
        if (_catalog.FindNamespace(receiver) is not null)
        {
            return FilterByPrefix(NamespaceMembers(receiver), prefix) is { Count: > 0 } members
                ? new CompletionResult(wordStart, members, null)
                : null;
        }

        // Only a bare `area.` with no letters opens the area's member list.
        if (prefix.Length > 0 || !_catalog.IsArea(receiver))
        {
            return null;
        }

        var areaMembers = AreaMembers(receiver);
        // The result starts at the dot and passes it on, so accepting can replace the dot together
        // with the inserted member.
        return areaMembers.Count > 0
            ? new CompletionResult(dotOffset, areaMembers, dotOffset)
            : null;
    }

    private IReadOnlyList<CompletionItem> GeneralList()
    {
        var items = new List<CompletionItem>(_catalog.Builtins.Count + _catalog.Namespaces.Count);
        foreach (var builtin in _catalog.Builtins)
        {
            items.Add(new CompletionItem(builtin.Name, builtin.Name, CompletionKind.Builtin,
                CompletionChain.None, null, Describe(builtin)));
        }

        foreach (var ns in _catalog.Namespaces)
        {
            items.Add(NamespaceItem(ns));
        }

        return Sorted(items);
    }

    private IReadOnlyList<CompletionItem> GroupedTopLevel()
    {
        var items = new List<CompletionItem>();
        foreach (var ns in _catalog.Namespaces)
        {
            items.Add(NamespaceItem(ns));
        }

        foreach (var area in _catalog.Areas)
        {
            // The trailing "/" marks the item as a folder in the display, while matching uses the
            // bare area name.
            items.Add(new CompletionItem(area + "/", area, CompletionKind.Area,
                CompletionChain.AreaMembers, area, null));
        }

        foreach (var builtin in _catalog.Builtins)
        {
            // Builtins with an area are reached through the area's item, so only area-less
            // builtins are listed directly.
            if (_catalog.ResolveArea(builtin.Name).Length == 0)
            {
                items.Add(new CompletionItem(builtin.Name, builtin.Name, CompletionKind.Builtin,
                    CompletionChain.None, null, Describe(builtin)));
            }
        }

        return Sorted(items);
    }

    private static CompletionItem NamespaceItem(ScriptNamespace ns) =>
        new($"{ns.Name}.", $"{ns.Name}.", CompletionKind.Namespace,
            CompletionChain.NamespaceMembers, ns.Name, ns.Description);

    /// <summary>
    /// One builtin's documentation: its signature, and under it the reference prose when it
    /// has any.
    /// </summary>
    private static string Describe(BuiltinInfo builtin) =>
        string.IsNullOrEmpty(builtin.ReferenceText)
            ? builtin.Signature
            : $"{builtin.Signature}\n{builtin.ReferenceText}";

    private static IReadOnlyList<CompletionItem> FilterByPrefix(
        IEnumerable<CompletionItem> items, string prefix) =>
        items.Where(i => i.MatchText.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).ToList();

    private static IReadOnlyList<CompletionItem> Sorted(IEnumerable<CompletionItem> items) =>
        items.OrderBy(i => i.DisplayText, StringComparer.OrdinalIgnoreCase).ToList();
}
