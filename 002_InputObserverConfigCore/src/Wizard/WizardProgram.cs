using Input.Observer.Config.Core.Qualifiers;

namespace Input.Observer.Config.Core.Wizard;

/// <summary>
/// One application installed on the device, as a candidate to build an action for.
/// </summary>
/// <param name="DisplayName">What a person reads in the list.</param>
/// <param name="Window">
/// The qualifier the group gets: the executable with no window, which restricts it
/// to that program.
/// </param>
public sealed record WizardProgram(string DisplayName, IdentifiedWindow Window)
{
    /// <summary>The executable name of <see cref="Window"/>.</summary>
    public string ExecutableName => Window.ExecutableName;
}
