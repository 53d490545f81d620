using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// 一个插件对“呈现什么、发什么”的一整份词典。
/// </summary>
public sealed record PluginVocabulary(
    /// <summary>插件 id。</summary>
    string PluginId,

    /// <summary>面板标题 / toast 来源里显示的名字。</summary>
    string DisplayName,

    /// <summary>step 词汇的前缀（例如 <c>Obs.Engine.</c>）—— 拿掉它才是要发给引擎的名字。</summary>
    string BuiltinPrefix,

    /// <summary>Engine 那一列填什么，例如 <c>obs_engine</c>。</summary>
    string EngineKey,

    /// <summary>每条词汇的说明 + TS 签名 —— <see cref="Scripts.ScriptNamespace"/> 的材料。</summary>
    IReadOnlyList<BuiltinInfo> Builtins);
