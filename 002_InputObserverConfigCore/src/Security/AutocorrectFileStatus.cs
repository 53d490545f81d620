namespace Input.Observer.Config.Core.Security;

/// <summary>
/// Represents the existence and encryption state of an autocorrect plain-text file.
/// </summary>
/// <param name="Exists">Indicates whether the plain-text autocorrect file exists.</param>
/// <param name="Encrypted">Indicates whether the plain-text autocorrect file contains an encrypted token.</param>
public sealed record AutocorrectFileStatus(bool Exists, bool Encrypted);
