/*
 * Holds the state of one tile in the style gallery. The constructor sets the tile's identity
 * fields once, and the gallery can change the observable flags afterwards. Computed properties
 * combine both kinds of value. For example, BuyUrl gives a store link only for a locked, non-free
 * style tile that has a non-empty key and a thumbnail key. The generated setters also raise change
 * notifications for the computed properties that depend on them, so bindings refresh. A small
 * record pairs a mouse button with whether it is assigned.
 */
namespace Input.Observer.Config.Core.Appearance;

using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Plugins;

/// <summary>
/// One tile's model in the style gallery.
/// </summary>
public sealed partial class StyleTileViewModel : ObservableObject
{
	/// <summary>
	/// Only kind and name are required, and every flag defaults to false.
	/// </summary>
	public StyleTileViewModel(StyleTileKind kind, string name, uint? styleId = null, string? key = null,
		string? accent = null, string? thumbnailKey = null, bool isFree = false, bool isLocked = false, bool isMeta = false)
	{
		Kind = kind;
		Name = name;
		StyleId = styleId;
		Key = key;
		Accent = accent;
		ThumbnailKey = thumbnailKey;
		IsFree = isFree;
		IsLocked = isLocked;
		IsMeta = isMeta;
	}

	public StyleTileKind Kind { get; }

	public string Name { get; }

	public uint? StyleId { get; }

	public string? Key { get; }

	public string? Accent { get; }

	public string? ThumbnailKey { get; }

	public bool IsFree { get; }

	public bool IsLocked { get; }

	public bool IsMeta { get; }

	public bool IsStyle => Kind == StyleTileKind.Style;

	public bool CanSelect => !IsLocked;

	/// <summary>The store page for this locked style tile; null everywhere else.</summary>
	public string? BuyUrl => IsStyle && IsLocked && !IsFree && Key is { Length: > 0 } && ThumbnailKey is not null
		? StoreLinks.StyleUrl(Key)
		: null;

	/// <summary>
	/// BuyUrl reads only get-only properties, so CanBuy is fixed at construction and needs no
	/// notification.
	/// </summary>
	public bool CanBuy => BuyUrl is not null;

	/// <summary>Offers the sound checkbox.</summary>
	public bool HasSoundToggle => SoundToggleKey.Length > 0 && !IsLocked;

	public bool IsShuffle => Kind == StyleTileKind.Shuffle;

	/// <summary>The detail popup's preview action.</summary>
	public bool ShowsPreview => CanPreview && !IsPreviewing;

	/// <summary>
	/// Renderer tiles and locked tiles never offer button assignment.
	/// </summary>
	public bool CanAssignButtons => Kind != StyleTileKind.Renderer && !IsLocked;

	/// <summary>Styles and tiles that offer button assignment have a menu.</summary>
	public bool HasMenu => IsStyle || OffersButtons;

	public bool HasButtons => Buttons.Count > 0;

	/// <summary>
	/// Style tiles use "s" plus the id, so StyleId 7 gives "s7" and a null id gives "s". Other
	/// kinds use the enum name, so two tiles of the same non-style kind share an identity.
	/// </summary>
	internal string Identity => Kind == StyleTileKind.Style ? $"s{StyleId}" : Kind.ToString();

	[ObservableProperty]
	public partial bool HasSettings { get; set; }

	[ObservableProperty]
	public partial bool CanOpen { get; set; }

	[ObservableProperty]
	public partial string Subtitle { get; set; } = string.Empty;

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasSoundToggle))]
	public partial string SoundToggleKey { get; set; } = string.Empty;

	[ObservableProperty]
	public partial bool SoundOn { get; set; }

	/// <summary>Tints the tile.</summary>
	[ObservableProperty]
	public partial bool IsSelected { get; set; }

	/// <summary>
	/// CanPreview and IsPreviewing both refresh ShowsPreview, which hides the preview action while
	/// a preview runs.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(ShowsPreview))]
	public partial bool CanPreview { get; set; }

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(ShowsPreview))]
	public partial bool IsPreviewing { get; set; }

	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasMenu))]
	public partial bool OffersButtons { get; set; }

	/// <summary>
	/// Starts empty, so HasButtons starts false and updates only when a new list is assigned.
	/// </summary>
	[ObservableProperty]
	[NotifyPropertyChangedFor(nameof(HasButtons))]
	public partial IReadOnlyList<MouseButton> Buttons { get; set; } = [];

	[ObservableProperty]
	public partial bool InShuffle { get; set; }

	[ObservableProperty]
	public partial bool IsShufflePickable { get; set; }

}

/// <summary>One button checkbox.</summary>
public sealed record TileButtonChoice(MouseButton Button, bool IsAssigned);
