using System.IO;
using System.Globalization;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// The style gallery: every style the chosen renderer offers, as thumbnail
/// tiles grouped by the manifest's categories and led by Classic line, No
/// trail and (where styles are offered) Shuffle. Tiles can be chosen,
/// archived, filtered by name, assigned to draw buttons and added to the
/// shuffle set. Without a style offer, a renderer whose package the manifest
/// describes is offered the manifest's own catalog.
/// </summary>
public sealed partial class StyleGalleryViewModel : ObservableObject
{
  public const string AllCategoryKey = "*all";
  public const string ArchivedCategoryKey = "*archived";

  private const string BasicsKey = "basics";
  private const string MoreKey = "more";
  private const string AutoSectionKey = "auto";
  private const string AutoTodayKey = "auto_today";

  private readonly IPluginService? _plugins;
  private readonly IPluginTextProvider? _text;
  private readonly StyleArchive _archive;
  private readonly StyleCatalogManifest _manifest;
  private readonly IUserRegion? _region;
  private readonly Func<StyleTileViewModel, Task> _choose;
  private readonly AppShellState? _shell;
  private readonly Action<TrailTab>? _showTab;
  private PluginList? _list;
  private StyleList? _styles;
  private PresentationModes? _modes;
  private uint _savedSelection;
  private string _signature = string.Empty;
  private IReadOnlyDictionary<uint, SettingsSection> _soundSections = new Dictionary<uint, SettingsSection>();
  private TrailChoices _choices = TrailChoices.Empty;
  private IReadOnlyList<MouseButton> _drawButtons = Array.Empty<MouseButton>();
  private IReadOnlyList<StyleInfo> _offered = Array.Empty<StyleInfo>();
  private string _autoToday = string.Empty;
  private DateTime _autoTodayRead = DateTime.MinValue;

  public StyleGalleryViewModel(
    IPluginService? plugins,
    IPluginTextProvider? text,
    StyleArchive archive,
    StyleCatalogManifest manifest,
    Func<StyleTileViewModel, Task> choose,
    AppShellState? shell = null,
    Action<TrailTab>? showTab = null,
    IUserRegion? region = null)
  {
    _region = region;
    _plugins = plugins;
    _text = text;
    _archive = archive;
    _manifest = manifest;
    _choose = choose;
    _shell = shell;
    _showTab = showTab;
    // The archive keeps this handler, and so this instance, alive until Detach unsubscribes it.
    _archive.Changed += OnArchiveChanged;
  }

  public void Detach()
  {
    _archive.Changed -= OnArchiveChanged;
  }

  private void OnArchiveChanged(object? sender, EventArgs e)
  {
    Rebuild();
  }

  public ObservableCollection<StyleGalleryGroup> Groups { get; } = new();

  /// <summary>
  /// The sidebar tab being shown.
  /// </summary>
  [ObservableProperty]
  [NotifyPropertyChangedFor(nameof(IsArchivedTabSelected))]
  private string? _selectedCategoryKey;

  [ObservableProperty]
  private string _filter = string.Empty;

  [ObservableProperty]
  private bool _hasNoMatches;

  [ObservableProperty]
  private string _notice = string.Empty;

  [ObservableProperty]
  private string _purchaseNotice = string.Empty;

  [ObservableProperty]
  private bool _purchaseNoticeIsProblem;

  [ObservableProperty]
  private StyleTileViewModel? _selected;

  // The last real tab browsed, and the tab left when a filter began (restored
  // when the filter is cleared, if it still exists).
  private string? _lastCategoryKey;
  private string? _categoryBeforeFilter;
  partial void OnSelectedCategoryKeyChanged(string? value)
  {
    // Only real categories are remembered, never All Styles or Archived.
    if (value is not null and not AllCategoryKey and not ArchivedCategoryKey)
      _lastCategoryKey = value;

    // Choosing a real tab clears the filter, and with it the stashed tab.
    if (value != AllCategoryKey && Filter.Length > 0)
    {
      _categoryBeforeFilter = null;
      Filter = string.Empty;
    }

    RefreshVisible();
  }

  partial void OnFilterChanged(string value)
  {
    // A null filter reads as empty.
    value ??= string.Empty;

    // Whitespace-only text counts as no filter, so typing spaces never jumps to All Styles or
    // stashes a tab.
    if (value.Trim().Length > 0)
    {
      // Searching shows the all-styles view.
      if (SelectedCategoryKey != AllCategoryKey)
      {
        // Stash first, then switch. Setting the tab runs OnSelectedCategoryKeyChanged, which
        // refreshes the grid, so the return below avoids a second refresh.
        _categoryBeforeFilter = SelectedCategoryKey;
        SelectedCategoryKey = AllCategoryKey;
        return;
      }
    }
    else
    {
      string? before = _categoryBeforeFilter;
      if (before is not null)
      {
        _categoryBeforeFilter = null;
        // Snap back to the remembered tab only if it still exists; otherwise
        // this is a plain filter clear.
        if (Categories.Any(c => c.Key == before))
        {
          SelectedCategoryKey = before;
          return;
        }
      }
    }

    RefreshVisible();
  }

  public ObservableCollection<StyleTileViewModel> ArchivedTiles { get; } = new();

  /// <summary>
  /// The tiles for the live strip: every selected tile and every tile wearing
  /// a draw button, with the basics first.
  /// </summary>
  public ObservableCollection<StyleTileViewModel> ActiveTiles { get; } = new();

  /// <summary>
  /// Sidebar entries: every group past the basics, then All Styles, then
  /// Archived when any tile is archived.
  /// </summary>
  public ObservableCollection<StyleGalleryCategory> Categories { get; } = new();

