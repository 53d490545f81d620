using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.General;

public sealed partial class StartupRegistrationDraft : ObservableObject
{
    private readonly IStartupRegistration _registration;
    private readonly bool _openedEnabled;

    public StartupRegistrationDraft(IStartupRegistration registration)
    {
        _registration = registration;
        // Records the platform state at opening so later changes can be compared against it.
        IsEnabled = _openedEnabled = registration.IsEnabled;
    }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasPendingChange))]
    public partial bool IsEnabled { get; set; }

    // True once the platform's state differs from the state when the draft was opened
    public bool HasAppliedChange => _registration.IsEnabled != _openedEnabled;

    /// <summary>
    /// Restores the opening state on the platform as well as in the draft.
    /// </summary>
    public bool RevertToOpened()
    {
        IsEnabled = _openedEnabled;
        return Apply();
    }

    public bool HasPendingChange => IsEnabled != _registration.IsEnabled;

    /// False when the platform refused the change – the draft then reverts to match the platform
    public bool Apply()
    {
        // Nothing to send when the draft already matches the platform.
        if (!HasPendingChange)
            return true;

        var success = _registration.TrySetEnabled(IsEnabled);
        if (!success)
            Revert();

        // Raised by hand because the platform state changed without IsEnabled changing.
        OnPropertyChanged(nameof(HasPendingChange));
        return success;
    }

    public void Revert() => IsEnabled = _registration.IsEnabled;
}
