/*
 * Builds comparable scores for triggers, presumably so that triggers which clash can be ranked
 * against one another. SpecificityKey compares its five parts in order, and the first part that
 * differs decides the result. Of chooses which parts to fill from the trigger's kind, the action's
 * profile filter and the group's region layout. Two helpers score a missing button or Either
 * timing as 1 and anything else as 0.
 */
using System;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Conflicts
{
    /// <summary>The comparable score for one trigger. Compared parts left to right.</summary>
    public readonly record struct SpecificityKey(
        int RegionCells, int AnyShape, int Profiles, int Button, int Timing) : IComparable<SpecificityKey>
    {
        public int CompareTo(SpecificityKey other)
        {
            // A later part only decides the result when every earlier part is equal, so
            // (3,0,0,0,0) sorts above (2,1,0,0,0).
            var cmp = RegionCells.CompareTo(other.RegionCells);
            if (cmp != 0) return cmp;
            cmp = AnyShape.CompareTo(other.AnyShape);
            if (cmp != 0) return cmp;
            cmp = Profiles.CompareTo(other.Profiles);
            if (cmp != 0) return cmp;
            cmp = Button.CompareTo(other.Button);
            return cmp != 0 ? cmp : Timing.CompareTo(other.Timing);
        }
    }

    public static class Specificity
    {
        /// <summary>
        /// Scores a trigger. The profile part is the number of profiles the action
        /// applies to; actions without a profile filter get the largest value.
        /// </summary>
        public static SpecificityKey Of(
            ApplicationGroupModel group, ActionModel action, TriggerModel trigger)
        {
            // An action with no profile filter gets int.MaxValue, so it sorts above any real count
            // such as 2.
            var profilesRank = action.ProfileIds.Count == 0 ? int.MaxValue : action.ProfileIds.Count;

            switch (trigger.Kind)
            {
                case TriggerKind.Gesture:
                    // Region cells count only while the group's layout is enabled. Timing counts
                    // only when modifiers are set.
                    return new SpecificityKey(
                        RegionCells: group.RegionLayout.Enabled ? trigger.RegionCells.Count : 0,
                        AnyShape: 0,
                        Profiles: profilesRank,
                        Button: ButtonRank(trigger),
                        Timing: trigger.Modifiers == ModifierKey.None
                            ? 0
                            : TimingRank(trigger.Timing));

                case TriggerKind.Chord:
                    return new SpecificityKey(0, 0, profilesRank, ButtonRank(trigger),
                        trigger.IsKeyChord ? 0 : TimingRank(trigger.Timing));

                case TriggerKind.Wheel:
                    return new SpecificityKey(0,
                        AnyShape: trigger.GestureId.Length == 0 ? 1 : 0,
                        profilesRank, ButtonRank(trigger), 0);

                default:
                    // Other kinds are scored on profiles alone.
                    return new SpecificityKey(0, 0, profilesRank, 0, 0);
            }
        }

        private static int ButtonRank(TriggerModel trigger) =>
            trigger.Button.HasValue == false ? 1 : 0;

        private static int TimingRank(ModifierTiming timing) =>
            timing == ModifierTiming.Either ? 1 : 0;
    }
}
