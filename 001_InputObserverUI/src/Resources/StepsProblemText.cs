using System.Globalization;
using System.Resources;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.UI.Resources;

/// <summary>
/// How a steps parser problem reads in the UI language.
/// </summary>
public static class StepsProblemText
{
    private static readonly ResourceManager Resources = new("Input.Observer.UI.Resources.Strings", typeof(Strings).Assembly);

    /// <summary>The pattern a problem uses, with the code's name, braces escaped, standing in for a missing key.</summary>
    public static string Pattern(StepsProblemCode code)
    {
        string? pattern = Resources.GetString($"StepsProblem{code}", CultureInfo.CurrentUICulture);
        // Braces in the code name are doubled so that string.Format in Format does not throw on
        // them.
        return pattern?.Length > 0 ? pattern : code.ToString().Replace("{", "{{").Replace("}", "}}");
    }

    /// <summary>
    /// The fields a message takes, as text: the number, the text, and the name.
    /// </summary>
    public static IReadOnlyList<string> Arguments(StepsProblem problem)
        => [problem.Number.ToString(CultureInfo.CurrentCulture), problem.Text, problem.Name];

    /// <summary>
    /// The pattern takes {0} the number, {1} the text and {2} the name. The text and name are kept
    /// left-to-right, and the number follows the current culture.
    /// </summary>
    public static string Format(StepsProblem problem)
        => string.Format(CultureInfo.CurrentCulture, Pattern(problem.Code), problem.Number,
            Bidi.Ltr(problem.Text), Bidi.Ltr(problem.Name));
}
