using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>Which style paints a button and how that button's effect is shown (ADR 0032); <see cref="StyleId" /> 0 means unstyled.</summary>
public sealed record ButtonStyle(MouseButton Button, ButtonTrail Trail, string RendererId = "", uint StyleId = 0);
