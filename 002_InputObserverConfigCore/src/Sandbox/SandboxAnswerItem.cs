using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// One scripted message-box answer in the list, with its 1-based place in the order the run uses them.
/// </summary>
public sealed partial class SandboxAnswerItem : ObservableObject
{
    [ObservableProperty]
    private SandboxMessageBoxAnswer _answer;

    [ObservableProperty]
    private int _number;

    public SandboxAnswerItem(SandboxMessageBoxAnswer answer)
    {
        _answer = answer;
    }
}
