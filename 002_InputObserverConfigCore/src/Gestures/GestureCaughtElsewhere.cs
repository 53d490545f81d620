using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// A gesture close to this one that would be caught from another scope: the scope, the gesture caught there, and the action
/// it runs together with that action's group.
/// </summary>
public sealed record GestureCaughtElsewhere(
    string ScopeName,
    string CaughtName,
    string ActionName,
    string ActionGroupName,
    ApplicationGroupModel Scope);
