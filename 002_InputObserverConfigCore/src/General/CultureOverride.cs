using System.Globalization;

namespace Input.Observer.Config.Core.General;

/// <summary>
/// Resolves the whole-app language override. Empty means follow the system.
/// </summary>
public static class CultureOverride
{
  /// <summary>
  /// The baseline culture, always shipped.
  /// </summary>
  public const string BaselineCultureName = "en-US";

  /// <summary>
  /// Gets the culture to apply: <paramref name="systemCulture"/> when no override is named, the
  /// override culture when it is valid, otherwise the baseline culture.
  /// </summary>
  public static CultureInfo Resolve(string? cultureName, CultureInfo systemCulture)
  {
    if (string.IsNullOrWhiteSpace(cultureName))
    {
      return systemCulture;
    }

    try
    {
      // Only predefined cultures are accepted, so an unknown name falls back to the baseline
      // instead of producing a custom culture.
      return CultureInfo.GetCultureInfo(cultureName.Trim(), predefinedOnly: true);
    }
    catch (CultureNotFoundException)
    {
      return CultureInfo.GetCultureInfo(BaselineCultureName);
    }
  }

  /// <summary>
  /// <see cref="Resolve"/> followed by <see cref="ResolveShipped"/>.
  /// </summary>
  public static CultureInfo ResolveApplied(
    string? cultureName,
    CultureInfo systemCulture,
    IEnumerable<string> shippedCultureNames)
    => ResolveShipped(Resolve(cultureName, systemCulture), shippedCultureNames);

  /// <summary>
  /// Resolves a requested culture to one the app ships translations for: the requested culture
  /// itself when it or one of its parents is shipped, otherwise the first shipped culture of
  /// the same language, otherwise the requested culture unchanged.
  /// </summary>
  public static CultureInfo ResolveShipped(CultureInfo requested, IEnumerable<string> shippedCultureNames)
  {
    // The baseline is always appended, so an empty or blank shipped list still matches en-US.
    var shipped = shippedCultureNames.Where(n => !string.IsNullOrWhiteSpace(n))
      .Append(BaselineCultureName)
      .ToList();

    // Resource fallback walks up the parent chain (es-419 -> es -> invariant), so a
    // match on any parent of the requested culture finds translated XAML on its own.
    for (var culture = requested; !culture.Equals(CultureInfo.InvariantCulture); culture = culture.Parent)
    {
      if (shipped.Contains(culture.Name, StringComparer.OrdinalIgnoreCase))
      {
        // The requested culture is kept, not its shipped parent, so formatting keeps its regional
        // rules.
        return requested;
      }
    }

    // With no parent shipped, a sibling of the same language is used, for example fr-CA when fr-FR
    // is the shipped one.
    var language = LanguageKey(requested);
    foreach (var name in shipped)
    {
      var candidate = CultureInfo.GetCultureInfo(name);
      if (LanguageKey(candidate) == language)
      {
        return candidate;
      }
    }

    return requested;
  }

  /// <summary>
  /// The key two cultures' languages are compared by: two-letter language code, except Chinese
  /// cultures are script-specific instead, so Simplified (<c>zh-Hans</c>) and Traditional
  /// (<c>zh-Hant</c>) don't collapse into each other.
  /// </summary>
  private static string LanguageKey(CultureInfo culture)
  {
    var language = culture.TwoLetterISOLanguageName;
    if (language != "zh")
    {
      return language;
    }

    // The parent chain is walked so a culture such as zh-Hant-TW reaches zh-Hant; any Chinese
    // culture not on the Traditional list counts as Simplified.
    for (var c = culture; !c.Equals(CultureInfo.InvariantCulture); c = c.Parent)
    {
      if (c.Name is "zh-Hant" or "zh-TW" or "zh-HK" or "zh-MO")
      {
        return "zh-Hant";
      }
    }

    return "zh-Hans";
  }

  /// <summary>
  /// The choice list for the settings window: follow the system, the always-shipped baseline,
  /// then every other shipped culture, plus <paramref name="current"/> kept selectable when
  /// it names a culture this build doesn't ship.
  /// </summary>
  public static IReadOnlyList<string> Choices(IEnumerable<string> shippedCultureNames, string? current)
  {
    // The empty string stands for following the system and always comes first, ahead of the
    // baseline.
    var choices = new List<string> { string.Empty, BaselineCultureName };
    foreach (var name in shippedCultureNames.Where(n => !string.IsNullOrWhiteSpace(n)))
    {
      if (!choices.Contains(name, StringComparer.OrdinalIgnoreCase))
      {
        choices.Add(name);
      }
    }

    // An unshipped current value is appended so the list can still show the saved selection.
    if (!string.IsNullOrWhiteSpace(current) && !choices.Contains(current, StringComparer.OrdinalIgnoreCase))
    {
      choices.Add(current);
    }

    return choices;
  }
}
