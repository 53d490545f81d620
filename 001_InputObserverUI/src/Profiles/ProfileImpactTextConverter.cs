using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Input.Observer.UI.Resources;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Profiles;

namespace Input.Observer.UI.Profiles;

/// <summary>
/// The catalog's delete-impact text: what deleting one profile would leave unrestricted.
/// Values: the profile name, then its ProfileDeleteImpact; without both, a selection hint.
/// </summary>
public sealed class ProfileImpactTextConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object? parameter, CultureInfo culture)
    {
        // With fewer than two values, or a value that is not yet of the expected type, the hint is
        // shown instead of an impact.
        if (values.Length < 2 || values[0] is not string name || values[1] is not ProfileDeleteImpact impact)
        {
            return Strings.ProfilesImpactSelectHint;
        }

        // The first line is always present: either the counted summary or the nothing-unrestricted
        // sentence. Names pass through Bidi.Name.
        var lines = new List<string>
        {
            impact.LeavesAnythingUnrestricted
                ? string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.ProfilesImpactFormat,
                    Bidi.Name(name),
                    CountText.Groups(impact.Groups.Count),
                    CountText.Actions(impact.Actions.Count))
                : string.Format(CultureInfo.CurrentCulture, Strings.ProfilesImpactNoneFormat, Bidi.Name(name))
        };

        // A count of zero or less adds no line.
        if (impact.OtherReferences > 0)
        {
            // CountText picks the one-item or the plural sentence.
            lines.Add(CountText.Of(
                impact.OtherReferences,
                nameof(Strings.ProfilesImpactOthersOne),
                nameof(Strings.ProfilesImpactOthersFormat)));
        }

        // Deleting the running profile gets its own note.
        if (impact.IsActive)
        {
            lines.Add(Strings.ProfilesImpactActiveNote);
        }

        // Joined with the platform newline, so the target has to display multiple lines.
        return string.Join(Environment.NewLine, lines);
    }

    public object[] ConvertBack(object? value, Type[] targetTypes, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    /// <summary>
    /// The delete confirmation's impact listing: each affected group and action on its own
    /// line, then the other references and the running-profile note when they apply.
    /// </summary>
    public static IReadOnlyList<string> DialogLines(ProfileDeleteImpact impact)
    {
        // Groups come first, then actions, each in the impact's own order. Every item gets its own
        // line, unlike the counted summary.
        var lines = impact.Groups.Select(g => string.Format(
                CultureInfo.CurrentCulture,
                Strings.ProfilesDeleteImpactGroupFormat,
                Bidi.Name(g)))
            .Concat(impact.Actions.Select(a => string.Format(
                CultureInfo.CurrentCulture,
                Strings.ProfilesDeleteImpactActionFormat,
                Bidi.Name(a.GroupName),
                Bidi.Name(a.ActionName))))
            .ToList();

        if (impact.OtherReferences > 0)
        {
            lines.Add(CountText.Of(
                impact.OtherReferences,
                nameof(Strings.ProfilesDeleteImpactOthersOne),
                nameof(Strings.ProfilesDeleteImpactOthersFormat)));
        }

        if (impact.IsActive)
        {
            lines.Add(Strings.ProfilesDeleteImpactActive);
        }

        // Empty when there are no groups, no actions, no other references and the profile is not
        // active.
        return lines;
    }
}
