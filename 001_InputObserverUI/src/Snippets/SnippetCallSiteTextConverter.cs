using System;
using System.Windows.Data;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Snippets;
using Input.Observer.UI.GlobalEvents;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Snippets;

// A call-site row's two text faces: the caller's heading for the Title, and the
// where-is-this marker for the badge. No parameter is the badge (the column's
// default reading), so the column's binding keeps working unchanged.
//
// Names are BiDi-isolated so they don't reorder the surrounding text.
public sealed class SnippetCallSiteTextConverter : IValueConverter
{
    /// <summary>
    /// Static, so one provider serves every converter instance.
    /// </summary>
    private static readonly GlobalEventTextProvider Events = new();

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
        if (value is not SnippetCallSite site)
        {
            return string.Empty;
        }

        // The match is ordinal and case-sensitive. Only the exact string "Title" selects the
        // heading; null or anything else gives the badge.
        return string.Equals(parameter as string, "Title", StringComparison.Ordinal)
            ? Title(site)
            : Badge(site);
    }

    /// <summary>
    /// Kinds without a case here, such as Action and Snippet, fall back to their isolated name.
    /// The global before and after callers ignore the name, and an unparsable global-event name is shown as it is.
    /// </summary>
    public static string Title(SnippetCallSite site) => site.Kind switch
    {
        SnippetCallerKind.GroupBefore => string.Format(Strings.SnippetsCallerGroupBeforeFormat, Bidi.Name(site.Name)),
        SnippetCallerKind.GroupAfter => string.Format(Strings.SnippetsCallerGroupAfterFormat, Bidi.Name(site.Name)),
        SnippetCallerKind.GlobalBefore => Strings.SnippetsCallerGlobalBefore,
        SnippetCallerKind.GlobalAfter => Strings.SnippetsCallerGlobalAfter,

        // A global event names the event itself when its name parses.
        SnippetCallerKind.GlobalEvent => ConfigTomlCodec.ParseGlobalEventKind(site.Name) is { } kind
            ? Events.Title(kind)
            : Bidi.Name(site.Name),
        _ => Bidi.Name(site.Name),
    };

    /// <summary>
    /// An action's badge shows its Scope rather than its Name.
    /// </summary>
    public static string Badge(SnippetCallSite site) => site.Kind switch
    {
        SnippetCallerKind.Action => Bidi.Name(site.Scope),
        SnippetCallerKind.Snippet => Strings.SnippetsCallerSnippetBadge,
        SnippetCallerKind.GlobalEvent => Strings.SnippetsCallerGlobalEventBadge,

        // All other callers carry no badge.
        _ => string.Empty,
    };

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        => throw new NotSupportedException();
}
