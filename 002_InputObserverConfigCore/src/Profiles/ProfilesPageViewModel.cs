using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Profiles;

/// <summary>
/// The Profiles page — gesture profiles (requirements §18.3).
/// </summary>
/// <remarks>
/// Reuse & Modular Design: the pill tray, card gallery, inline rename, sticky
/// delete panel and remembered selection are the generic list machinery
/// (<see cref="SelectionKeeper"/>); the active profile is the application seam
/// <see cref="IActiveProfileService"/>. Data truthful: the card, impact and tray
/// counts replay the document (§10.6.1), recounting only on relevant changes.
/// </remarks>
public sealed partial class ProfilesPageViewModel : ObservableObject, IDisposable, IRememberedSelection
{
    /// <summary>
    /// Profiles per configuration, requirements §23 Q7 — a defined constant with
    /// a clear UI response at the cap, not an unbounded list.
    /// </summary>
    public const int MaxProfiles = 64;

    /// <summary>Fields hidden under the simple tier. §10.3.</summary>
    private const int HiddenFieldCount = 2;

    private readonly IConfigStore _store;
    private readonly IActiveProfileService _active;
    private readonly AppShellState _shellState;
    private readonly RelevantConfigObjects _relevant;
    private readonly SelectionKeeper _selectionKeeper;
    /// <summary>
    /// Cards are keyed by model reference and reused across rebuilds, so rename state and selection
    /// survive reordering and unrelated adds.
    /// </summary>
    private readonly Dictionary<GestureProfileModel, ProfileCardViewModel> _cards = [];

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasSelection))]
    [NotifyPropertyChangedFor(nameof(SelectedImpact))]
    private ProfileCardViewModel? _selectedCard;

    public ProfilesPageViewModel(IConfigStore store, IActiveProfileService active, AppShellState shellState)
    {
        _store = store;
        _active = active;
        _shellState = shellState;
        _relevant = new RelevantConfigObjects(CollectRelevant);
        // A saved selection stays valid when it has no item id, or when its id still names a
        // profile in the document.
        _selectionKeeper = new SelectionKeeper(Document.GestureProfiles, this, s =>
            s.ItemId is null || Document.GestureProfiles.Any(p => p.Id == s.ItemId));

        Document.GestureProfiles.CollectionChanged += OnProfilesChanged;
        _store.Changed += OnStoreChanged;
        _active.Changed += OnActiveChanged;
        _shellState.PropertyChanged += OnShellStateChanged;
        Rebuild();
    }

    /// <summary>The whole card list, in document order — the gallery binding.</summary>
    public ObservableCollection<ProfileCardViewModel> Cards { get; } = [];

    /// <summary>Cards plus the new-profile tile below the cap.</summary>
    public ObservableCollection<object> GalleryItems { get; } = [];

    /// <summary>The name a new profile starts with — a localizable surface.</summary>
    public string NewProfileName { get; set; } = "Profile";

    /// <summary>The tray's no-profile sentinel (DeviceProfileTray pattern) — a
    /// localizable surface.</summary>
    public string NoProfileLabel { get; set; } = "Default (All Profiles)";
    /// <summary>The activation tray's Manage… item — localizable surface.</summary>
    public string ManageLabel { get; set; } = "Manage...";
    /// <summary>The delete panel banner name — localizable surface.</summary>
    public string DeleteImpactLabel { get; set; } = "Delete impact";
    /// <summary>The new-profile cap banner name — localizable surface.</summary>
    public string ProfileCapLabel { get; set; } = "Profile limit";

    private ConfigDocument Document => _store.Document;

    public AppShellState ShellState => _shellState;

    public int ProfileCount => Cards.Count;

    /// <summary>
    /// The cap counts cards, which always mirror the document's profiles after a rebuild.
    /// </summary>
    public bool CanAddProfile => Cards.Count < MaxProfiles;

    public bool HasProfiles => Cards.Count > 0;

    public bool HasSelection => SelectedCard is not null;

    /// <summary>The delete panel's state for the selection (§18.3). A card's
    /// Delete button works the card directly (<see cref="DeleteProfileCommand"/>).</summary>
    public ProfileDeleteImpact? SelectedImpact
    {
        get
        {
            var card = SelectedCard;
            return card is null ? null : ComputeDeleteImpact(card);
        }
    }

    public string ActiveProfileId => _active.ActiveProfileId;

    /// <summary>
    /// A null result means no card matches the active id; the sentinel pill and NoActiveProfile
    /// both key off it.
    /// </summary>
    public string? ActiveProfileName => Cards.FirstOrDefault(static c => c.IsActive)?.Name;

    public bool NoActiveProfile => ActiveProfileName is null;

    /// <summary>
    /// The activation tray (§18.3): the no-profile sentinel, one pill per
    /// profile, and Manage….
    /// </summary>
    public IReadOnlyList<ProfileTrayItem> TrayItems =>
        [
            new ProfileTrayItem(NoProfileLabel, ActiveProfileName is null),
            .. Cards.Select(c => new ProfileTrayItem(c.Name, c.IsActive)),
            new ProfileTrayItem(ManageLabel, false),
        ];

    /// <summary>Two fields hidden under Simple, none under Advanced (§10.3).</summary>
    public int HiddenCount => _shellState.IsAdvancedMode ? 0 : HiddenFieldCount;

    /// <summary>Never: nothing declares a profile default (§10.6.2).</summary>
    public bool HasNonDefaultValues => false;

    /// <summary>Current data for the info panel's Examples banner.</summary>
    public IEnumerable<string> Examples => [DeleteImpactLabel, ProfileCapLabel];

    [RelayCommand]
    private void ShowAdvanced() => _shellState.IsAdvancedMode = true;

    [RelayCommand]
    private void NewProfile()
    {
        // The command can still run at the cap through key bindings, so the limit is enforced here
        // as well as by hiding the tile.
        if (!CanAddProfile) return;
        var profile = new GestureProfileModel { Name = UniqueName(NewProfileName) };
        // Adding fires Rebuild synchronously, so the new card already exists in _cards when
        // SelectAndRename looks it up.
        Document.GestureProfiles.Add(profile);
        SelectAndRename(profile);
    }

    /// <summary>Tray body swap (§18.3) and activation commands both land here.</summary>
    [RelayCommand]
    private async Task MakeActive(ProfileCardViewModel? card)
    {
        // Profiles the service refuses are ignored silently; the command does not report it.
        if (card is not null && _active.CanActivate(card.Id))
        {
            await _active.SetActiveAsync(card.Id);
        }
    }

    [RelayCommand]
    private Task Deactivate() => _active.SetActiveAsync(null);

    /// <summary>Tray items and cards select without activating.</summary>
    [RelayCommand]
    private void SelectCard(ProfileCardViewModel? card) => Select(card);

    [RelayCommand]
    private void BeginRename(ProfileCardViewModel? card)
    {
        if (card is null) return;
        Select(card);
        card.BeginRename();
    }

    /// <summary>
    /// Commits a valid edit. An empty or duplicate name is not committed (§18.3):
    /// the rename ends and the old name stays.
    /// </summary>
    [RelayCommand]
    private void CommitRename(ProfileCardViewModel? card)
    {
        // The IsRenaming guard makes a second commit, for example Enter followed by lost focus, a
        // no-op.
        if (card is null || !card.IsRenaming) return;
        var name = card.EditName.Trim();
        // The inequality check is ordinal, so a case-only change still commits. Whitespace-only
        // differences are trimmed away first.
        if (CheckName(card, name) == ProfileNameProblem.None && name != card.Name)
        {
            card.Profile.Name = name;
            // Tray pills copy card names when TrayItems is read, so a rename must raise it here.
            OnPropertyChanged(nameof(TrayItems));
        }
        card.IsRenaming = false;
    }

    [RelayCommand]
    private void CancelRename(ProfileCardViewModel? card)
    {
        if (card is not null) card.IsRenaming = false;
    }

    /// <summary>The sticky panel's Delete: the card's own profile, silently
    /// scrubbed from every reference.</summary>
    [RelayCommand]
    private void DeleteProfile(ProfileCardViewModel? card)
    {
        // A card from before a rebuild, or one whose profile is already gone, is ignored, so a
        // repeated Delete removes nothing.
        if (card is null || !_cards.ContainsValue(card)) return;
        // References are scrubbed before the profile is removed. The removal rebuilds and recounts
        // at once, and by then no group or action list still names the deleted id.
        foreach (var list in ProfileLists().Where(l => l.Contains(card.Id)))
        {
            list.Remove(card.Id);
        }
        // This raises CollectionChanged, which runs Rebuild synchronously: the card leaves _cards
        // and Cards, and a selection on it falls to none.
        Document.GestureProfiles.Remove(card.Profile);
    }

    /// <summary>
    /// Replays the document for one profile's delete impact (§10.6.1). Restriction
    /// lists that hold only this profile contribute group/action names; lists
    /// shared with other profiles are counted instead.
    /// </summary>
    public ProfileDeleteImpact ComputeDeleteImpact(ProfileCardViewModel card)
    {
        var groups = new List<string>();
        var actions = new List<ProfileImpactAction>();
        var others = 0;
        foreach (var group in Document.ApplicationGroups)
        {
            // Each group and each action is tallied separately, so one group can add to both the
            // names and the shared count.
            Tally(group.ProfileIds, card.Id, () => groups.Add(group.Name), ref others);
            foreach (var action in group.Actions)
            {
                Tally(action.ProfileIds, card.Id, () => actions.Add(new ProfileImpactAction(group.Name, action.Name)), ref others);
            }
        }
        return new ProfileDeleteImpact(groups, actions, others, card.IsActive);
    }

    private static void Tally(IList<string> ids, string profileId, Action onLastRestriction, ref int others)
    {
        if (!ids.Contains(profileId)) return;
        // A list holding only this id becomes empty on delete, so the item is reported by name.
        // For ["a"] deleting "a" lists the item; for ["a","b"] it only adds one to others.
        if (ids.Count == 1) onLastRestriction();
        else others++;
    }

    /// <summary>Every group profile list and action profile list.</summary>
    private IEnumerable<ObservableCollection<string>> ProfileLists() =>
        Document.ApplicationGroups.SelectMany(g => g.Actions.Select(a => a.ProfileIds).Prepend(g.ProfileIds));

    /// <summary>
    /// Classifies an edit; the banner explains only when there is a problem, and
    /// nothing is persisted before commit (§18.3.4, §10.6.6).
    /// </summary>
    private ProfileNameProblem CheckName(ProfileCardViewModel card, string text)
    {
        var name = text.Trim();
        if (name.Length == 0) return ProfileNameProblem.Empty;
        // The check is case-insensitive and skips the card being edited, so "Work" renamed to
        // "work" is not a duplicate of itself.
        var duplicate = Cards.Any(c => !ReferenceEquals(c, card) && string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        return duplicate ? ProfileNameProblem.Duplicate : ProfileNameProblem.None;
    }

    /// <summary>Base name + n for repeats (§18.3).</summary>
    private string UniqueName(string baseName)
    {
        var existing = new HashSet<string>(Document.GestureProfiles.Select(p => p.Name), StringComparer.OrdinalIgnoreCase);
        if (!existing.Contains(baseName)) return baseName;
        // The set is finite, so the loop always ends. If "Profile" and "Profile 2" exist, the
        // result is "Profile 3". Matching ignores case.
        for (var n = 2; ; n++)
        {
            var candidate = $"{baseName} {n}";
            if (!existing.Contains(candidate)) return candidate;
        }
    }

    /// <summary>Selects the new card and opens its inline rename.</summary>
    private void SelectAndRename(GestureProfileModel profile)
    {
        // This finds the card only because the Add before it has already rebuilt the cards.
        if (_cards.TryGetValue(profile, out var card)) BeginRename(card);
    }

    // IRememberedSelection: the card the user worked, found again by profile id on return.
    public PageSelection CaptureSelection() => new(SelectedCard?.Profile.Id, null, false, null);

    public void RestoreSelection(PageSelection selection)
    {
        // A capture with no selected card holds a null id, which matches no card, so the current
        // selection is left unchanged.
        var card = Cards.FirstOrDefault(c => c.Profile.Id == selection.ItemId);
        if (card is not null) Select(card);
    }

    /// <summary>Selection without focus.</summary>
    private void Select(ProfileCardViewModel? card)
    {
        foreach (var c in Cards)
        {
            c.IsSelected = ReferenceEquals(c, card);
        }

        SelectedCard = card;
    }

    private void Rebuild()
    {
        // The snapshot keeps the document list unchanged while stale cards are pruned and the card
        // list is refilled.
        var live = Document.GestureProfiles.ToList();
        foreach (var removed in _cards.Keys.Where(p => !live.Contains(p)).ToList())
        {
            _cards.Remove(removed);
        }

        // Cards is rebuilt in full so its order always matches the document order.
        Cards.Clear();
        foreach (var profile in live)
        {
            if (!_cards.TryGetValue(profile, out var card))
            {
                // CheckName is handed to the card so the card can classify its own edits against
                // the current sibling names.
                card = new ProfileCardViewModel(profile, CheckName);
                _cards[profile] = card;
            }

            Cards.Add(card);
        }

        GalleryItems.Clear();
        foreach (var card in Cards)
        {
            GalleryItems.Add(card);
        }

        // The new-profile tile is offered only below the cap (§18.3.5).
        if (CanAddProfile)
        {
            GalleryItems.Add(NewProfileTile.Instance);
        }

        // A selection lost to an out-of-band removal falls to no selection
        // rather than lingering on a ghost.
        if (SelectedCard is not null && !Cards.Contains(SelectedCard)) Select(null);

        // Membership counts are recomputed after every structural change, not only after relevant
        // store changes.
        Recount();
        RaiseListProperties();
    }

    /// <summary>Card memberships — replayed from the document, and recounted only
    /// on document changes relevant to membership or the active profile (§10.6.1).</summary>
    private void Recount()
    {
        var activeId = _active.ActiveProfileId;
        foreach (var card in Cards)
        {
            var id = card.Id;
            // When no profile is active, or the active id matches no card, no card is marked
            // active.
            card.IsActive = id == activeId;
            card.CanActivate = _active.CanActivate(id);
            card.GroupCount = Document.ApplicationGroups.Count(g => g.ProfileIds.Contains(id));
            var actions = Document.ApplicationGroups.SelectMany(g => g.Actions).Where(a => a.ProfileIds.Contains(id)).ToList();
            card.ActionCount = actions.Count;
            // The hotkey count is a subset of ActionCount: it counts actions with at least one
            // hotkey trigger, not the triggers themselves.
            card.HotkeyCount = actions.Count(a => a.Triggers.Any(t => t.Kind == Triggers.TriggerKind.Hotkey));
        }

        // The delete impact depends on the same memberships, so the panel refreshes with the
        // counts.
        OnPropertyChanged(nameof(SelectedImpact));
        OnPropertyChanged(nameof(ActiveProfileId));
        OnPropertyChanged(nameof(ActiveProfileName));
        OnPropertyChanged(nameof(NoActiveProfile));
        OnPropertyChanged(nameof(TrayItems));
    }

    private void RaiseListProperties()
    {
        OnPropertyChanged(nameof(ProfileCount));
        OnPropertyChanged(nameof(CanAddProfile));
        OnPropertyChanged(nameof(HasProfiles));
    }

    private void OnProfilesChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => Rebuild();

    private void CollectRelevant(RelevantConfigObjects relevant)
    {
        // Triggers are collected as well because a change of trigger kind alters HotkeyCount.
        relevant.AddTree(Document.GestureProfiles);
        relevant.Add(Document.ApplicationGroups);
        foreach (var group in Document.ApplicationGroups)
        {
            relevant.Add(group.ProfileIds);
            relevant.Add(group.Actions);
            foreach (var action in group.Actions)
            {
                relevant.Add(action.ProfileIds);
                relevant.Add(action.Triggers);
                foreach (var trigger in action.Triggers) relevant.Add(trigger);
            }
        }
    }

    private void OnStoreChanged(object? sender, ConfigChangedEventArgs e)
    {
        // The active profile lives outside the document: a reload or load
        // replaces the service copy, which fires no change event of its own.
        if (ReferenceEquals(e.ChangedObject, Document)) _active.RefreshAsync();
        // Changes outside profiles, group and action membership, and triggers skip the recount.
        if (_relevant.Affects(e)) Recount();
    }

    private void OnActiveChanged(object? sender, EventArgs e) => Recount();

    private void OnShellStateChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode))
            OnPropertyChanged(nameof(HiddenCount));
    }

    public void Dispose()
    {
        // The document, store, active service and shell state can outlive this page, so every
        // handler is detached so the page can be collected.
        Document.GestureProfiles.CollectionChanged -= OnProfilesChanged;
        _selectionKeeper.Dispose();
        _store.Changed -= OnStoreChanged;
        _active.Changed -= OnActiveChanged;
        _shellState.PropertyChanged -= OnShellStateChanged;
    }
}
