/*
 * Maps an integer count to a plural category by language, keyed on the two-letter code, with a few
 * culture exceptions. Languages not listed use the singular-only-for-one rule.
 */
using System.Globalization;

namespace Input.Observer.Config.Core.Localization;

public static class PluralRules
{
    // Category selection per CLDR cardinal plural rules for integer counts, with
    // n = abs(count). A culture is resolved by its two-letter language, so "de-AT"
    // follows the German rule.
    public static PluralCategory For(CultureInfo culture, long count)
    {
        var n = Math.Abs(count);
        var mod10 = n % 10;
        var mod100 = n % 100;
        switch (culture.TwoLetterISOLanguageName)
        {
            case "ja" or "ko" or "zh":
                return PluralCategory.Other;
            // This label shares the French body, so Brazilian and other Portuguese treat 0 and 1
            // as One, while pt-PT falls to the default rule.
            case "pt" when !culture.Name.Equals("pt-PT", StringComparison.OrdinalIgnoreCase):
            case "fr":
                return n is 1 or 0 ? PluralCategory.One : PluralCategory.Other;
            case "ru" or "uk" or "be":
                if (mod10 == 1 && mod100 != 11)
                    return PluralCategory.One;
                // Examples: 21 gives One (mod10 1, mod100 21), 22 gives Few, 12 gives Many because
                // mod100 falls in 12..14, and 11 gives Many.
                return mod10 is >= 2 and <= 4 && mod100 is < 12 or > 14
                    ? PluralCategory.Few
                    : PluralCategory.Many;
            case "pl":
                if (n == 1)
                    return PluralCategory.One;
                // Unlike the Russian rule, only 1 itself is One, so 21 gives Many.
                return mod10 is >= 2 and <= 4 && mod100 is < 12 or > 14
                    ? PluralCategory.Few
                    : PluralCategory.Many;
            case "ar":
                // Examples: 103 gives Few (mod100 3), 111 gives Many, and 100 gives Other (mod100
                // 0).
                return n switch
                {
                    0 => PluralCategory.Zero,
                    1 => PluralCategory.One,
                    2 => PluralCategory.Two,
                    _ when mod100 is >= 3 and <= 10 => PluralCategory.Few,
                    _ when mod100 is >= 11 and <= 99 => PluralCategory.Many,
                    _ => PluralCategory.Other,
                };
            default:
                return n == 1 ? PluralCategory.One : PluralCategory.Other;
        }
    }
}
