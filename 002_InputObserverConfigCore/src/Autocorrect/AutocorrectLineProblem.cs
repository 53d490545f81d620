using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Autocorrect;

/// <summary>
/// Why a line could not become a rule.
/// </summary>
public enum AutocorrectLineProblem
{
    /// <summary>
    /// None is zero, so a default value means the line became a rule.
    /// </summary>
    None,
    TypoRule,
    TypoDigit,
    TypoTooLong,
    CorrectionEmpty,
    CorrectionTooLong,
    CorrectionControl,
    Same,
    NoTab,
    Duplicate,
    TooMany
}