  /// <summary>
  /// What the grid shows: the selected category, every category (All Styles),
  /// the Archived tab, or the groups whose tiles match the filter.
  /// </summary>
  public ObservableCollection<StyleGalleryGroup> VisibleGroups { get; } = new();

  private void RefreshActiveTiles()
  {
    // The basics group is always listed in full. Other tiles, archived ones included, join only
    // when selected or wearing a draw button. For example, a selected style plus one with a button
    // assigned gives the basics followed by those two.
    List<StyleTileViewModel> fresh = [..
      (Groups.FirstOrDefault()?.Tiles ?? [])  // basics always lead
      .Concat(Groups.Skip(1).SelectMany(g => g.Tiles).Concat(ArchivedTiles)
        .Where(t => t.IsSelected || t.HasButtons))];
    // The collection is refilled only on a real change, so the bound strip doesn't flicker on
    // every rebuild.
    if (!fresh.SequenceEqual(ActiveTiles))
    {
      ActiveTiles.Clear();
      foreach (StyleTileViewModel t in fresh)
        ActiveTiles.Add(t);
    }
  }

  public string? RememberedCategoryKey
  {
    get => _lastCategoryKey;
    set
    {
      // All Styles and Archived are never remembered; only a real category is kept for later.
      _lastCategoryKey = value is AllCategoryKey or ArchivedCategoryKey ? null : value;
      // The tab is applied now only when the sidebar exists, lists the key and no search is
      // running. Otherwise the key waits for RefreshCategories to pick it up.
      if (Categories.Count > 0 && _lastCategoryKey is { } key
          && Categories.Any(c => c.Key == key) && Filter.Length == 0)
        SelectedCategoryKey = key;
    }
  }

  private void RefreshCategories()
  {
    // Groups[0] is always the basics group, which is never a sidebar entry. All Styles appears
    // only when at least one real category exists.
    List<StyleGalleryCategory> listed = [..Groups.Skip(1).Select(g => new StyleGalleryCategory(g.Key, g.Title))];
    if (listed.Count > 0)
      listed.Add(new StyleGalleryCategory(AllCategoryKey, _text?.StyleCategory(AllCategoryKey) ?? AllCategoryKey));
    if (HasArchived)
      listed.Add(new StyleGalleryCategory(ArchivedCategoryKey, _text?.StyleCategory(ArchivedCategoryKey) ?? ArchivedCategoryKey));
    if (!listed.SequenceEqual(Categories))
    {
      Categories.Clear();
      foreach (StyleGalleryCategory c in listed)
        Categories.Add(c);
    }
    string? selected = SelectedCategoryKey;
    // A missing or vanished tab falls back to the remembered tab, then the first real category,
    // then whatever entry is first (All or Archived). With an empty sidebar the tab becomes null.
    if (selected is null || !Categories.Any(c => c.Key == selected))
      selected = Categories.FirstOrDefault(c => c.Key == _lastCategoryKey)?.Key
        ?? Categories.FirstOrDefault(c => c.Key is not AllCategoryKey and not ArchivedCategoryKey)?.Key
        ?? Categories.FirstOrDefault()?.Key;

    // Changing the key refreshes through its change handler. An unchanged key still needs the grid
    // refreshed because the groups may have been rebuilt.
    if (selected != SelectedCategoryKey)
      SelectedCategoryKey = selected;  // The setter rebuilds the visible grid.
    else
      RefreshVisible();
  }

  private void RefreshVisible()
  {
    List<StyleGalleryGroup> categories = [.. Groups.Skip(1)];
    string query = Filter.Trim();
    // The filter searches every category and the archived tiles, not just
    // the current tab.
    List<StyleGalleryGroup> next;
    if (query.Length > 0)
    {
      // Ignore case, width and diacritics.
      CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
      // Each category keeps only its matching tiles, the archived matches follow as their own
      // titled group, and groups left empty are dropped.
      next = [..categories
        .Select(g => g with
        {
          Tiles = [..g.Tiles.Where(t => compare.IndexOf(
            t.Name, query, CompareOptions.IgnoreNonSpace
              | CompareOptions.IgnoreWidth | CompareOptions.IgnoreCase) >= 0)],
          ShowTitle = true,
        }).Append(new StyleGalleryGroup(
          _text?.StyleCategory(ArchivedCategoryKey) ?? ArchivedCategoryKey,
          [..ArchivedTiles.Where(t => compare.IndexOf(
            t.Name, query, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace
              | CompareOptions.IgnoreWidth) >= 0)],
          ArchivedCategoryKey, true)).Where(g => g.Tiles.Count > 0)];
    }
    else
    {
      next = SelectedCategoryKey switch
      {
        null => [],
        AllCategoryKey => [..categories.Select(g => g with { ShowTitle = true })],
        ArchivedCategoryKey => [new StyleGalleryGroup(
          _text?.StyleCategory(ArchivedCategoryKey) ?? ArchivedCategoryKey, [..ArchivedTiles], ArchivedCategoryKey, false)],
        _ => [..categories
          .Where(g => g.Key == SelectedCategoryKey)
          .Select(g => g with { ShowTitle = false })],
      };
    }

    // HasNoMatches is set only while searching; an empty tab is not reported as "no matches".
    HasNoMatches = query.Length > 0 && next.Count == 0;
    if (!next.SequenceEqual(VisibleGroups, GroupComparer.Instance))
    {
      VisibleGroups.Clear();
      foreach (StyleGalleryGroup g in next)
        VisibleGroups.Add(g);
    }
  }
  /// <summary>
  /// Render equality - key, title, title visibility and tiles in order - so an
  /// unchanged grid is not cleared and refilled.
  /// </summary>
  private sealed class GroupComparer : IEqualityComparer<StyleGalleryGroup>
  {
    public static readonly GroupComparer Instance = new();

