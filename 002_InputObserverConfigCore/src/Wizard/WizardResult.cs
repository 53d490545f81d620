using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Wizard;

/// <summary>
/// One thing the wizard builds: a group, its action, and whatever triggers the
/// action. A sentence builds one of these; so does each checkbox in the auto-complete
/// step.
/// </summary>
/// <param name="Kind">What the trigger detects, so the caller can report what it made.</param>
/// <param name="Group">The group the action was added to, or <c>null</c> when a group of this shape already existed and the action joined it.</param>
/// <param name="Action">The finished action, in <see cref="Group"/> or in the existing one.</param>
public sealed record WizardResult(WizardKind Kind, ApplicationGroupModel? Group, ActionModel Action);
