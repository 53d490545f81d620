/*
 * Lists every result that adding a plugin can report, each with a fixed number from 0 to 10, so
 * reordering the members does not change their values.
 */
namespace Input.Observer.Config.Core.Plugins;

/// <summary>What adding a plugin came to.</summary>
public enum PluginAddOutcome
{
    /// <summary>
    /// Ok is 0, the enum's default value, so an outcome that was never set reads as success.
    /// </summary>
    Ok = 0,
    ExeNotFound = 1,
    GetChannelNameFailed = 2,
    GetChannelNameTimedOut = 3,
    GetChannelNameMalformed = 4,
    ChannelNameCollision = 5,
    ProtocolTooOld = 6,
    HandshakeOrPingTimedOut = 7,
    BuiltinCatalogInvalid = 8,
    BuiltinPrefixCollision = 9,
    EngineKeyCollision = 10,
}
