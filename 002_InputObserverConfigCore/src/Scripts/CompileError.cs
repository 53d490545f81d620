using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>一条带行列号的编译诊断（诊断渲染与位置分离 —— 位置放这里）。</summary>
public sealed record CompileError(
    int Code,
    int Line,
    int Column,
    IReadOnlyList<string> Args);

/// <summary>一条插件相关的校验结果指向的东西。</summary>
public sealed record PluginReferenceIssue(
    PluginReferenceScope Scope,
    string Owner,
    string Item,
    GlobalEventKind? Event,
    string Reference,
    bool IsEngine);
