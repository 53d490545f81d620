using Input.Observer.Config.Core.Gestures;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Gestures;

/// <summary>The catch (Clear, Close, Beaten) conclusion formats, read from the resource catalog; built on demand rather than stored, so each read sees the current language.</summary>
internal static class GestureLeadStrings
{
    /// <summary>
    /// A new instance on every read, so a caller that keeps it holds the formats of the language
    /// current at that moment.
    /// </summary>
    public static GestureLeadPhrases Phrases =>
        new(Strings.GestureLeadClearFormat, Strings.GestureLeadCloseFormat, Strings.GestureLeadBeatenFormat);
}
