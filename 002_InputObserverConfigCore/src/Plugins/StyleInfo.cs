/*
 * Holds one style's identity and reads its Locked and Default flags from Flags.
 */
namespace Input.Observer.Config.Core.Plugins;

public sealed record StyleInfo(uint Id, StyleFlags Flags, string Key, string Name)
{
    public bool IsLocked => (Flags & StyleFlags.Locked) != 0;

    public bool IsDefault => (Flags & StyleFlags.Default) != 0;
}
