namespace Input.Observer.Config.Core.Security;

/// <summary>
/// Which protected files exist and which are encrypted, whether they disagree, and how long the
/// password is kept; <see cref="Autocorrect"/> is null when the list's status could not be read.
/// </summary>
public sealed record SecurityStatus(
    bool ConfigExists,
    bool LicenseExists,
    bool ConsoleExists,
    bool ConfigEncrypted,
    bool LicenseEncrypted,
    bool ConsoleEncrypted,
    bool HasDisparity,
    uint PasswordCacheSeconds)
{
    public AutocorrectFileStatus? Autocorrect { get; init; }
}
