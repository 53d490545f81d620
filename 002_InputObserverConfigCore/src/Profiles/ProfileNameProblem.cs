namespace Input.Observer.Config.Core.Profiles;

/// <summary>What is wrong with a profile name.</summary>
public enum ProfileNameProblem
{
    /// <summary>
    /// Zero is a valid name; Duplicate is checked against the existing profiles.
    /// </summary>
    None = 0,
    Empty = 1,
    Duplicate = 2,
}
