namespace Input.Observer.Config.Core.Wizard;

using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Regions;

/// <summary>
/// Whether a new trigger covers every profile, every draw source and every
/// cell of the group's region layout.
/// </summary>
public static class WizardTriggerCoverage
{
    /// <summary>
    /// An action with no profile ids applies under every profile.
    /// </summary>
    public static bool CoversEveryProfile(ActionModel action) => action.ProfileIds.Count == 0;

    /// <summary>
    /// All three checks must hold for the trigger to cover every stroke.
    /// </summary>
    public static bool CoversEveryStroke(ConfigDocument document, ApplicationGroupModel group, ActionModel action, TriggerModel trigger)
        => CoversEveryProfile(action) && CoversEverySource(document, group, trigger) && CoversEveryCell(group, trigger);

    // Only a single draw button, with no draw key, leaves no other source.
    private static bool CoversEverySource(ConfigDocument document, ApplicationGroupModel group, TriggerModel trigger)
    {
        // A trigger with no button is not tied to a source.
        if (trigger.Button is not { } button)
        {
            return true;
        }

        var general = document.General.General;
        // The trigger covers every source only when the group draws with mouse buttons and its
        // button is the only draw source. For example, draw buttons [Right] with draw key 0 and
        // trigger button Right gives true.
        return group.MouseButtonsDraw && general.DrawKey == 0 && general.DrawButtons.Count == 1 && general.DrawButtons[0] == button;
    }

    private static bool CoversEveryCell(ApplicationGroupModel group, TriggerModel trigger)
    {
        var layout = group.RegionLayout;
        // With no layout, the whole screen is a single region.
        if (!layout.Enabled)
        {
            return true;
        }

        // Cells are numbered from 1. A 2×3 layout needs all six cells, from (1,1) to (2,3); extra
        // cells in the trigger do no harm.
        for (int row = 1; row <= layout.Rows; row++)
        {
            for (int col = 1; col <= layout.Cols; col++)
            {
                if (!trigger.RegionCells.Contains(new RegionCell((byte)row, (byte)col)))
                {
                    return false;
                }
            }
        }

        return true;
    }
}
