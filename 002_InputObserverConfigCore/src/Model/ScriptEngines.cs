/*
 * Names the built-in engine keys, where the empty key means no engine, and treats every other
 * non-empty key as a plugin's; for example "x" is a plugin key but "steps" and "" are not.
 */
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Model;

/// <summary>
///     Engine keys for actions and script hooks.
/// </summary>
public static class ScriptEngines
{
    public const string None = "";
    public const string Steps = "steps";
    public const string Script = "script";
    public const string Ahk = "ahk";

    public static bool IsPluginKey(string engine) {
        return !string.IsNullOrEmpty(engine) &&
               engine != Steps && engine != Script && engine != Ahk;
    }
}
