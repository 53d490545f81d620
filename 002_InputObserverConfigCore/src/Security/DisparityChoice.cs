namespace Input.Observer.Config.Core.Security;

/// <summary>How mixed encrypted and plain files are made alike.</summary>
public enum DisparityChoice
{
    /// <summary>
    /// Which way mixed files are made alike; either needs the password.
    /// </summary>
    EncryptAll = 0,
    DecryptAll = 1,
}
