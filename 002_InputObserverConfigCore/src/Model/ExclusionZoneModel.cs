/*
 * Holds the editable state of one exclusion zone as observable properties with generated change
 * notifications, a collection of muted buttons, and a pixel rectangle computed from its four edge
 * values. Edge changes also announce Bounds so bound views refresh, and Duplicate yields an
 * independent copy with its own button collection.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.ExclusionZones;
using System.Collections.ObjectModel;

namespace Input.Observer.Config.Core.Model;

/// <summary>One exclusion zone.</summary>
public partial class ExclusionZoneModel : ObservableObject, IConfigNode
{
	[ObservableProperty] private string _description = string.Empty;
	[ObservableProperty] private bool _active = true;
	/// <summary>
	/// The four edges are stored separately and Bounds is rebuilt from them on each read; nothing
	/// here keeps Left below Right or Top below Bottom.
	/// </summary>
	[ObservableProperty] private int _left;
	[ObservableProperty] private int _top;
	[ObservableProperty] private int _right;
	[ObservableProperty] private int _bottom;
	[ObservableProperty] private ExclusionZoneAnchor _anchor;
	[ObservableProperty] private ExclusionZoneEdgePosition _leftMode = ExclusionZoneEdgePosition.FixedEdge;
	[ObservableProperty] private ExclusionZoneEdgePosition _topMode = ExclusionZoneEdgePosition.FixedEdge;
	[ObservableProperty] private ExclusionZoneEdgeSize _widthMode = ExclusionZoneEdgeSize.Fixed;
	[ObservableProperty] private ExclusionZoneEdgeSize _heightMode = ExclusionZoneEdgeSize.Fixed;
	[ObservableProperty] private bool _verticalWheel;
	[ObservableProperty] private bool _horizontalWheel;
	/// <summary>Muted buttons.</summary>
	public ObservableCollection<MouseButton> Buttons { get; } = [];
	/// <summary>Tree children.</summary>
	public System.Collections.Generic.IEnumerable<object> ChildNodes => [Buttons];
	/// <summary>Pixel rectangle.</summary>
	public PixelRect Bounds => PixelRect.FromEdges(Left, Top, Right, Bottom);
	/// <summary>
	/// Bounds has no backing field, so these generated hooks are the only way a change to it gets
	/// announced: each edge change also raises PropertyChanged for Bounds.
	/// </summary>
	partial void OnLeftChanged(int value) => OnPropertyChanged(nameof(Bounds));
	partial void OnTopChanged(int value) => OnPropertyChanged(nameof(Bounds));
	partial void OnRightChanged(int value) => OnPropertyChanged(nameof(Bounds));
	partial void OnBottomChanged(int value) => OnPropertyChanged(nameof(Bounds));
	/// <summary>Replaces all coordinates.</summary>
	public void SetBounds(PixelRect rect)
	{
		// Each assignment raises its own notification plus Bounds, but only when the value
		// differs. Listeners can therefore see up to four Bounds changes, and the middle ones mix
		// new and old edges.
		Left = rect.X;
		Top = rect.Y;
		Right = rect.Right;
		Bottom = rect.Bottom;
	}
	/// <summary>Copies this zone.</summary>
	public ExclusionZoneModel Duplicate()
	{
		var zone = new ExclusionZoneModel { Description = Description, Active = Active, Left = Left, Top = Top, Right = Right, Bottom = Bottom, Anchor = Anchor, LeftMode = LeftMode, TopMode = TopMode, WidthMode = WidthMode, HeightMode = HeightMode, VerticalWheel = VerticalWheel, HorizontalWheel = HorizontalWheel };
		// Buttons is get-only, so the copy's entries are added into its fresh collection; later
		// edits to either zone's list leave the other's alone.
		foreach (var button in Buttons) zone.Buttons.Add(button);
		return zone;
	}
}
