namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// 샌드박스 이벤트 한 건. 엔진 winbatch 이벤트 버퍼의 내림 전송(record : 32B)이다.
/// B/C/D/<see cref="Text"/> 의 의미는 <see cref="SandboxEventKind"/> 표를 따른다.
/// </summary>
public sealed record SandboxEvent(
    uint TimeMs,
    ushort StepIndex,
    SandboxEventKind Kind,
    byte State,
    byte Flags,
    uint WindowId,
    int A, int B, int C, int D,
    string Text)
{
    /// <summary>초기/step 밖 이벤트의 StepIndex 센티넬 — 엔진 계약.</summary>
    public const ushort NoStep = 0xFFFF;

    /// <summary>Flags 비트 — 대상 창이 최상위(topmost).</summary>
    public const byte FlagTopmost = 1;

    /// <summary>Flags 비트 — 대상 창이 닫힘(파괴).</summary>
    public const byte FlagClosed = 1 << 1;

    /// <summary>Flags 비트 — 대상 창이 숨김.</summary>
    public const byte FlagHidden = 1 << 2;
}
