namespace Input.Observer.Config.Core.Sandbox;

/// <summary>A button of the replayed message box; IsChosen marks the answer the run gave.</summary>
public sealed record SandboxMessageBoxButtonItem(SandboxMessageBoxAnswer Answer, bool IsChosen);
