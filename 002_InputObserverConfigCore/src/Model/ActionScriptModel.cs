using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model
{
/// <summary>
/// The shared run-or-Invoke body carried by both gesture triggers and binding actions.
/// </summary>
public partial class ActionScriptModel : ObservableObject
{
    [ObservableProperty]
    private string _engine = ScriptEngines.Steps;

    [ObservableProperty]
    private string _stepsBody = string.Empty;

    [ObservableProperty]
    private string _scriptBody = string.Empty;

    [ObservableProperty]
    private string _ahkBody = string.Empty;

    /// <summary>
    /// Plugin script bodies keyed by engine key.
    /// Empty map, never null.
    /// </summary>
    [ObservableProperty]
    private IReadOnlyDictionary<string, string> _pluginBodies = NoPluginBodies;

    [ObservableProperty]
    private int? _pluginTimeoutMs;

    [ObservableProperty]
    private bool _ahkWait = true;

    /// <summary>
    /// A single empty map shared by every instance. SetPluginBody never writes into the current
    /// map; it only replaces it.
    /// </summary>
    static readonly IReadOnlyDictionary<string, string> NoPluginBodies = new Dictionary<string, string>();

    /// <summary>The body for <paramref name="engineKey"/>, or empty when unset.</summary>
    public string GetPluginBody(string engineKey)
    {
        // A missing key and an empty body both read as empty.
        return PluginBodies.TryGetValue(engineKey, out string? body) ? body : string.Empty;
    }

    /// <summary>Replace the body for <paramref name="engineKey"/>, raising change.</summary>
    public void SetPluginBody(string engineKey, string body)
    {
        // Skips allocation and change notification when nothing changes. Setting an empty body for
        // an absent key stores nothing.
        if (GetPluginBody(engineKey) == body)
            return;

        // a fresh map, so the ObservableProperty setter raises PropertyChanged
        var updated = new Dictionary<string, string>(PluginBodies, StringComparer.Ordinal)
        {
            [engineKey] = body
        };

        PluginBodies = updated;
    }

    /// <summary>A copy of this script sharing no mutable state with the original.</summary>
    public ActionScriptModel Clone()
    {
        var copy = new ActionScriptModel();
        copy.CopyFrom(this);
        return copy;
    }

    /// <summary>Copy every field of <paramref name="from"/> into this script.</summary>
    public void CopyFrom(ActionScriptModel from)
    {
        // Each setter raises PropertyChanged only when its value differs.
        Engine = from.Engine;
        StepsBody = from.StepsBody;
        ScriptBody = from.ScriptBody;
        AhkBody = from.AhkBody;
        // The map is shared by reference, which holds because maps are replaced, never mutated in
        // place.
        PluginBodies = from.PluginBodies;
        PluginTimeoutMs = from.PluginTimeoutMs;
        AhkWait = from.AhkWait;
    }
}
}
