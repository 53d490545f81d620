/*
 * Checks only the written form of a license key.
 */
using System.Text.RegularExpressions;

namespace Input.Observer.Config.Core.Licensing;

public static class LicenseKeyShape
{
    /// <summary>
    /// V and one digit, then four dash-separated groups of five digits or capital letters.
    /// </summary>
    private static readonly Regex Pattern = new(
        "^V\\d-[0-9A-Z]{5}-[0-9A-Z]{5}-[0-9A-Z]{5}-[0-9A-Z]{5}$",
        RegexOptions.Compiled);

    /// <summary>
    /// Trimming and upper-casing come first, so lowercase or padded keys still match, and null
    /// returns false.
    /// </summary>
    public static bool Matches(string? key) => key is not null && Pattern.IsMatch(key.Trim().ToUpperInvariant());
}
