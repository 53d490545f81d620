using System.Globalization;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Snippets;

/// <summary>
/// Snippet names: validity, uniqueness, and free names for new snippets.
/// </summary>
public static class SnippetNames
{
    public static readonly StringComparer Comparer = StringComparer.OrdinalIgnoreCase;

    /// <summary>
    /// One name's worth of validity — what the inspector shows next to the
    /// field while the user types.
    /// </summary>
    /// <remarks>
    /// <c>"</c> and <c>\</c> cannot be named at all, because the call names
    /// the snippet as a quoted literal and <c>Snippet*Script</c> has no
    /// escape for a quote inside its argument.
    /// </remarks>
    public static SnippetNameCheck Check(
        string name,
        IEnumerable<SnippetModel> library,
        SnippetModel? except = null)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return new SnippetNameCheck(SnippetNameProblem.Empty);
        }

        // Control characters are refused as well, since a line break ends the name for both
        // patterns.
        if (name.Any(c => c is '"' or '\\' || char.IsControl(c)))
        {
            return new SnippetNameCheck(SnippetNameProblem.InvalidCharacter);
        }

        // A rename of a snippet to a case variant of its own name passes, because except skips
        // that snippet.
        var conflict = library.FirstOrDefault(s => !ReferenceEquals(s, except) && Comparer.Equals(s.Name, name));
        return conflict is null
            ? new SnippetNameCheck(SnippetNameProblem.None)
            : new SnippetNameCheck(SnippetNameProblem.Taken, conflict);
    }

    /// <summary>
    /// The smallest free name built on <paramref name="name"/>, for an added
    /// snippet.
    /// </summary>
    public static string MakeUnique(string name, IEnumerable<string> taken)
    {
        var existing = new HashSet<string>(taken, Comparer);
        // The original name is kept as given when free, even if it differs only in case from
        // nothing taken.
        if (!existing.Contains(name))
        {
            return name;
        }

        // Suffixes start at 1: with "x" and "x-1" taken, "x-2" is returned. The loop ends because
        // taken is finite.
        for (var suffix = 1; ; suffix++)
        {
            var candidate = string.Create(CultureInfo.InvariantCulture, $"{name}-{suffix}");
            if (!existing.Contains(candidate))
            {
                return candidate;
            }
        }
    }
}
