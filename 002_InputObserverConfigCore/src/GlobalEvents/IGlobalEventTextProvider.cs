using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.GlobalEvents;

/// <summary>
/// The display texts of the global events page.
/// </summary>
public interface IGlobalEventTextProvider
{
    string Title(GlobalEventKind kind);

    string GroupTitle(GlobalEventGroup group);

    /// <summary>
    /// isDrawButton lets one event kind read differently when its button is a draw button.
    /// </summary>
    string Behavior(GlobalEventKind kind, bool isDrawButton);

    string ScriptSummary(string engine, int itemCount, bool hasScript);
}
