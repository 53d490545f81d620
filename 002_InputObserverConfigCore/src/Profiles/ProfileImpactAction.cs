namespace Input.Observer.Config.Core.Profiles;

/// <summary>An action a profile delete leaves unrestricted, with the group it sits in.</summary>
public sealed record ProfileImpactAction(string GroupName, string ActionName);
