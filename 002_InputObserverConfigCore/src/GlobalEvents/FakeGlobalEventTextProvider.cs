using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.GlobalEvents;

/// <summary>
/// Untranslated texts until the UI registers its localized provider: the enum names, and the
/// engine with its item count for a script summary.
/// </summary>
public sealed class FakeGlobalEventTextProvider : IGlobalEventTextProvider
{
    public string Title(GlobalEventKind kind) => kind.ToString();

    public string GroupTitle(GlobalEventGroup group) => group.ToString();

    public string Behavior(GlobalEventKind kind, bool isDrawButton) => string.Empty;

    public string ScriptSummary(string engine, int itemCount, bool hasScript)
        => hasScript ? $"{engine} ({itemCount})" : string.Empty;
}
