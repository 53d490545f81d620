using System.Globalization;
using Input.Observer.Config.Core.Localization;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// How a gesture relates to the one the user was shown, for the Lab's read-out.
/// <para>
/// The judge being true only means the right gesture cleared a threshold - the wrong one can clear it too, and beating it by
/// one point is no comfort. This answers the question the user can see: which gesture would the recogniser hand them now?
/// </para>
/// </summary>
public sealed record GestureLead(GestureLeadKind Kind, string OtherName, double Margin)
{
    /// <summary>How close two curves must be before the runner-up stops being a clean answer.</summary>
    public const double CloseMargin = 5;

    /// <summary>
    /// Derives the lead from what the recogniser already ranked.
    /// </summary>
    public static GestureLead? From(string targetId, IEnumerable<(string Id, string Name, double Score)> ranked, double matchThreshold)
    {
        var list = ranked.ToList();
        var index = list.FindIndex(r => r.Id == targetId);
        if (index < 0)
        {
            return null;
        }

        var target = list[index];
        var others = list.Where(r => r.Id != targetId).ToList();
        // A lone gesture has nothing to lead over.
        if (others.Count == 0)
        {
            return null;
        }

        var best = others.MaxBy(r => r.Score);
        // A rival scoring higher only counts as beating the target when the recogniser would
        // accept it; below the threshold nothing is reported.
        if (best.Score > target.Score)
        {
            // Beaten margin is rival minus target, so Margin is never negative.
            return best.Score >= matchThreshold
                ? new GestureLead(GestureLeadKind.Beaten, best.Name, best.Score - target.Score)
                : null;
        }

        // With the target on top but under the threshold, no gesture would be handed over, so
        // there is no lead to report.
        if (target.Score < matchThreshold)
        {
            return null;
        }

        var margin = target.Score - best.Score;
        // For example, target 82 against runner-up 78.5 gives margin 3.5, under CloseMargin 5, so
        // Close; 90 against 78.5 gives 11.5, Clear.
        var kind = margin < CloseMargin ? GestureLeadKind.Close : GestureLeadKind.Clear;
        return new GestureLead(kind, best.Name, margin);
    }

    public bool IsClose => Kind == GestureLeadKind.Close;

    public bool IsBeaten => Kind == GestureLeadKind.Beaten;

    /// <summary>
    /// Fills the kind's format with the margin and the other gesture's name, the name passed through <see cref="Bidi.Name"/>.
    /// </summary>
    /// <param name="phrases">A verb per kind, carried from the section that settled them rather than read off a localiser here.</param>
    public string Format(GestureLeadPhrases phrases)
    {
        var format = Kind switch
        {
            GestureLeadKind.Clear => phrases.ClearFormat,
            GestureLeadKind.Close => phrases.CloseFormat,
            _ => phrases.BeatenFormat,
        };

        // Margin is shown to one decimal in the current culture, so 3.5 prints as 3,5 where the
        // comma is the decimal mark.
        return string.Format(CultureInfo.CurrentCulture, format,
                             Margin.ToString("0.0", CultureInfo.CurrentCulture),
                             Bidi.Name(OtherName));
    }
}