    public bool Equals(StyleGalleryGroup? x, StyleGalleryGroup? y) =>
      x is not null && y is not null && x.Key == y.Key && x.Title == y.Title
      && x.ShowTitle == y.ShowTitle && x.Tiles.SequenceEqual(y.Tiles);

    /// <summary>
    /// Hashing by key alone agrees with Equals, since equal groups always share a key.
    /// </summary>
    public int GetHashCode(StyleGalleryGroup obj) => obj.Key.GetHashCode(StringComparison.Ordinal);
  }

  public bool HasArchived => ArchivedTiles.Count > 0;

  public bool IsArchivedTabSelected => SelectedCategoryKey == ArchivedCategoryKey;

  /// <summary>
  /// The null-forgiving access holds because DescribedByManifest is only true when _list and its
  /// renderer exist.
  /// </summary>
  public bool CanAddPurchase => _plugins is not null && DescribedByManifest
    && (_list!.Renderer!.KnownClaims & 128u) != 0;

  /// <summary>
  /// A line about a renderer that draws no styles; empty when no renderer is
  /// chosen or it does draw styles.
  /// </summary>
  public string? RendererNote
  {
    get
    {
      PluginInfo? renderer = _list?.Renderer;
      if (renderer is null || (renderer.KnownClaims & (uint)PluginCapability.Styles) != 0)
        return string.Empty;
      return _text?.RendererOffersNoStyles(renderer.DisplayName, DescribedByManifest)
        ?? string.Empty;
    }
  }

  /// <summary>
  /// True when the chosen renderer can demo its styles.
  /// </summary>
  public bool CanDemo
  {
    get
    {
      PluginInfo? renderer = _list?.Renderer;
      return renderer is not null
        && (renderer.KnownClaims & 129u) == 129u;
    }
  }

  /// <summary>
  /// True when the chosen renderer hosts its own settings sections.
  /// </summary>
  public bool RendererHostsSettings
  {
    get
    {
      PluginInfo? renderer = _list?.Renderer;
      return renderer is not null && (renderer.KnownClaims & (uint)PluginCapability.HostedSettings) != 0;
    }
  }

  public string DisplayName(StyleInfo style) => DisplayName(style.Key, style.Name);

  /// <summary>
  /// When there is no catalog caption, an empty reported name falls back to the key. For example,
  /// key "k" with name "" shows as "k".
  /// </summary>
  private string DisplayName(string key, string reported)
  {
    // The managed catalog's name when it has one; otherwise the package's
    // reported name, and the key as the last resort.
    return (DescribedByManifest ? _text?.StyleName(key) : null) is { } caption
      ? caption
      : reported.Length > 0 ? reported : key;
  }

  /// <summary>
  /// False for a renderer whose package the manifest doesn't describe: its
  /// reported names are used as they come.
  /// </summary>
  private bool DescribedByManifest => _list?.Renderer is { } r && _manifest.Describes(r.ExePath);

  /// <summary>
  /// A drawing renderer whose style offer didn't arrive is still offered the
  /// manifest's styles when the manifest describes its package.
  /// </summary>
  private bool OffersManifestStyles => _styles is null && DescribedByManifest && (_list!.Renderer!.KnownClaims & (uint)PluginCapability.Styles) != 0;

  public void Update(
    PluginList list,
    StyleList? styles,
    PresentationModes modes,
    uint savedSelection = 0,
    TrailChoices? choices = null,
    IReadOnlyList<MouseButton>? drawButtons = null)
  {
    _list = list;
    _styles = styles;
    _modes = modes;
    _savedSelection = savedSelection;
    _choices = choices ?? TrailChoices.Empty;
    _drawButtons = drawButtons ?? Array.Empty<MouseButton>();
    Rebuild();
    OnPropertyChanged(nameof(CanAddPurchase));
    OnPropertyChanged(nameof(HasButtonChoices));
  }

  public bool HasButtonChoices => _drawButtons.Count >= 2;

