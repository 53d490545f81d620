using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Input.Observer.Config.Core.Security;

/// <summary>
/// The Security page: which files are protected, setting, changing or removing the password,
/// making mixed files alike (encrypt all / decrypt all) and how long the password is kept. The
/// password dialogs are the view's; the page only asks through the three delegates.
/// </summary>
public sealed partial class SecurityPageViewModel : ObservableObject
{
    private readonly ISecurityService _service;
    private readonly ISecurityTextProvider _text;

    public SecurityPageViewModel(ISecurityService service, ISecurityTextProvider text)
    {
        _service = service;
        _text = text;
    }

    /// <summary>Asks for a new password; null when cancelled.</summary>
    public Func<string?>? ShowSetPasswordDialog { get; set; }

    /// <summary>Asks for the current and the new password; an empty new password removes
    /// protection. Null when cancelled.</summary>
    public Func<(string Current, string New)?>? ShowChangeOrRemovePasswordDialog { get; set; }

    /// <summary>Asks for the password encrypt all / decrypt all need; null when cancelled.</summary>
    public Func<string?>? ShowReconcilePasswordDialog { get; set; }

    /// <summary>The last status read; null before the first refresh or when it failed.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasStatus), nameof(IsPasswordSet), nameof(HasDisparity), nameof(HasAutocorrect))]
    private SecurityStatus? _status;

    /// <summary>The sentence for the last failure; empty when the last action went through.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasError))]
    private string _errorMessage = string.Empty;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(SetPasswordCommand), nameof(ChangeOrRemovePasswordCommand),
        nameof(EncryptAllCommand), nameof(DecryptAllCommand), nameof(ApplyPasswordCacheSecondsCommand))]
    private bool _isBusy;

    /// <summary>The password cache time being edited, in seconds.</summary>
    [ObservableProperty]
    private uint _passwordCacheSecondsInput;

    public bool HasStatus => Status is not null;

    public bool HasError => ErrorMessage.Length > 0;

    /// <summary>A password is set when any of the protected files is encrypted.</summary>
    public bool IsPasswordSet => Status is { } s && (s.ConfigEncrypted || s.LicenseEncrypted || s.ConsoleEncrypted);

    /// <summary>Some files are encrypted and others not; encrypt all or decrypt all makes them alike.</summary>
    public bool HasDisparity => Status?.HasDisparity == true;

    public bool HasAutocorrect => Status?.Autocorrect is not null;

    /// <summary>Reads the status again; a failed read shows the connection error.</summary>
    public async Task RefreshAsync()
    {
        try
        {
            var status = await _service.GetStatusAsync();
            Status = status;
            PasswordCacheSecondsInput = status.PasswordCacheSeconds;
            ErrorMessage = string.Empty;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Status = null;
            ErrorMessage = _text.ConnectError(ex.Message);
        }
        NotifyCommands();
    }

    private bool CanSetPassword() => !IsBusy && HasStatus && !IsPasswordSet;

    [RelayCommand(CanExecute = nameof(CanSetPassword))]
    private async Task SetPasswordAsync()
    {
        if (ShowSetPasswordDialog?.Invoke() is not { } password) return;
        await RunAsync(async () =>
        {
            var outcome = await _service.SetPasswordAsync(password);
            return outcome == SetPasswordOutcome.Ok ? null : _text.SetPasswordFailure(outcome);
        });
    }

    private bool CanChangeOrRemovePassword() => !IsBusy && IsPasswordSet;

    [RelayCommand(CanExecute = nameof(CanChangeOrRemovePassword))]
    private async Task ChangeOrRemovePasswordAsync()
    {
        if (ShowChangeOrRemovePasswordDialog?.Invoke() is not { } entered) return;
        // An empty new password means the user cleared protection.
        var isRemove = entered.New.Length == 0;
        await RunAsync(async () =>
        {
            var outcome = isRemove
                ? await _service.RemovePasswordAsync(entered.Current)
                : await _service.ChangePasswordAsync(entered.Current, entered.New);
            return outcome == PasswordVerifiedActionOutcome.Ok ? null : _text.PasswordActionFailure(outcome, isRemove);
        });
    }

    private bool CanReconcile() => !IsBusy && HasDisparity;

    [RelayCommand(CanExecute = nameof(CanReconcile))]
    private Task EncryptAllAsync() => ReconcileAsync(DisparityChoice.EncryptAll);

    [RelayCommand(CanExecute = nameof(CanReconcile))]
    private Task DecryptAllAsync() => ReconcileAsync(DisparityChoice.DecryptAll);

    private async Task ReconcileAsync(DisparityChoice choice)
    {
        if (ShowReconcilePasswordDialog?.Invoke() is not { } password) return;
        await RunAsync(async () =>
        {
            var outcome = await _service.ReconcileDisparityAsync(choice, password);
            return outcome == ReconcileDisparityOutcome.Ok ? null : _text.ReconcileFailure(outcome);
        });
    }

    private bool CanApplyPasswordCacheSeconds() => !IsBusy && HasStatus;

    /// <summary>Applies <see cref="PasswordCacheSecondsInput"/>; the input then shows the value the
    /// engine kept, which may differ from the one asked for.</summary>
    [RelayCommand(CanExecute = nameof(CanApplyPasswordCacheSeconds))]
    private async Task ApplyPasswordCacheSecondsAsync()
    {
        await RunAsync(async () =>
        {
            var (outcome, current) = await _service.SetPasswordCacheSecondsAsync(PasswordCacheSecondsInput);
            PasswordCacheSecondsInput = current;
            return outcome == SetPasswordCacheSecondsOutcome.Ok ? null : _text.SetPasswordCacheSecondsFailure(outcome);
        });
    }

    /// <summary>Runs one action while busy, shows its failure sentence (or the connection error),
    /// and reads the status again after one that went through.</summary>
    private async Task RunAsync(Func<Task<string?>> action)
    {
        IsBusy = true;
        string? failure;
        try
        {
            failure = await action();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            failure = _text.ConnectError(ex.Message);
        }
        finally
        {
            IsBusy = false;
        }
        if (failure is null)
        {
            await RefreshAsync();
        }
        else
        {
            ErrorMessage = failure;
        }
    }

    private void NotifyCommands()
    {
        SetPasswordCommand.NotifyCanExecuteChanged();
        ChangeOrRemovePasswordCommand.NotifyCanExecuteChanged();
        EncryptAllCommand.NotifyCanExecuteChanged();
        DecryptAllCommand.NotifyCanExecuteChanged();
        ApplyPasswordCacheSecondsCommand.NotifyCanExecuteChanged();
    }
}
