namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// 샌드박스 창 한 개의 초기 상태(시드 입력). 엔진의 winbatch 창별 Seed 등록용.
/// <see cref="Id"/> 는 0(자동 배정)도 가능하다.
/// </summary>
public sealed record SandboxWindowData(
    uint Id,
    string Title,
    string ClassName,
    string ExeName,
    int X,
    int Y,
    int Width,
    int Height,
    SandboxWindowState State = SandboxWindowState.Normal,
    bool Topmost = false);