  public async Task AddStylePurchaseAsync(string path)
  {
    if (_plugins is null)
      return;
    byte[] bytes;
    try
    {
      FileInfo info = new(path);
      // A missing file, an empty file or one over 1304 bytes is refused without being read.
      if (!info.Exists || info.Length is 0 or > 1304)
      {
        ShowPurchaseNotice(_text?.StylePurchase(StylePurchaseOutcome.NotAPurchase, []) ?? "NotAPurchase", problem: true);
        return;
      }
      bytes = await File.ReadAllBytesAsync(path);
    }
    catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or ArgumentException or NotSupportedException)
    {
      // Shared drives, placeholders, and bad exports all read as "can't see
      // what's in that file" - one sentence, not a stack trace.
      ShowPurchaseNotice(_text?.StylePurchaseUnreadable(ex.Message) ?? ex.Message, problem: true);
      return;
    }
    try
    {
      StylePurchaseResult result = await _plugins.AddStylePurchaseAsync(bytes);
      List<string> names = [..result.StyleIds.Select(StyleNameFor)];
      ShowPurchaseNotice(_text?.StylePurchase(result.Outcome, names) ?? result.Outcome.ToString(),
        problem: result.Outcome is not (StylePurchaseOutcome.Saved or
          StylePurchaseOutcome.AlreadyAdded));
    }
    catch (Exception ex)
    {
      ShowPurchaseNotice(_text?.ConnectError(ex.Message) ?? ex.Message, problem: true);
    }
  }

  /// <summary>
  /// The intake's verdict; it stays until the next drop rewrites it.
  /// </summary>
  private void ShowPurchaseNotice(string text, bool problem)
  {
    PurchaseNoticeIsProblem = problem;
    PurchaseNotice = text;
  }

  private string StyleNameFor(uint id)
  {
    // The name is looked up in the live offer first, then the manifest, and the raw id is the last
    // resort.
    return _styles?.Styles.FirstOrDefault(s => s.Id == id) is { } style
      ? DisplayName(style)
      : _manifest.Styles.FirstOrDefault(s => s.Id == id) is { } entry
        ? _text?.StyleName(entry.Key) ?? entry.Key
        : id.ToString(CultureInfo.CurrentCulture);
  }

  /// <summary>
  /// True while the chosen selection is shuffle.
  /// </summary>
  private bool SelectionIsShuffle => _styles?.IsShuffle ?? _savedSelection == uint.MaxValue;

  private void Rebuild()
  {
    if (_list is not { } list || _modes is not { } modes)
      return;
    PluginInfo? renderer = list.Renderer;
    // Forgetting which renderer's sections were read forces a fresh read once a healthy renderer
    // is back.
    if (renderer is null || !renderer.CurrentlyHealthy)
      _soundSectionsFor = null;
    // Only ids of styles actually on offer (or in the manifest when no offer came) are checked
    // against the archive.
    uint[] archivedIds = renderer is null
      ? []
      : [.. (_styles?.Styles.Select(s => s.Id) ?? _manifest.Styles.Select(s => s.Id))
        .Where(id => _archive.IsArchived(renderer.Id, id))];

    // The tiles are rebuilt only when something they show has changed.
    string signature = string.Join("|",
      renderer?.Id,
      renderer?.ExePath,
      CanDemo,
      RendererHostsSettings,
      OffersManifestStyles,
      _styles is null ? "-" : string.Join(",", _styles.Styles.Select(s => $"{s.Id}:{(ushort)s.Flags}:{s.Key}:{s.Name}")),
      string.Join(",", archivedIds));
    if (signature != _signature)
    {
      _signature = signature;
      BuildTiles(renderer, archivedIds);
    }

    // These strings must match StyleTileViewModel.Identity exactly, since selection is matched by
    // string equality. A null identity (a manifest offer with no saved selection) selects no tile.
    string? identity = modes.Trail switch
    {
      PresentationOwner.Disabled => "None",
      PresentationOwner.Plugin when renderer is not null && SelectionIsShuffle => "Shuffle",
      PresentationOwner.Plugin when renderer is not null => _styles?.Effective is { } effective
        ? $"s{effective.Id}"
        : OffersManifestStyles
          ? _savedSelection != 0 ? $"s{_savedSelection}" : null
          : "Renderer",
      _ => "ClassicLine",
    };
    StyleTileViewModel? selected = null;
    foreach (StyleTileViewModel tile in AllTiles())
    {
      tile.IsSelected = tile.Identity == identity;
      if (tile.IsSelected)
        selected = tile;
    }
    Selected = selected;
    ApplyPreview();
    ApplyChoices();
    ApplySoundSections();
    RefreshCategories();
    // The read is fire-and-forget; ReadSoundSectionsAsync drops overlapping calls. It repeats when
    // the renderer changes or the day rolls over, because the auto style's caption is per day.
    if (renderer is not null && renderer.CurrentlyHealthy && RendererHostsSettings
        && (_soundSectionsFor != renderer.Id || _autoTodayRead != DateTime.Today))
      _ = ReadSoundSectionsAsync(renderer.Id);
  }

  /// <summary>
  /// True while the Shuffle picker is open.
  /// </summary>
  [ObservableProperty]
  private bool _isPickingShuffle;

  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(PickEveryShuffleStyleCommand))]
  private bool _shuffleHasSet;

  [ObservableProperty]
  private string _shufflePicks = string.Empty;

  partial void OnIsPickingShuffleChanged(bool value) => ApplyChoices();

  public bool IsPreviewActive => PreviewPluginId is not null && PreviewPluginId == _list?.Renderer?.Id;

  private void ApplyPreview()
  {
    // Previews need the plugin service and a renderer that is Healthy or NotInUse and has one of
    // the claim bits in 7.
    bool enabled = _plugins is not null && _list?.Renderer is { Status: PluginStatus.Healthy or PluginStatus.NotInUse } renderer
      && (renderer.KnownClaims & (uint)PluginCapabilities.Previewable) != 0;
    bool active = IsPreviewActive;
    bool anyPreviewing = false;
    foreach (StyleTileViewModel tile in AllTiles())
    {
      bool previewable = tile.IsSelected && tile.Kind is not (StyleTileKind.ClassicLine or StyleTileKind.None);
      tile.CanPreview = enabled && previewable;
      tile.IsPreviewing = active && previewable;
      anyPreviewing |= tile.IsPreviewing;
    }
    // A preview running with no previewable selected tile is stopped.
    if (active && !anyPreviewing)
      _ = StopPreviewAsync();
  }

  /// <summary>
  /// Starts the renderer's live preview of the selected style. No-op while a
  /// start is in flight or when the selected tile can't be previewed.
  /// </summary>
  [RelayCommand]
  private async Task StartPreviewAsync()
  {
    // This flag drops a second start that arrives while the first is still awaiting.
    if (_plugins is null || _startingPreview)
      return;
    PluginInfo? renderer = _list?.Renderer;
    if (renderer is null || Selected is not { } tile || !tile.CanPreview)
      return;

    _startingPreview = true;
    try
    {
      PluginPreviewStartOutcome outcome = await _plugins.StartPreviewAsync(renderer.Id);
      Notice = outcome is PluginPreviewStartOutcome.Ok
        ? string.Empty
        : _text?.PreviewFailure(outcome) ?? outcome.ToString();
    }
    catch (Exception ex)
    {
      Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
    }
    finally
    {
      _startingPreview = false;
    }
    // The renderer may have stopped the preview itself while the start above
    // was in flight.
    await RefreshPreviewStateAsync();
  }

  private bool _startingPreview;

  [RelayCommand]
  public async Task StopPreviewAsync()
  {
    if (_plugins is null)
      return;
    try
    {
      await _plugins.StopPreviewAsync();
      PreviewPluginId = null;
    }
    catch (Exception ex)
    {
      Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
    }
  }

  /// <summary>
  /// Re-reads who (if anyone) is previewing - the renderer can stop its own
  /// preview, a change no action here initiated.
  /// </summary>
  public async Task RefreshPreviewStateAsync()
  {
    if (_plugins is null)
      return;
    try
    {
      string? id = await _plugins.GetPreviewPluginIdAsync();
      PreviewPluginId = string.IsNullOrEmpty(id) ? null : id;
    }
    catch (Exception)
    {
    }
  }

  [ObservableProperty]
  [NotifyPropertyChangedFor(nameof(IsPreviewActive))]
  private string? _previewPluginId;

  private async Task ReadAutoTodayAsync(HostedSettingsClient client, IReadOnlyList<SettingsSection> sections)
  {
    // The day is stamped before the await, so a failed read is not retried until the renderer or
    // the day changes.
    _autoTodayRead = DateTime.Today;
    if (!sections.Any(s => s.Key == AutoSectionKey))
    {
      _autoToday = string.Empty;
      return;
    }
    HostedSettingsReply reply = await client.ReadSectionAsync(AutoSectionKey);
    // The tile shows today only when the renderer reported one - anything else
    // (a missing field, a hand-broken choice) reads as no line.
    SettingField? field = reply.Succeeded
      ? reply.FieldList.FirstOrDefault(f => f.Key == AutoTodayKey && f.ReadOnly
        && f.Kind == SettingKind.Choice)
      : null;
    string? today = field?.Value?.Text;
    if (today is not { Length: > 0 })
    {
      _autoToday = string.Empty;
      return;
    }
    // Shipped styles read as their tile's own name, community styles as
    // whatever label the renderer itself offered for the value.
    string caption = (DescribedByManifest ? _text?.StyleName(today) : null)
      ?? field!.Choices.FirstOrDefault(c => c.Value == today)?.Label ?? today;
    _autoToday = _text?.AutoToday(caption) ?? caption;
  }

  /// <summary>
  /// The renderer whose per-style sections were last read. Re-read when the
  /// renderer or the day behind an auto style's caption changes.
  /// </summary>
  private string? _soundSectionsFor;

  private async Task ReadSoundSectionsAsync(string rendererId)
  {
    if (_plugins is null || _readingSoundSections)
      return;
    _readingSoundSections = true;
    try
    {
      HostedSettingsClient client = new(_plugins, rendererId);
      HostedSettingsReply reply = await client.ListSectionsAsync();
      if (!reply.Succeeded)
        return;
      // A renderer swap while the read was in flight isn't this renderer's
      // answer - its sections would wear the new renderer's rows.
      if (_list?.Renderer?.Id != rendererId)
        return;
      // Sections with no style id or no toggle key are skipped. When several sections share a
      // style, the first one wins.
      _soundSections = reply.SectionList
        .Where(s => s.StyleId is not 0 && s.SoundToggleKey.Length > 0)
        .GroupBy(s => s.StyleId).ToDictionary(g => g.Key, g => g.First());
      _soundSectionsFor = rendererId;
      await ReadAutoTodayAsync(client, reply.SectionList);
      ApplySoundSections();
    }
    catch (Exception)
    {
      // No sound line, no captions - an unreadable renderer keeps its tiles
      // as they are.
    }
    finally
    {
      _readingSoundSections = false;
    }
  }

  private bool _readingSoundSections;

  private void ApplySoundSections()
  {
    foreach (StyleTileViewModel tile in AllTiles())
    {
      // Metas open their renderer's shared sections, styles only their own.
      tile.HasSettings = RendererHostsSettings && tile is { IsStyle: true, IsMeta: false };
      tile.Subtitle = tile is { IsMeta: true, Key: AutoSectionKey } ? _autoToday : string.Empty;
      tile.CanOpen = tile.Kind switch
      {
        StyleTileKind.ClassicLine => _showTab is not null,
        StyleTileKind.Shuffle => true,
        StyleTileKind.Style => tile.IsMeta && RendererHostsSettings || tile.HasSettings,
        _ => false,
      };
      if (tile.StyleId is { } styleId && _soundSections.TryGetValue(styleId, out SettingsSection? section))
      {
        tile.SoundToggleKey = section.SoundToggleKey;
        tile.SoundOn = section.SoundOn;
        // Skipping past the reset keeps the toggle key just assigned.
        continue;
      }
      tile.SoundToggleKey = string.Empty;
    }
  }

  partial void OnPreviewPluginIdChanged(string? value) => ApplyPreview();

  [RelayCommand]
  private async Task ToggleSoundAsync(StyleTileViewModel tile)
  {
    if (_plugins is null || _list?.Renderer is not { } renderer || !tile.HasSoundToggle
      || tile.StyleId is not { } id)
      return;
    bool on = !tile.SoundOn;
    try
    {
      HostedSettingsReply reply = await new HostedSettingsClient(_plugins, renderer.Id)
        .SetAsync(tile.SoundToggleKey, SettingValue.Of(on));
      if (!reply.Succeeded)
      {
        Notice = _text?.SettingsFailure(reply.Outcome, reply.Status) ?? reply.Status.ToString();
        return;
      }
      Notice = string.Empty;
      // Every tile of the style wears the value the renderer accepted.
      OnSoundToggled(id, reply.Value?.Bool ?? on);
    }
    catch (Exception ex)
    {
      Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
    }
  }

  /// <summary>
  /// The tile's open gesture: Classic line shows the Options tab, Shuffle
  /// opens the picker on the Gallery tab, and a style opens its settings (a
  /// meta its renderer's shared sections).
  /// </summary>
  [RelayCommand]
  private async Task OpenAsync(StyleTileViewModel tile)
  {
    if (!tile.CanOpen)
      return;
    switch (tile.Kind)
    {
      case StyleTileKind.ClassicLine:
        _showTab?.Invoke(TrailTab.Options);
        break;
      case StyleTileKind.Shuffle:
        IsPickingShuffle = true;
        _showTab?.Invoke(TrailTab.Gallery);
        break;
      case StyleTileKind.Style:
        if (tile.IsMeta)
        {
          OpenSharedSettings(tile.Key);
          break;
        }
        await OpenSettingsAsync(tile);
        break;
    }
  }

  /// <summary>
  /// Opens one style's own settings window (the renderer's sections filtered
  /// to it), with the tile's thumbnail, demo and choose wired in.
  /// </summary>
  [RelayCommand]
  private async Task OpenSettingsAsync(StyleTileViewModel tile)
  {
    if (_plugins is null || _list?.Renderer is not { } renderer || !tile.HasSettings
      || tile.StyleId is not { } id)
      return;
    string identity = tile.Identity;  // Captured: the check must name THIS tile even across a Rebuild mid-choose.
    StyleView view = new(id, tile.ThumbnailKey, CanDemo, StyleDemo.WholeStyleParts(renderer), tile.IsLocked, tile.BuyUrl,
      tile.IsSelected, async () =>
      {
        await _choose(tile);
        // True only if this same tile, by identity, ended up selected after choosing.
        return Selected?.Identity == identity;
      });
    HostedSettingsViewModel window = new(_plugins, _text, renderer.Id, tile.Name,
      s => s.StyleId == id, view, null, _shell);
    window.SoundToggled += (_, change) => OnSoundToggled(change.Item1, change.Item2);
    SettingsRequested?.Invoke(this, window);
  }

  /// <summary>
  /// Opens the renderer's own sections without a style id - the metas'
  /// settings - optionally focused on one section. False when there is
  /// nothing to open.
  /// </summary>
  public bool OpenSharedSettings(string? sectionKey = null)
  {
    if (_plugins is null || _list?.Renderer is not { } renderer || !RendererHostsSettings)
      return false;
    SettingsRequested?.Invoke(
      this,
      new HostedSettingsViewModel(_plugins, _text, renderer.Id, renderer.DisplayName,
        s => s.StyleId == 0, null, sectionKey, null));
    return true;
  }

  /// <summary>
  /// Records an accepted sound flip and shows it on every tile of that style.
  /// </summary>
  private void OnSoundToggled(uint styleId, bool on)
  {
    if (_soundSections.TryGetValue(styleId, out SettingsSection? section))
      _soundSections = new Dictionary<uint, SettingsSection>(_soundSections) { [styleId] = section with { SoundOn = on } };
    foreach (StyleTileViewModel tile in AllTiles().Where(t => t.StyleId == styleId))
      tile.SoundOn = on;
  }

  public event EventHandler<HostedSettingsViewModel>? SettingsRequested;

  /// <summary>
  /// Every tile, the archived ones included.
  /// </summary>
  private IEnumerable<StyleTileViewModel> AllTiles() => Groups.SelectMany(g => g.Tiles).Concat(ArchivedTiles);

  private string? IdentityFor(ButtonStyle style) => style.Trail switch
  {
    ButtonTrail.Classic => "ClassicLine",
    ButtonTrail.None => "None",
    ButtonTrail.Style when style.RendererId == _list?.Renderer?.Id => style.StyleId == uint.MaxValue
      ? "Shuffle"
      : $"s{style.StyleId}",
    _ => null,  // A different renderer's style matches no tile here.
  };

  /// <summary>
  /// The candidates come from the live offer; an empty shuffle set yields the whole pool.
  /// </summary>
  private HashSet<uint> ShuffleCandidateIds() => new StyleList(_offered, 0).ShuffleCandidates(_choices.ShuffleSet).Select(s => s.Id).ToHashSet();
  private void ApplyChoices()
  {
    HashSet<uint> candidates = ShuffleCandidateIds();

    // Button badges are shown only when at least two draw buttons exist. Choices for buttons not
    // on offer are ignored.
    List<ButtonStyle> drawn = HasButtonChoices
      ? [.. _choices.Buttons.Where(b => _drawButtons.Contains(b.Button))]
      : [];
    foreach (StyleTileViewModel tile in AllTiles())
    {
      // Sorted so the comparison with tile.Buttons is order-stable; the property is set only when
      // it changes.
      List<MouseButton> wears = [.. drawn
        .Where(b => IdentityFor(b) == tile.Identity)
        .Select(b => b.Button)
        .OrderBy(b => b)];
      if (!wears.SequenceEqual(tile.Buttons))
        tile.Buttons = wears;

      tile.OffersButtons = tile.CanAssignButtons && HasButtonChoices;
      tile.InShuffle = tile.StyleId is { } pick && candidates.Contains(pick);
      tile.IsShufflePickable = IsPickingShuffle && tile is { IsStyle: true, IsLocked: false };
    }

    // "Shuffle: X of Y" counts every unlocked style in the library once.
    IEnumerable<IGrouping<uint?, StyleTileViewModel>> libraryStyles = [.. AllTiles()
      .Where(t => t.IsStyle && !t.IsLocked)
      .GroupBy(t => t.StyleId)];
    ShuffleHasSet = _choices.ShuffleSet.Count > 0;
    ShufflePicks = _text?.ShufflePicks(!ShuffleHasSet,
      libraryStyles.Count(g => g.First().InShuffle),
      libraryStyles.Count()) ?? string.Empty;
    RefreshActiveTiles();
  }

  /// <summary>
  /// Each draw button on offer and whether it currently wears this tile's
  /// style; empty when the tile offers no buttons.
  /// </summary>
  public IReadOnlyList<TileButtonChoice> ButtonChoices(StyleTileViewModel tile)
  {
    return tile.OffersButtons
      ? [.. _drawButtons
        .OrderBy(b => b)
        .Select(b => new TileButtonChoice(b,
          _choices.For(b) is { } mine && IdentityFor(mine) == tile.Identity))]
      : [];
  }

  public async Task ToggleButtonAsync(StyleTileViewModel tile, MouseButton button)
  {
    if (_plugins is null || !tile.OffersButtons || !_drawButtons.Contains(button))
      return;
    bool already = _choices.For(button) is { } mine && IdentityFor(mine) == tile.Identity;
    PluginInfo? renderer = _list?.Renderer;
    // Clicking a button the tile already wears returns it to Inherit. Shuffle is sent as style id
    // uint.MaxValue.
    var (trail, id) = already ? (ButtonTrail.Inherit, 0u) : tile.Kind switch
    {
      StyleTileKind.ClassicLine => (ButtonTrail.Classic, 0u),
      StyleTileKind.None => (ButtonTrail.None, 0u),
      StyleTileKind.Shuffle => (ButtonTrail.Style, uint.MaxValue),
      _ => (ButtonTrail.Style, tile.StyleId ?? 0u),
    };
    // A style assignment needs a renderer and a real style id; a tile without a StyleId maps to 0
    // and is dropped.
    if (trail == ButtonTrail.Style && (renderer is null || id == 0))
      return;
    try
    {
      // Only style trails carry a renderer id; the others send an empty one.
      bool ok = await _plugins.SetButtonStyleAsync(button, trail, trail == ButtonTrail.Style ? renderer!.Id : string.Empty, id);
      Notice = ok ? string.Empty : _text?.ChangeRefused() ?? string.Empty;
      // The choices are reloaded even after a refusal, so the tiles show what the service actually
      // holds.
      await ReloadChoicesAsync();
    }
    catch (Exception ex)
    {
      Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
    }
  }

  [RelayCommand]
  private void ToggleShufflePicking() => IsPickingShuffle = !IsPickingShuffle;

  /// <summary>
  /// Finishes the Shuffle picker - exits the mode and shows the In use tab.
  /// </summary>
  [RelayCommand]
  private void FinishShufflePicking()
  {
    IsPickingShuffle = false;
    _showTab?.Invoke(TrailTab.InUse);
  }

  [RelayCommand(CanExecute = nameof(ShuffleHasSet))]
  private async Task PickEveryShuffleStyleAsync()
  {
    if (_plugins is null || _list?.Renderer is not { } renderer)
      return;
    try
    {
      bool ok = await _plugins.SetShuffleStylesAsync(renderer.Id, []);
      Notice = ok ? string.Empty : _text?.ChangeRefused() ?? string.Empty;
      await ReloadChoicesAsync();
    }
    catch (Exception ex)
    {
      Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
    }
  }

  /// <summary>
  /// Flips one style's shuffle membership. Clearing the last candidate would
  /// revert to the full pool, so the click snaps the checkbox back instead.
  /// A set equal to every offered style is sent as the empty list.
  /// </summary>
  [RelayCommand]
  private async Task ToggleInShuffleAsync(StyleTileViewModel tile)
  {
    if (_plugins is null || _list?.Renderer is not { } renderer || tile.StyleId is not { } id
      || !tile.IsStyle || tile.IsLocked)
      return;
    HashSet<uint> set = ShuffleCandidateIds();
    // Remove-or-add toggles membership. Emptying the set is refused because an empty set means
    // every style.
    if (!set.Remove(id))
      set.Add(id);
    else if (set.Count == 0)
    {
      tile.InShuffle = true;  // Revert the checkbox the binding already flipped.
      return;
    }
    // An empty set yields the full offered pool, so it serves as the comparison for "every style
    // picked".
    HashSet<uint> offered = new StyleList(_offered, 0).ShuffleCandidates([]).Select(s => s.Id).ToHashSet();
    // Ids are sent in the offer's order, not the order they were picked.
    List<uint> ids = set.SetEquals(offered) ? [] : [.. _offered.Where(s => set.Contains(s.Id)).Select(s => s.Id)];
    try
    {
      bool ok = await _plugins.SetShuffleStylesAsync(renderer.Id, ids);
      Notice = ok ? string.Empty : _text?.ChangeRefused() ?? string.Empty;
      await ReloadChoicesAsync();
    }
    catch (Exception ex)
    {
      Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
    }
  }

  /// <summary>
  /// Re-reads the trail choices after a change, so the tiles show what the
  /// service accepted.
  /// </summary>
  private async Task ReloadChoicesAsync()
  {
    if (_plugins is null)
      return;
    // With no renderer, an empty id is sent.
    _choices = await _plugins.GetTrailChoicesAsync(_list?.Renderer?.Id ?? string.Empty);
    ApplyChoices();
  }

  private void BuildTiles(PluginInfo? renderer, IReadOnlyCollection<uint> archivedIds)
  {
    List<StyleTileViewModel> basics =
    [
      new StyleTileViewModel(StyleTileKind.ClassicLine, Label(PresentationOwner.Internal)),
      new StyleTileViewModel(StyleTileKind.None, Label(PresentationOwner.Disabled)),
    ];
    List<StyleGalleryGroup> groups = [];
    List<StyleTileViewModel> archived = [];
    bool describedByManifest = DescribedByManifest;
    IReadOnlyList<StyleInfo>? offered = _styles?.Styles;
    if (offered is null && renderer is not null && OffersManifestStyles)
    {
      // No offer arrived: fall back to the manifest's own catalog, minus the
      // styles hidden in the user's region.
      string region = _region?.Code ?? string.Empty;
      // The current selection stays offered even where its region hides it.
      offered = [.. _manifest.Styles.Where(s => s.Id == _savedSelection || !s.HiddenIn(region))
        .Select(s => new StyleInfo(s.Id,
          s.Free ? StyleFlags.Free : StyleFlags.None, s.Key, string.Empty))];
    }
    // The single Renderer tile stands in for styles only when no offer exists at all.
    if (renderer is not null && offered is null)
      basics.Add(new StyleTileViewModel(StyleTileKind.Renderer, Label(PresentationOwner.Plugin)));
    _offered = offered ?? Array.Empty<StyleInfo>();
    if (renderer is not null && offered is not null)  // a real offer needs a renderer, and a renderer with no offer has nothing to build.
    {
      StyleTileViewModel AsTile(StyleInfo style)
      {
        StyleManifestEntry? entry = describedByManifest ? _manifest.Find(style.Id) : null;
        return new StyleTileViewModel(
          StyleTileKind.Style,
          DisplayName(style),
          style.Id,
          style.Key,
          entry?.Accent,
          entry is null ? null : $"{entry.Id}-{entry.Key}",
          (style.Flags & StyleFlags.Free) != 0,
          style.IsLocked,
          (style.Flags & StyleFlags.Meta) != 0);
      }

      if (offered.Any(s => (s.Flags & StyleFlags.Meta) == 0))
        basics.Add(new StyleTileViewModel(StyleTileKind.Shuffle, _text?.StyleName("shuffle") ?? "shuffle"));
      HashSet<uint> placed = [];  // the first category wins if two list the same style
      void Bank(StyleInfo style, List<StyleTileViewModel> into)
      {
        // Archived styles are marked placed too, so a later category or the extras never adds them
        // again.
        placed.Add(style.Id);
        (archivedIds.Contains(style.Id) ? archived : into).Add(AsTile(style));
      }

      // Meta styles join the basics group rather than any category.
      foreach (StyleInfo meta in offered.Where(s => (s.Flags & StyleFlags.Meta) != 0))
        Bank(meta, basics);

      if (describedByManifest)
        foreach (StyleManifestCategory category in _manifest.Categories)
        {
          List<StyleTileViewModel> styled = [];
          foreach (uint id in category.Styles)
            if (offered.FirstOrDefault(s => s.Id == id) is { } style && !placed.Contains(style.Id))
              Bank(style, styled);

          if (styled.Count > 0)
            groups.Add(new StyleGalleryGroup(_text?.StyleCategory(category.Key) ?? category.Key, styled, category.Key, true));
        }

      // Whatever no category claimed.
      List<StyleTileViewModel> extras = [];
      foreach (StyleInfo style in offered.Where(s => !placed.Contains(s.Id)))
        Bank(style, extras);
      if (extras.Count > 0)
        groups.Add(new StyleGalleryGroup(_text?.StyleCategory(string.Empty) ?? string.Empty, extras, MoreKey, true));
    }

    // Basics must stay at index 0: RefreshCategories, RefreshVisible and RefreshActiveTiles all
    // rely on Skip(1) and FirstOrDefault to find it.
    groups.Insert(0, new StyleGalleryGroup(_text?.StyleCategory(BasicsKey) ?? string.Empty, basics, BasicsKey, true));

    Groups.Clear();
    foreach (StyleGalleryGroup g in groups)
      Groups.Add(g);
    ArchivedTiles.Clear();
    foreach (StyleTileViewModel t in archived)
      ArchivedTiles.Add(t);

    // The picker closes when the renderer no longer offers a Shuffle tile.
    if (!basics.Any(t => t.IsShuffle))
      IsPickingShuffle = false;
    OnPropertyChanged(nameof(HasArchived));
    OnPropertyChanged(nameof(CanDemo));
    OnPropertyChanged(nameof(RendererHostsSettings));
    OnPropertyChanged(nameof(RendererNote));
  }

  private string Label(PresentationOwner mode) =>
    _text?.ModeOption(PluginCapability.Drawing, mode, _list?.Renderer?.DisplayName) ?? mode.ToString();

  /// <summary>
  /// A tile's primary gesture: adopt its style. No-op for a tile that can't
  /// be chosen or already is.
  /// </summary>
  [RelayCommand]
  private async Task SelectAsync(StyleTileViewModel tile)
  {
    if (!tile.CanSelect || tile.IsSelected)
      return;
    await _choose(tile);
  }

  [RelayCommand]
  private void Archive(StyleTileViewModel tile)
  {
    // Only style tiles move banks: the basic tiles have no StyleId to record.
    if (tile.IsStyle && tile.StyleId is { } id && _list?.Renderer is { } r)
      _archive.Archive(r.Id, id);
  }

  [RelayCommand]
  private void Restore(StyleTileViewModel tile)
  {
    // Unlike Archive, this doesn't check IsStyle; a tile with no StyleId is still skipped.
    if (tile.StyleId is { } id && _list?.Renderer is { } r)
      _archive.Restore(r.Id, id);
  }
}
