/*
 * Chooses a count phrase's plural form for the UI language and fills it with the count as argument
 * 0, followed by any extra arguments. The numbers themselves are formatted with CurrentCulture.
 */
using System.Globalization;

namespace Input.Observer.Config.Core.Localization;

public sealed class CountPhrase
{
    public static CountPhrase Empty { get; } = new("{0}", "{0}");

    readonly IReadOnlyDictionary<PluralCategory, string> _forms;

    public CountPhrase(
        string one,
        string other,
        IReadOnlyDictionary<PluralCategory, string>? forms = null
    )
    {
        One = one;
        Other = other;
        _forms = forms ?? new Dictionary<PluralCategory, string>();
    }

    public string One { get; }

    public string Other { get; }

    public string Format(int count, params object[] extraArgs)
    {
        var args = new object[extraArgs.Length + 1];
        args[0] = count;
        extraArgs.CopyTo(args, 1);
        return string.Format(
            CultureInfo.CurrentCulture,
            Pick(count, CultureInfo.CurrentUICulture),
            args
        );
    }

    public string Pick(int count, CultureInfo language)
    {
        // A count of 1 always uses One. Other counts look up their category in the forms and fall
        // back to Other, so a French 0 falls to Other unless the forms hold a One entry.
        if (count == 1)
            return One;
        var category = PluralRules.For(language, count);
        return _forms.TryGetValue(category, out var form) && !string.IsNullOrEmpty(form)
            ? form
            : Other;
    }
}
