namespace Input.Observer.Config.Core.Security;

/// <summary>What making the files alike came to.</summary>
public enum ReconcileDisparityOutcome
{
    /// <summary>
    /// NoDisparity means the files were already alike.
    /// </summary>
    Ok = 0,
    NoDisparity = 1,
    WrongPassword = 2,
    Failed = 3,
}
