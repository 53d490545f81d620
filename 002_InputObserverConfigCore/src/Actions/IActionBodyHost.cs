using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts.AutoHotkey;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Actions;

/// <summary>
/// The slice of the action editor's context an action type's own view needs: the action being
/// edited, its step list, the shell state, and the two per-action settings - the execution-mode
/// selector and the AHK variable bundle.
/// </summary>
public interface IActionBodyHost
{
    /// <summary>
    /// Null when no action is selected, so an action type's view must handle having nothing to
    /// edit.
    /// </summary>
    ActionModel? SelectedAction { get; }
    ActionStepsViewModel Steps { get; }
    AppShellState ShellState { get; }
    bool ShowExecutionModeSelector { get; }
    bool ShowAhkDisabledNotice { get; }
    IReadOnlyList<AhkContextVariable> AhkVariables { get; }
}
