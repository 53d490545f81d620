using System.Globalization;
using System.IO;
using Input.Observer.Config.Core.General;

namespace Input.Observer.UI.Help;

/// <summary>Locates the bundled help pages and works out which one to start from.</summary>
public static class HelpFiles
{
    /// <summary>The folder the pages are installed in.</summary>
    public static string Folder => System.IO.Path.Combine(AppContext.BaseDirectory, "Help");

    /// <summary>The page for a culture, or any page if none matches.</summary>
    /// <remarks>
    /// Tries the shipped culture and its parents, then en-US, then the first page by name.
    /// </remarks>
    public static string? Find(CultureInfo culture)
    {
        // Keys ignore case, so fr-ca and fr-CA count as one page, and a later file overwrites an
        // earlier one.
        var pages = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        try
        {
            // The culture name lies between "Help." and ".html": Help.fr-CA.html gives fr-CA.
            foreach (var @file in Directory.EnumerateFiles(Folder, "Help.*.html"))
            {
                var name = System.IO.Path.GetFileName(@file)["Help.".Length..^".html".Length];
                // Only names of predefined cultures are kept, so other files matching the pattern
                // are ignored.
                if (IsPredefinedCulture(name))
                {
                    pages[name] = @file;
                }
            }
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            // A missing or unreadable folder counts as having no help at all.
            return null;
        }

        if (pages.Count == 0)
        {
            return null;
        }

        // Walk the culture parents so a culture that has no page of its own lands on the one above it: for example fr-CA falls back to fr.
        for (var candidate = CultureOverride.ResolveShipped(culture, pages.Keys); !candidate.Equals(CultureInfo.InvariantCulture); candidate = candidate.Parent)
        {
            if (pages.TryGetValue(candidate.Name, out var path))
            {
                return path;
            }
        }

        // Fall back to en-US, then to the first page by name.
        if (pages.TryGetValue("en-US", out var @fallback))
        {
            return @fallback;
        }

        // Ordering by key makes the choice independent of the order the files were enumerated.
        return pages.OrderBy(p => p.Key, StringComparer.OrdinalIgnoreCase).First().Value;
    }

    /// <summary>Returns whether the .NET predefined culture corresponding to <paramref name="name"/> exists.</summary>
    static bool IsPredefinedCulture(string name)
    {
        try
        {
            // With predefinedOnly, names absent from the system culture data throw instead of
            // creating a custom culture.
            CultureInfo.GetCultureInfo(name, predefinedOnly: true);
            return true;
        }
        catch (CultureNotFoundException)
        {
            return false;
        }
    }

    /// <summary>The page's address with a section of it scrolled to.</summary>
    public static Uri Address(string @file, string hash) => new UriBuilder(new Uri(@file)) { Fragment = hash }.Uri;
}
