using System.Windows;

namespace Input.Observer.Config.Core.Localization;

/// <summary>
/// One of the six plural categories the locale formats may carry forms for.
/// </summary>
public enum PluralCategory
{
    /// <summary>
    /// Zero comes first, so default(PluralCategory) is Zero, not Other.
    /// </summary>
    Zero,
    One,
    Two,
    Few,
    Many,
    Other,
}
