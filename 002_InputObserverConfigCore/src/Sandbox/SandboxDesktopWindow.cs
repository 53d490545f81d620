using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// A window as the desktop canvas draws it: from the layout while editing, from the recorded run
/// while replaying.
/// </summary>
public sealed partial class SandboxDesktopWindow : ObservableObject
{
    public SandboxDesktopWindow(uint id)
    {
        Id = id;
    }

    /// <summary>The id of the layout window this one draws.</summary>
    public uint Id { get; }

    [ObservableProperty] private string _title = string.Empty;
    [ObservableProperty] private string _exeName = string.Empty;
    [ObservableProperty] private int _x;
    [ObservableProperty] private int _y;
    [ObservableProperty] private int _width;
    [ObservableProperty] private int _height;
    [ObservableProperty] private string _text = string.Empty;
    [ObservableProperty] private bool _isShown;
    [ObservableProperty] private bool _isMinimized;
    [ObservableProperty] private bool _isMaximized;
    [ObservableProperty] private bool _isTopmost;
    [ObservableProperty] private bool _isActive;
    [ObservableProperty] private bool _isTrigger;
    [ObservableProperty] private bool _isSelected;
    [ObservableProperty] private bool _canEdit;
    [ObservableProperty] private int _zIndex;
}
