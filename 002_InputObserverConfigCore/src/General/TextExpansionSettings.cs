/*
 * Observable text-expansion options, each raising change notifications. Enabled and all four
 * boundary flags (space, tab, enter, punctuation) default to true, while ResetOnFocusInsideWindow
 * defaults to false.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.General;

public partial class TextExpansionSettings : ObservableObject
{
    [ObservableProperty]
    public partial bool Enabled { get; set; } = true;

    [ObservableProperty]
    public partial bool SpaceBoundaryEnabled { get; set; } = true;

    [ObservableProperty]
    public partial bool TabBoundaryEnabled { get; set; } = true;

    [ObservableProperty]
    public partial bool EnterBoundaryEnabled { get; set; } = true;

    [ObservableProperty]
    public partial bool PunctuationBoundaryEnabled { get; set; } = true;

    [ObservableProperty]
    public partial bool ResetOnFocusInsideWindow { get; set; }
}
