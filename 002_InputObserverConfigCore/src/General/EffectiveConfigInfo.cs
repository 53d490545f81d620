namespace Input.Observer.Config.Core.General;

/// <summary>
/// Describes the effective config file behind the settings page: the resolved path and which
/// kind of file it is.
/// </summary>
public class EffectiveConfigInfo
{
  /// <summary>
  /// Gets the effective config file path.
  /// </summary>
  public required string Path { get; init; }

  /// <summary>
  /// Gets whether the setting redirects to a different file: false for the launching file
  /// itself.
  /// </summary>
  public bool IsRedirected { get; init; }

  /// <summary>
  /// Gets whether the effective file is encrypted at rest.
  /// </summary>
  public bool IsEncrypted { get; init; }
}
