namespace Input.Observer.Config.Core.Shell;

/// <summary>
/// What a page had selected when it was left (<see cref="IRememberedSelection"/>), kept per nav
/// id in <see cref="UiSettings.Pages"/>.
/// </summary>
/// <param name="ItemId">The selected item, or <c>null</c> when nothing was selected.</param>
/// <param name="GroupId">The group the item was shown in.</param>
/// <param name="AllGroups">Whether the list showed all groups rather than one.</param>
/// <param name="TabId">The selected tab, for pages with tabs.</param>
public sealed record PageSelection(string? ItemId, string? GroupId = null, bool AllGroups = false, string? TabId = null);
