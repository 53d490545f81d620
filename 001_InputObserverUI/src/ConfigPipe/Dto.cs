using System;
using System.Collections.Generic;

namespace Input.Observer.UI.ConfigPipe;

/// <summary>
/// Decoded Config Pipe reply for ListPlugins.
/// </summary>
public sealed record PluginListStatus(
    IReadOnlyList<PluginStatus> Plugins,
    string RendererId,
    byte TrailMode,
    byte HintMode,
    byte MessageMode);

/// <summary>
/// One discovered plugin's identity + load state as reported by the engine.
/// </summary>
public sealed class PluginStatus
{
    /// <summary>
    /// Every required member must be set in the initializer, so a decoder cannot leave a field out
    /// without a compile error.
    /// </summary>
    public required string Id { get; init; }
    public required string DisplayName { get; init; }
    public required string ExePath { get; init; }
    public required bool Enabled { get; init; }
    public required bool AutoDisabledDueToFailure { get; init; }
    public required bool CurrentlyHealthy { get; init; }
    public required bool Starting { get; init; }
    public required bool StoppedByPlugin { get; init; }
    public required bool Dormant { get; init; }
    public required uint Capabilities { get; init; }
    public required uint LastKnownClaims { get; init; }
    public required uint OwnedCapabilities { get; init; }
    public required string BuiltinPrefix { get; init; }
    public required string EngineKey { get; init; }
    public required bool AllowEngineCallbacks { get; init; }
}

/// <summary>
/// Decoded result of AddPlugin.
/// </summary>
public sealed class AddPluginResult
{
    public required AddPluginOutcome Outcome { get; init; }
    public string? NewPluginId { get; init; }
    /// <summary>
    /// This defaults to an empty array rather than null, so callers can enumerate it without a null
    /// check.
    /// </summary>
    public IReadOnlyList<string> CollidingPluginNames { get; init; } = Array.Empty<string>();
}

/// <summary>
/// Decoded result of SetTrainingMode.
/// </summary>
public sealed class SetTrainingModeResult
{
    public required MainThreadCallOutcome Outcome { get; init; }
    /// <summary>
    /// This stays false when the decoder does not set it.
    /// </summary>
    public bool CurrentState { get; init; }
}

/// <summary>
/// Decoded result of HeartbeatLock.
/// </summary>
public sealed class HeartbeatResult
{
    public required HeartbeatOutcome Outcome { get; init; }
    /// <summary>
    /// This stays 0 when the decoder does not set it.
    /// </summary>
    public uint Sequence { get; init; }
}

/// <summary>
/// Decoded result of CancelSession.
/// </summary>
public sealed class CancelSessionResult
{
    public required CancelSessionOutcome Outcome { get; init; }
}

/// <summary>
/// Decoded result of CloseSession.
/// </summary>
public sealed class CloseSessionResult
{
    public required CloseSessionOutcome Outcome { get; init; }
}

/// <summary>
/// Security state for the settings hub.
/// </summary>
public sealed class SecurityStatus
{
    public required bool ConfigExists { get; init; }
    public required bool LicenseExists { get; init; }
    public required bool ConsoleExists { get; init; }
    public required bool ConfigEncrypted { get; init; }
    public required bool LicenseEncrypted { get; init; }
    public required bool ConsoleEncrypted { get; init; }
    public required bool HasDisparity { get; init; }
    public required uint PasswordCacheSeconds { get; init; }
}

/// <summary>
/// Autocorrect list file status.
/// </summary>
public sealed class AutocorrectListStatus
{
    public required bool Exists { get; init; }
    public required bool Encrypted { get; init; }
}

/// <summary>
/// License status + metadata for the licensing settings.
/// </summary>
public sealed class LicenseInfoResult
{
    public required LicenseStatus Status { get; init; }
    /// <summary>
    /// This stays 0 when the decoder does not set it.
    /// </summary>
    public int TrialDaysRemaining { get; init; }
    /// <summary>
    /// Both strings default to empty rather than null, so empty means nothing was reported.
    /// </summary>
    public string LicensedEmail { get; init; } = string.Empty;
    public string LicenseKey { get; init; } = string.Empty;
}

/// <summary>
/// Decoded result of ActivateLicense.
/// </summary>
public sealed class ActivateLicenseResult
{
    public required ActivateLicenseOutcome Outcome { get; init; }
}

/// <summary>
/// Decoded result of SetPasswordCacheSeconds.
/// </summary>
public sealed class SetPasswordCacheSecondsResult
{
    public required SetPasswordCacheSecondsOutcome Outcome { get; init; }
    /// <summary>
    /// This stays 0 when the decoder does not set it.
    /// </summary>
    public uint CurrentValue { get; init; }
}
