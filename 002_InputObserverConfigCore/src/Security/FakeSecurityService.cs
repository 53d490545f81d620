namespace Input.Observer.Config.Core.Security;

/// <summary>
/// The full state machine as an in-memory test double — the gallery scene needs every
/// status branch without a real server to put into each of them.
/// </summary>
public sealed class FakeSecurityService : ISecurityService
{
    private string _password = string.Empty;
    private uint _passwordCacheSeconds = 60;
    private bool _encrypted;
    private bool _hasDisparity;

    /// <summary>
    /// Whether the fake reports the autocorrect-suggestions list as present; toggleable so the
    /// gallery can render the card both present and absent without a real server.
    /// </summary>
    public bool HasAutocorrectList { get; set; } = true;

    /// <summary>
    /// The config, license and console files always exist and are all encrypted or all plain. Only
    /// encryption, disparity, cache seconds and the autocorrect toggle vary.
    /// </summary>
    public Task<SecurityStatus> GetStatusAsync(CancellationToken cancellationToken = default) =>
        Task.FromResult(new SecurityStatus(
            ConfigExists: true,
            LicenseExists: true,
            ConsoleExists: true,
            ConfigEncrypted: _encrypted,
            LicenseEncrypted: _encrypted,
            ConsoleEncrypted: _encrypted,
            HasDisparity: _hasDisparity,
            PasswordCacheSeconds: _passwordCacheSeconds)
        {
            Autocorrect = HasAutocorrectList ? new AutocorrectFileStatus(Exists: true, Encrypted: _encrypted) : null,
        });

    public Task<SetPasswordOutcome> SetPasswordAsync(string newPassword, CancellationToken cancellationToken = default)
    {
        // A null or empty password fails without changing any state.
        if (string.IsNullOrEmpty(newPassword))
        {
            return Task.FromResult(SetPasswordOutcome.Failed);
        }

        // Setting a password also clears a pending disparity, just as every successful password
        // action does.
        _encrypted = true;
        _password = newPassword;
        _hasDisparity = false;
        return Task.FromResult(SetPasswordOutcome.Ok);
    }

    public Task<PasswordVerifiedActionOutcome> ChangePasswordAsync(string currentPassword, string newPassword,
        CancellationToken cancellationToken = default)
    {
        // Wrong-password is reported both for a mismatch and when nothing is encrypted, so
        // changing a password requires one to be set already.
        if (!_encrypted || currentPassword != _password)
        {
            return Task.FromResult(PasswordVerifiedActionOutcome.WrongPassword);
        }

        // An empty new password turns encryption off instead of storing an empty password, just
        // like RemovePasswordAsync.
        if (string.IsNullOrEmpty(newPassword))
        {
            _encrypted = false;
            _password = string.Empty;
        }
        else
        {
            _password = newPassword;
        }

        _hasDisparity = false;
        return Task.FromResult(PasswordVerifiedActionOutcome.Ok);
    }

    public Task<PasswordVerifiedActionOutcome> RemovePasswordAsync(string currentPassword,
        CancellationToken cancellationToken = default)
    {
        if (!_encrypted || currentPassword != _password)
        {
            return Task.FromResult(PasswordVerifiedActionOutcome.WrongPassword);
        }

        _encrypted = false;
        _password = string.Empty;
        _hasDisparity = false;
        return Task.FromResult(PasswordVerifiedActionOutcome.Ok);
    }

    public Task<ReconcileDisparityOutcome> ReconcileDisparityAsync(DisparityChoice choice, string password,
        CancellationToken cancellationToken = default)
    {
        if (!_hasDisparity)
        {
            return Task.FromResult(ReconcileDisparityOutcome.NoDisparity);
        }

        // When unencrypted, any password is accepted. Under EncryptAll that password then becomes
        // the stored one, even if it is empty.
        if (_encrypted && password != _password)
        {
            return Task.FromResult(ReconcileDisparityOutcome.WrongPassword);
        }

        // Any choice other than EncryptAll leaves the data decrypted but keeps the old _password
        // string.
        _encrypted = choice == DisparityChoice.EncryptAll;
        if (_encrypted)
        {
            _password = password;
        }

        _hasDisparity = false;
        return Task.FromResult(ReconcileDisparityOutcome.Ok);
    }

    public Task<(SetPasswordCacheSecondsOutcome Outcome, uint CurrentValue)> SetPasswordCacheSecondsAsync(uint seconds,
        CancellationToken cancellationToken = default)
    {
        // Every value is accepted as is, including 0, and the stored value is reported back as the
        // effective one.
        _passwordCacheSeconds = seconds;
        return Task.FromResult((SetPasswordCacheSecondsOutcome.Ok, _passwordCacheSeconds));
    }

    /// <summary>
    /// The gallery's "Simulate disparity" trailing-slot entry — forces the next read to report
    /// <see cref="SecurityStatus.HasDisparity"/>.
    /// </summary>
    public void SimulateDisparityForGallery() => _hasDisparity = true;
}
