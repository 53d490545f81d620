using System.Collections.Generic;

namespace Input.Observer.Config.Core.Triggers;

/// <summary>
/// A fixed availability, for the UI's own tests.
/// <para>
/// Starts with nothing taken, so a test that does not care about availability needs
/// no setup for it.
/// </para>
/// </summary>
public sealed class FakeHotkeyAvailabilityService : IHotkeyAvailabilityService
{
    /// <summary>
    /// Combinations are stored exactly as marked, with no modifier masking, so a probe must use the
    /// same modifier bits to match.
    /// </summary>
    private readonly HashSet<(ModifierKey, uint)> _taken = new();

    ///<summary>Marks a combination as registered by another program.</summary>
    public void MarkTaken(ModifierKey modifiers, uint virtualKey) => _taken.Add((modifiers, virtualKey));

    ///<summary>How many times <see cref="Probe"/> was called.</summary>
    public int ProbeCount { get; private set; }

    public HotkeyAvailability Probe(ModifierKey modifiers, uint virtualKey)
    {
        // Counted before the lookup, so every probe counts whatever the answer.
        ProbeCount++;
        return _taken.Contains((modifiers, virtualKey)) ? HotkeyAvailability.Taken : HotkeyAvailability.Available;
    }
}
