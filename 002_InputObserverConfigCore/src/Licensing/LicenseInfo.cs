/*
 * An immutable record of license status, remaining trial days, licensed email and optional key.
 */
namespace Input.Observer.Config.Core.Licensing;

public sealed record LicenseInfo(
    LicenseStatus Status,
    int? TrialDaysRemaining,
    string LicensedEmail,
    string? LicenseKey = null);
