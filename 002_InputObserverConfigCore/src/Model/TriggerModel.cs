/*
 * Holds the editable settings of one input trigger as observable properties, and only a subset of
 * them applies to each Kind. For mouse chords, the change handlers at the end keep Button and
 * ChordButton from holding the same button, and they update dependent values as soon as a property
 * is set. Clone copies the settings into a new model whose handlers run during its initializer.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Model;

public partial class TriggerModel : ObservableObject, IConfigNode
{
	[ObservableProperty] private TriggerKind _kind;

	/// <summary>
	/// Only these bits count for HasKeyboardModifiers, so a Modifiers value without any of them
	/// reports false.
	/// </summary>
	public const ModifierKey KeyboardModifiers = ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasKeyboardModifiers))]
	private ModifierKey _modifiers;

	public bool HasKeyboardModifiers => (Modifiers & KeyboardModifiers) != 0;

	[ObservableProperty] private string _gestureId = string.Empty;
	[ObservableProperty] private ModifierTiming _timing = ModifierTiming.Either;

	public ObservableCollection<RegionCell> RegionCells { get; } = [];

	[ObservableProperty] private MouseButton? _button;
	[ObservableProperty] private WheelDirection _wheelDirection;

	[ObservableProperty] private MouseButton _chordButton = MouseButton.Left;
	[ObservableProperty] private bool _isKeyChord;
	[ObservableProperty] private uint _chordKey;

	[ObservableProperty] private MouseButton _sequenceFirstButton = MouseButton.Right;

	/// <summary>
	/// A null second button marks a single tap, and the notification keeps IsSingleTap in step.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(IsSingleTap))]
	private MouseButton? _sequenceSecondButton = MouseButton.Right;

	[ObservableProperty] private uint _virtualKey;
	[ObservableProperty] private HotkeyMode _hotkeyMode;
	[ObservableProperty] private bool _consumeFinalKey = true;

	[ObservableProperty] private ModifierHandling _modifierHandling;
	[ObservableProperty] private string _pattern = string.Empty;
	[ObservableProperty] private bool _typeEndingKey = true;
	[ObservableProperty] private bool _followCase;

	[ObservableProperty] private string _pluginEventSource = string.Empty;
	[ObservableProperty] private string _pluginEventName = string.Empty;

	/// <summary>
	/// &amp;&amp; binds tighter than ||, so a Gesture trigger always qualifies, while a Wheel
	/// trigger qualifies only when GestureId is non-empty.
	/// </summary>
	public bool ReferencesGesture => Kind == TriggerKind.Gesture
	                                 || Kind == TriggerKind.Wheel && GestureId.Length > 0;

	public bool IsSingleTap => SequenceSecondButton is null;

	/// <summary>
	/// These ranges are the Windows virtual-key codes for Shift, Ctrl, Alt, the Windows keys and
	/// their left/right variants.
	/// </summary>
	public static bool IsModifierVirtualKey(uint vk) => vk is >= 0x10 and <= 0x12
	                                                        or >= 0x5B and <= 0x5C
	                                                        or >= 0xA0 and <= 0xA5;

	/// <summary>
	/// The collection itself is the single child node, not each cell.
	/// </summary>
	public IEnumerable<object> ChildNodes => [RegionCells];

	public TriggerModel Clone()
	{
		// IsKeyChord is assigned before Timing, so the copied Timing replaces the After that
		// OnIsKeyChordChanged sets.
		var clone = new TriggerModel
		{
			Kind = Kind,
			IsKeyChord = IsKeyChord,
			ChordKey = ChordKey,
			Modifiers = Modifiers,
			GestureId = GestureId,
			Timing = Timing,
			Button = Button,
			WheelDirection = WheelDirection,
			ChordButton = ChordButton,
			SequenceFirstButton = SequenceFirstButton,
			SequenceSecondButton = SequenceSecondButton,
			VirtualKey = VirtualKey,
			HotkeyMode = HotkeyMode,
			ConsumeFinalKey = ConsumeFinalKey,
			ModifierHandling = ModifierHandling,
			Pattern = Pattern,
			TypeEndingKey = TypeEndingKey,
			FollowCase = FollowCase,
			PluginEventSource = PluginEventSource,
			PluginEventName = PluginEventName
		};
		// The clone gets its own collection, so adding or removing cells leaves the original
		// unaffected.
		foreach (var cell in RegionCells) clone.RegionCells.Add(cell);
		return clone;
	}

	partial void OnButtonChanged(MouseButton? value)
	{
		// If ChordButton is Left and Button becomes Left, ChordButton moves to Right, and any
		// other clash moves it to Left.
		if (Kind == TriggerKind.Chord && !IsKeyChord && value == ChordButton)
			ChordButton = value == MouseButton.Left ? MouseButton.Right : MouseButton.Left;
	}

	partial void OnChordButtonChanged(MouseButton value)
	{
		// If the chord button now equals Button, Button is cleared rather than moved.
		if (Kind == TriggerKind.Chord && !IsKeyChord && Button == value)
			Button = null;
	}

	partial void OnIsKeyChordChanged(bool value)
	{
		if (Kind != TriggerKind.Chord) return;
		// A key chord forces After timing, and leaving key-chord mode clears a Button that would
		// clash.
		if (value)
			Timing = ModifierTiming.After;
		else if (Button == ChordButton)
			Button = null;
	}
}
