using System.Collections.Generic;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Lists;

/// <summary>
/// Seam-stable carrier for one object-list entry: the data the page's styled item DataTemplate
/// consumes (the seam contract: Title / SubtitleMono / Badges are bindable; SearchText heads the
/// client-search match) plus an opaque page Tag and an optional gesture thumbnail the thumbnail
/// renderer materialises. Filtering and numbering never touch this -- the seam frame stays blind.
/// </summary>
public partial class ObjectListItem : ObservableObject
{
    /// <summary>
    /// The generated Title property raises change notification, so a row can be retitled in place
    /// without rebuilding the layout.
    /// </summary>
    [ObservableProperty]
    private string _title;

    [ObservableProperty]
    private string _subtitleMono;

    /// <summary>
    /// This field is non-null after construction because the constructor swaps in an empty array,
    /// but a later assignment through the setter is not guarded.
    /// </summary>
    [ObservableProperty]
    private IReadOnlyList<string> _badges;

    /// <summary>
    /// IsDisabled only records the flag for display; the layout does not read it, so disabled items
    /// are still filtered, counted and grouped like any other.
    /// </summary>
    [ObservableProperty]
    private bool _isDisabled;

    /// <summary>
    /// SearchText starts empty rather than null so the matcher can read it without a null guard.
    /// </summary>
    [ObservableProperty]
    private string _searchText = string.Empty;

    /// <summary>A themed material-symbol name the page treatment materialises as the entry
    /// thumbnail (e.g. <c>hand_sign</c>) -- a pre-stroked <c>IconSourceBase</c>, resolved by the
    /// shared ThumbnailRenderer. Empty = no icon thumbnail. The shared counterpart of
    /// <see cref="ThumbnailGesture"/>.</summary>
    [ObservableProperty]
    private string _thumbnailIcon = string.Empty;

    /// <summary>A raw Segoe Fluent glyph (e.g. <c>\uE765</c>) the page treatment renders as a glyph
    /// thumbnail for entries with no icon font symbol. Empty = no glyph thumbnail.</summary>
    [ObservableProperty]
    private string _thumbnailGlyph = string.Empty;

    /// <summary>
    /// Optional gesture thumbnail: a themed gesture-diagram definition the page treatment materialises
    /// into an <c>DrawingGroup</c> and renders beside the row -- carried as the un-flattened
    /// definition (its own vector path, independent of row icon metrics) and resolved by the shared
    /// ThumbnailRenderer. Null = no gesture thumbnail.
    /// </summary>
    [ObservableProperty]
    private GestureDefinitionModel _thumbnailGesture;

    /// <summary>
    /// Pre-resolved, UNSTYLED name header for this item's group the page treatment renders above a row
    /// when set (empty = no header): a built-in route group's faint-mono name (Device Details' per-class
    /// sections, fed by the shell's namespace resolve) or a user binding topic's literal name (Event
    /// Viewer lens). The tag header convention, carried end to end -- aligned with Output's group-header
    /// seam generalisation.
    /// </summary>
    [ObservableProperty]
    private string _groupHeader = string.Empty;

    /// <summary>
    /// The collapse identity of <see cref="GroupHeader"/> for the Event Viewer's post-filter
    /// collapse/expand grouping (the host's ObjectListCollapse sets): the topic's pattern (LIVE, so
    /// the grouping stays positional and the identity stable across a live pattern edit) or the
    /// namespace's resolved stable id -- never the re-resolvable header text, so a collapsed state
    /// can't strand when the setting that governed it is disabled. Empty = no group.
    /// </summary>
    [ObservableProperty]
    private string _groupHeaderKey = string.Empty;

    /// <summary>
    /// Pre-resolved OUTER (top-level) group header: one above the inner group, shown once per shared
    /// run (the namespace lens groups by resolved HID page, its inner Model/Linear sections carry
    /// the uniform device name). Empty = no outer level — the single-level behaviour every other
    /// view keeps.
    /// </summary>
    [ObservableProperty]
    private string _outerHeader = string.Empty;

    /// <summary>
    /// The collapse identity of <see cref="OuterHeader"/> (the page catalogue's non-live outer
    /// group key — the resolved page id, never the re-resolvable header text). Empty = no outer
    /// level.
    /// </summary>
    [ObservableProperty]
    private string _outerHeaderKey = string.Empty;

    /// <summary>
    /// Compact tooltip lines summarising what this entry's gesture does — PURE state (the shell
    /// resolves app/function display names before constructing: the Device Details gesture lens's
    /// trigger/action tooltip rendering: one "xN · hold · Ts" line per trigger when triggers vary,
    /// else one line, App → Function Display Name). The page treatment renders non-empty lines
    /// with a tooltip on the row; empty = no tooltip. List-empty convention
    /// <c>System.Array.Empty&lt;string&gt;()</c>.
    /// </summary>
    [ObservableProperty]
    private IReadOnlyList<string> _detailLines = System.Array.Empty<string>();

    /// <summary>
    /// Structured trigger+action strip lines the treatment materialises ABOVE
    /// <see cref="DetailLines"/> in the tooltip — one styled chip row per line (trigger glyph+label
    /// with its spec tooltip, then a divider, then the action chips), the Visual Studio
    /// conditional-breakpoint tooltip's structured composition. Empty = no strip (persistent tooltips,
    /// poll frames).
    /// </summary>
    [ObservableProperty]
    private IReadOnlyList<ObjectListTriggerLine> _triggerLines = System.Array.Empty<ObjectListTriggerLine>();

    /// <summary>
    /// Whether this entry's own Delete is currently meaningful (default true = always enabled). The
    /// gesture lens clears it for an action-less row (nothing to delete), so the treatment renders the
    /// Edit > Delete item disabled rather than inviting a no-op.
    /// </summary>
    [ObservableProperty]
    private bool _canDelete = true;

    /// <summary>
    /// The persisted-profile issue a gesture lens row is flagged with (null = clean) — Device
    /// Details / Gestures tab: the glyph-only warning badge's severity rung
    /// (<c>ConflictSeverity</c>: Warning = amber overlap, Error = red structural). Nullable so the
    /// default leaves the item-DataTemplate bindings (WarningState, mono subtitle) byte-identical
    /// across every other host; the treatment reads two change-gated Boolean flags derived from
    /// this rather than a non-bool binding.
    /// </summary>
    [ObservableProperty]
    private ConflictSeverity? _issueSeverity;

    /// <summary>
    /// Only Title, SubtitleMono, Badges, IsDisabled and Tag are set here; every other property
    /// keeps its field default until the page assigns it after construction.
    /// </summary>
    public ObjectListItem(
        string title,
        string subtitleMono = "",
        IReadOnlyList<string> badges = null,
        bool isDisabled = false,
        object tag = null)
    {
        // Title is stored as given, with no null check, so a null title reaches the bindings
        // unchanged.
        _title = title;
        _subtitleMono = subtitleMono;
        // A null badge list is replaced with a shared empty array, so bindings and enumeration
        // never have to handle a null Badges value.
        _badges = badges ?? System.Array.Empty<string>();
        _isDisabled = isDisabled;
        // Tag has only a getter, so the page state is fixed at construction and cannot be
        // reassigned later.
        Tag = tag;
    }

    /// <summary>Opaque page state (a catalogue descriptor, a binding id, a device key …) the
    /// page's element wiring resolves on select/toggle. Never interpreted by the seam or the layout.</summary>
    public object Tag { get; }
}
