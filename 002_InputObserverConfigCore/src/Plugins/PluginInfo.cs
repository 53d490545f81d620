/*
 * Holds one plugin's reported state and derives from it an extension flag, its effective
 * capability bits and a single status.
 */
namespace Input.Observer.Config.Core.Plugins;

public sealed record PluginInfo(
    string Id,
    string DisplayName,
    string ExePath,
    bool Enabled,
    bool AutoDisabledDueToFailure,
    bool CurrentlyHealthy,
    uint Capabilities = 0,
    bool Starting = false,
    string BuiltinPrefix = "",
    string EngineKey = "",
    bool AllowEngineCallbacks = false,
    bool StoppedByPlugin = false,
    uint OwnedCapabilities = 0,
    bool Dormant = false,
    uint LastKnownClaims = 0)
{
    public bool IsExtension => BuiltinPrefix.Length > 0 || EngineKey.Length > 0;

    /// <summary>
    /// Falls back to LastKnownClaims only while Capabilities is zero; Capabilities 0 and
    /// LastKnownClaims 4 give 4.
    /// </summary>
    public uint KnownClaims => Capabilities != 0 ? Capabilities : LastKnownClaims;

    /// <summary>
    /// True when any of the three lowest bits of KnownClaims is set.
    /// </summary>
    public bool IsRenderingPlugin => (KnownClaims & 7u) != 0;

    public PluginStatus Status
    {
        // Checks run in priority order: a disabled plugin that also failed reports AutoDisabled,
        // and a healthy one never reports NotInUse.
        get
        {
            if (AutoDisabledDueToFailure) return PluginStatus.AutoDisabled;
            if (!Enabled) return PluginStatus.Disabled;
            if (StoppedByPlugin) return PluginStatus.Stopped;
            if (CurrentlyHealthy) return PluginStatus.Healthy;
            if (Dormant) return PluginStatus.NotInUse;
            return Starting ? PluginStatus.Starting : PluginStatus.NotResponding;
        }
    }
}
