namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// 샌드박스 한 번의 실행 결과. <see cref="Unavailable"/> 는 엔진 네이티브 부재(관측 불가)
/// 또는 빌드 비활성을 표시한다 — UI 는 이를 결과 0건으로 오해하지 않는다.
/// </summary>
public sealed record SandboxRunResult(
    SandboxRunOutcome Outcome,
    IReadOnlyList<string> CompileMessages,
    string RuntimeError,
    ushort FailedStep,
    bool Truncated,
    IReadOnlyList<SandboxEvent> Events)
{
    /// <summary>엔진 미가용/비활성 sentinel. 빈 이벤트 + 오류 outcome.</summary>
    public static SandboxRunResult Unavailable { get; } = new(
        SandboxRunOutcome.Unavailable, Array.Empty<string>(), string.Empty,
        SandboxEvent.NoStep, false, Array.Empty<SandboxEvent>());
}
