using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Conflicts;

/// <summary>
/// The pure semantics: how two triggers' spaces compare (the Coverage enum), and
/// the field-by-field comparisons the analyzers are built from.
/// </summary>
public static class CoverageRules
{
	/// <summary>
	/// Whether two triggers conflict at all.
	/// </summary>
	/// <param name="coverage">The comparison result of the pair.</param>
	/// <returns>True for any coverage but Disjoint.</returns>
	public static bool Overlaps(Coverage coverage)
	{
		return coverage != Coverage.Disjoint;
	}

	/// <summary>
	/// Compares two modifier timings as point sets: Either covers both others,
	/// equals equal, the rest are disjoint.
	/// </summary>
	/// <param name="earlier">The timing of one trigger.</param>
	/// <param name="later">The timing of the other.</param>
	/// <returns>How the timings' point sets relate.</returns>
	public static Coverage CompareChordTimings(ModifierTiming earlier, ModifierTiming later)
	{
		// Checked first so that Either against Either is Equal, not Superset.
		if (earlier == later)
		{
			return Coverage.Equal;
		}

		if (earlier == ModifierTiming.Either)
		{
			return Coverage.Superset;
		}

		if (later == ModifierTiming.Either)
		{
			return Coverage.Subset;
		}

		return Coverage.Disjoint;
	}

	/// <summary>
	/// Compares two optional mouse buttons: "none" is the same as "none" and
	/// covers any button.
	/// </summary>
	/// <param name="earlier">The button or null ("none") of one trigger.</param>
	/// <param name="later">The button or null ("none") of the other.</param>
	/// <returns>Equal for the same buttons, Superset when only the later trigger names a button, Subset when only the earlier one does, otherwise Disjoint.</returns>
	public static Coverage CompareButtons(MouseButton? earlier, MouseButton? later)
	{
		// Null equals null here, so two triggers without a button compare Equal.
		if (earlier == later)
		{
			return Coverage.Equal;
		}

		if (earlier == null)
		{
			return Coverage.Superset;
		}

		if (later == null)
		{
			return Coverage.Subset;
		}

		return Coverage.Disjoint;
	}

	/// <summary>
	/// Compares the profile filters of two actions as sets of profiles: an empty filter means
	/// every profile.
	/// </summary>
	/// <param name="earlier">The profile IDs of one action.</param>
	/// <param name="later">The profile IDs of the other.</param>
	/// <returns>How the profiles the two actions run in relate.</returns>
	public static Coverage CompareProfiles(IReadOnlyCollection<string> earlier, IReadOnlyCollection<string> later)
	{
		if (earlier.Count == 0 || later.Count == 0)
		{
			return earlier.Count == later.Count ? Coverage.Equal
				: earlier.Count == 0 ? Coverage.Superset : Coverage.Subset;
		}

		var a = new HashSet<string>(earlier, StringComparer.Ordinal);
		var b = new HashSet<string>(later, StringComparer.Ordinal);
		if (a.SetEquals(b)) return Coverage.Equal;
		if (a.IsSubsetOf(b)) return Coverage.Subset;
		if (a.IsSupersetOf(b)) return Coverage.Superset;
		return a.Overlaps(b) ? Coverage.Partial : Coverage.Disjoint;
	}

	/// <summary>
	/// Compares the modifiers of two triggers as point sets: without modifiers,
	/// the timing is irrelevant.
	/// </summary>
	/// <param name="earlier">The earlier trigger.</param>
	/// <param name="later">The later trigger.</param>
	/// <returns>When one side has no modifiers, Equal for the same modifiers and Disjoint otherwise; for the same modifiers, the result of CompareChordTimings; for differing modifiers, Disjoint when they share a modifier or have the same fixed timing, otherwise Partial.</returns>
	public static Coverage CompareModifiers(TriggerModel earlier, TriggerModel later)
	{
		bool earlierNone = earlier.Modifiers == ModifierKey.None;
		bool laterNone = later.Modifiers == ModifierKey.None;
		// Having no modifiers is its own point, so it is Equal only to another empty set and
		// Disjoint from any chord, whatever the timing.
		if (earlierNone || laterNone)
		{
			if (earlier.Modifiers == later.Modifiers)
			{
				return Coverage.Equal;
			}

			return Coverage.Disjoint;
		}

		if (earlier.Modifiers == later.Modifiers)
		{
			return CompareChordTimings(earlier.Timing, later.Timing);
		}

		// Differing modifier sets with the same fixed timing, or sharing a modifier, cannot be
		// pressed as one input, so they count as Disjoint.
		bool sameFixedTiming = earlier.Timing == later.Timing
			&& earlier.Timing != ModifierTiming.Either;
		bool anyInCommon = (earlier.Modifiers & later.Modifiers) != 0;
		if (sameFixedTiming || anyInCommon)
		{
			return Coverage.Disjoint;
		}

		// Example: disjoint sets where at least one timing is Either, or the two timings differ,
		// are reported as Partial.
		return Coverage.Partial;
	}
}
