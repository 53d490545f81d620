using System;
using System.Collections.Generic;
using System.Linq;

namespace Input.Observer.Config.Core.Triggers;

/// <summary>
/// What an expansion's pattern cannot be, decided the same way for an action the user
/// typed and one the wizard autocompleted: so neither can hold a pattern the other
/// would refuse.
/// </summary>
public readonly record struct ExpansionPatternCheck(ExpansionPatternProblem Problem, char Character = '\0')
{
    public bool CanMatch => Problem == ExpansionPatternProblem.None;
}

/// <summary>The rules that apply to every expansion pattern, whichever end is reading it.</summary>
public static class ExpansionPatternRules
{
    /// <summary>
    /// The punctuation that bounds a word, whatever the script: Latin, Arabic script
    /// (<c>،</c>, <c>؟</c> and <c>۔</c>), and CJK.
    /// </summary>
    public static IReadOnlySet<char> BoundaryPunctuation { get; } = new HashSet<char> { '.', ',', '!', '?', '،', '؟', '۔', '、', '。', '！', '，', '．', '？' };

    /// <summary>What, if anything, keeps a pattern from matching.</summary>
    /// <remarks>
    /// <c>spaceIsBoundary</c> because an auto-complete word cannot hold one: the
    /// trigger that word produces would ignore the phrase and fire on every occurrence
    /// it appeared in.
    /// </remarks>
    public static ExpansionPatternCheck Check(string pattern, bool spaceIsBoundary, bool punctuationIsBoundary = true)
    {
        // Checked before the loop because an empty pattern would otherwise report no problem.
        if (pattern.Length == 0)
        {
            return new ExpansionPatternCheck(ExpansionPatternProblem.Empty);
        }

        foreach (var character in pattern)
        {
            // Control characters are refused whatever the flags say, and are tested first, so a
            // tab is reported as a control character rather than a space.
            if (char.IsControl(character))
            {
                return new ExpansionPatternCheck(ExpansionPatternProblem.ControlCharacter, character);
            }

            // The first offending character decides the answer; later ones are not reported.
            if (punctuationIsBoundary && BoundaryPunctuation.Contains(character))
            {
                return new ExpansionPatternCheck(ExpansionPatternProblem.BoundaryPunctuation, character);
            }

            if (spaceIsBoundary && char.IsWhiteSpace(character))
            {
                return new ExpansionPatternCheck(ExpansionPatternProblem.Space, character);
            }
        }

        return new ExpansionPatternCheck(ExpansionPatternProblem.None);
    }

    /// <summary>Whether a pattern contains a character <see cref="BoundaryPunctuation"/> names.</summary>
    public static bool HasBoundaryPunctuation(string pattern) => pattern.Any(BoundaryPunctuation.Contains);
}
