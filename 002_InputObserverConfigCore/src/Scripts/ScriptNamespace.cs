/*
 * Describes one read-only script namespace and builds per-member help text for it: DescribeMember
 * returns a header naming the member, with its numeric value when one exists, and the best
 * available description on a following line.
 */
using System.Globalization;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// 脚本的一个只读命名空间 —— <c>Obs.Engine</c>、<c>Dfa</c>、<c>Input</c> 之类
/// （对应 ADR-0009 §2.3）。
///
/// 它的内容是<b>生成的</b>，由注册表决定而且随插件增减。
/// </summary>
public sealed record ScriptNamespace(
    /// <summary>脚本里写法：<c>Obs.Engine</c> / <c>Dfa</c>，不是协议里的 <c>obs_engine</c>。</summary>
    string Name,

    /// <summary>这一命名空间上的成员（裸名，不含命名空间前缀）。</summary>
    IReadOnlyList<string> Members,

    /// <summary>这一命名空间本身是干什么的（脚本作者写对照手册时用）。</summary>
    string? Description = null,

    /// <summary>可选：每个成员自己的解释。没有就退到 <see cref="Description"/>。</summary>
    IReadOnlyDictionary<string, string>? MemberDescriptions = null,

    /// <summary>可选：带具体取值的成员用它写 <c>= 6</c> 这样的值（Input.KeyType 的键值）。</summary>
    IReadOnlyDictionary<string, long>? Values = null)
{
    /// <summary>一个具体成员的说明文字 —— 成员自己的优先，没有就退回命名空间这一条。</summary>
    public string? DescribeMember(string member)
    {
        // Invariant culture keeps numbers free of locale formatting, e.g. Name "Input.KeyType",
        // member "A", value 6 gives "Input.KeyType.A = 6".
        var head = Values is { } && Values.TryGetValue(member, out var v)
            ? $"{Name}.{member} = {v.ToString(CultureInfo.InvariantCulture)}"
            : $"{Name}.{member}";

        // The member's own entry wins; otherwise the namespace Description is used, which may
        // itself be null.
        var doc = MemberDescriptions is { } && MemberDescriptions.TryGetValue(member, out var d)
            ? d
            : Description;

        // A null or empty description yields the header alone, so the result is never null.
        return string.IsNullOrEmpty(doc) ? head : $"{head}\n{doc}";
    }
}
