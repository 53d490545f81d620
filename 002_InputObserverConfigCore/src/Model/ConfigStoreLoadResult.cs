/*
 * Reports how a config store load ended, with optional detail text and session-open outcome;
 * Loaded is one shared success result.
 */
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Model;

public sealed record ConfigStoreLoadResult(ConfigStoreLoadOutcome Outcome, string Detail = "", SessionOpenOutcome? OpenOutcome = null)
{
    public static ConfigStoreLoadResult Loaded { get; } = new ConfigStoreLoadResult(ConfigStoreLoadOutcome.Loaded);
}
