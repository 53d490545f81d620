using System.Collections.Generic;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Triggers;

/// <summary>
/// A set of failed combinations the caller fills in, for testing a dialog's
/// present and absent states.
/// </summary>
public sealed class FakeHotkeyRegistrationChannel : IHotkeyRegistrationChannel
{
    ///<summary>The combinations the next call returns.</summary>
    public List<(ModifierKey, uint)> Failed { get; } = new();

    ///<summary>Whether the next call is answered as if the engine were gone.</summary>
    public bool Unavailable { get; set; }

    ///<summary>How many times it was asked.</summary>
    public int CallCount { get; private set; }

    /// <summary>
    /// Each call reads the current Failed list and Unavailable flag, so a test can change them
    /// between calls.
    /// </summary>
    public Task<IReadOnlyList<(ModifierKey Modifiers, uint VirtualKey)>> GetFailedAsync()
    {
        CallCount++;

        // The failure is a faulted task rather than a thrown exception, matching how an awaited
        // real channel fails; the array copy keeps later edits to Failed out of a returned result.
        return Unavailable
            ? Task.FromException<IReadOnlyList<(ModifierKey, uint)>>(new ConfigChannelUnavailableException("The fake engine is unavailable.", null))
            : Task.FromResult<IReadOnlyList<(ModifierKey, uint)>>(Failed.ToArray());
    }
}
