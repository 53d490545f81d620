using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Shell;

/// <summary>A headed section of the shell's navigation rail.</summary>
public sealed class NavRailSection(string header, params NavRailItem[] items)
{
    public string Header { get; } = header;

    public IReadOnlyList<NavRailItem> Items { get; } = items;
}

/// <summary>
/// One entry of the navigation rail: a page (by nav id) or, with <see cref="OpensWindow"/>, a
/// window. A disabled item is shown and cannot be chosen.
/// </summary>
public sealed partial class NavRailItem(string id, string title, bool disabled = false) : ObservableObject
{
    public string Id { get; } = id;

    public string Title { get; } = title;

    public bool IsEnabled { get; } = !disabled;

    /// <summary>Whether choosing the item opens a window instead of a page.</summary>
    public bool OpensWindow { get; init; }

    [ObservableProperty]
    public partial bool IsSelected { get; set; }
}
