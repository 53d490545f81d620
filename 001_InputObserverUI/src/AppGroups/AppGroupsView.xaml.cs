/*
 * Code-behind for the application-group page. The constructor hands localized texts to the page
 * view model, makes it the data context, and keeps three view-level properties in step with
 * view-model events: the profile choices, the selected group's profile chips and the script engine
 * choices. Profile options are rebuilt when the profile collection changes, and the chips are
 * rebuilt when the selection changes. Engine choices are recomputed on general-settings, editor,
 * selection and plugin-catalog changes. The delete and convert-to-ignored handlers gather an
 * impact list, ask for confirmation and then run the matching view-model command, while two
 * converters turn tabs into tab-strip options and group issues into display text.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using Input.Observer.Config.Core.AppGroups;
using Input.Observer.Config.Core.Conflicts;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.Config.Core.Steps;
using Input.Observer.UI.Actions;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI;
using Input.Observer.UI.Plugins;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.AppGroups;

/// <summary>Application groups page view.</summary>
public partial class AppGroupsView : UserControl
{
    /// <summary>Identifies <see cref="ProfileOptions"/>.</summary>
    public static readonly DependencyProperty ProfileOptionsProperty = DependencyProperty.Register(
        nameof(ProfileOptions), typeof(IReadOnlyList<LabeledOption<string>>), typeof(AppGroupsView),
        new PropertyMetadata(Array.Empty<LabeledOption<string>>()));

    /// <summary>Identifies <see cref="ProfileSelection"/>.</summary>
    public static readonly DependencyProperty ProfileSelectionProperty = DependencyProperty.Register(
        nameof(ProfileSelection), typeof(ObservableCollection<LabeledOption<string>>), typeof(AppGroupsView),
        new PropertyMetadata(new ObservableCollection<LabeledOption<string>>()));

    /// <summary>Identifies <see cref="EngineOptions"/>.</summary>
    public static readonly DependencyProperty EngineOptionsProperty = DependencyProperty.Register(
        nameof(EngineOptions), typeof(IReadOnlyList<ChoiceOption>), typeof(AppGroupsView),
        new PropertyMetadata(Array.Empty<ChoiceOption>()));

    /// <summary>
    /// Links the selected group's ProfileIds to the bound chip collection. It is replaced on every
    /// selection change and cleared when no group is selected, so the field keeps the current
    /// instance reachable alongside its Wrapped collection.
    /// </summary>
    private ChoiceChipsSelectionSync<string>? _profileSync;

    public AppGroupsView(AppGroupsPageViewModel viewModel, IWindowScanService scanService,
        IWindowIdentifyService? identifyService, IKeyComboCaptureService captureService)
    {
        ViewModel = viewModel;
        CaptureService = captureService;
        ScanService = scanService;
        IdentifyService = identifyService;
        // The script catalog is not a constructor parameter, so it is always resolved from the
        // application's service provider, even when the other services are passed in.
        ScriptCatalog = ((App)Application.Current).Services.GetRequiredService<IScriptCatalog>();
        // These texts are set before InitializeComponent and before DataContext is assigned, so
        // they are already in place when the XAML's bindings first read the view model.
        viewModel.NewGroupName = Strings.AppGroupsNewGroupName;
        viewModel.CopyNameFormat = Strings.ActionEditorCopyNameFormat;
        viewModel.GlobalBadge = Strings.AppGroupsGlobalBadge;
        viewModel.GlobalSubtitle = Strings.AppGroupsGlobalSubtitle;
        viewModel.NoRulesSubtitle = Strings.AppGroupsNoRulesSubtitle;
        viewModel.MoreRulesFormat = Strings.AppGroupsMoreRulesFormat;
        viewModel.BlockerActionNameFormat = Strings.AppGroupsBlockerActionNameFormat;
        viewModel.NewZoneNameFormat = Strings.ExclusionZonesNewZoneNameFormat;
        PageScope.SetPage(this, this);
        InitializeComponent();
        DataContext = viewModel;
        // GroupList exists only after InitializeComponent, so its delete command is set here. It
        // goes through DeleteGroup, which gives it the same confirmation as the row menu.
        GroupList.DeleteCommand = new RelayCommand<ObjectListItem>(DeleteGroup);
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
        // Any change to the profile collection rebuilds ProfileOptions and then the chip
        // selection.
        viewModel.Profiles.CollectionChanged += (_, _) => RefreshProfiles();
        // Every property change on the general settings recomputes the engine choices, because the
        // AHK flag read there feeds ExecutionModeChoices.
        viewModel.Document.General.General.PropertyChanged += (_, _) => RefreshEngineOptions();
        // These are the initial fills; the handlers above fire only on later changes.
        RefreshProfiles();
        RefreshEngineOptions();
        // This covers the editors present now, and OnViewModelPropertyChanged rewires them when
        // the selection changes.
        WireConvertPrompt();
        // A plugin rescan changes which engine options exist.
        PluginCatalogWatch.Attach(this, () =>
        {
            // Either editor may be null, hence the conditional calls; engine choices are rebuilt
            // after both editors have seen the catalog change.
            viewModel.BeforeEditor?.Steps.OnCatalogChanged();
            viewModel.AfterEditor?.Steps.OnCatalogChanged();
            RefreshEngineOptions();
        });
    }

    /// <summary>
    /// Parameterless form that resolves its dependencies from
    /// the application's services.
    /// </summary>
    public AppGroupsView()
        : this(((App)Application.Current).Services.GetRequiredService<AppGroupsPageViewModel>(),
            ((App)Application.Current).Services.GetRequiredService<IWindowScanService>(),
            ((App)Application.Current).Services.GetService<IWindowIdentifyService>(),
            ((App)Application.Current).Services.GetRequiredService<IKeyComboCaptureService>())
    { }

    public AppGroupsPageViewModel ViewModel { get; }

    public AppShellState ShellState => ViewModel.ShellState;

    public IKeyComboCaptureService CaptureService { get; }

    public IWindowScanService ScanService { get; }

    public IWindowIdentifyService? IdentifyService { get; }

    public IScriptCatalog ScriptCatalog { get; }

    /// <summary>
    /// Backed by ProfileOptionsProperty so XAML bindings see replacements; only RefreshProfiles
    /// assigns it.
    /// </summary>
    public IReadOnlyList<LabeledOption<string>> ProfileOptions
    {
        get => (IReadOnlyList<LabeledOption<string>>)GetValue(ProfileOptionsProperty);
        private set => SetValue(ProfileOptionsProperty, value);
    }

    /// <summary>
    /// Replaced as a whole rather than edited: it becomes an empty collection with no selection,
    /// otherwise the sync object's Wrapped collection.
    /// </summary>
    public ObservableCollection<LabeledOption<string>> ProfileSelection
    {
        get => (ObservableCollection<LabeledOption<string>>)GetValue(ProfileSelectionProperty);
        private set => SetValue(ProfileSelectionProperty, value);
    }

    /// <summary>
    /// Assigned only when the computed list differs; see RefreshEngineOptions.
    /// </summary>
    public IReadOnlyList<ChoiceOption> EngineOptions
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(EngineOptionsProperty);
        private set => SetValue(EngineOptionsProperty, value);
    }

    /// <summary>Wires the convert-to-script confirmation into
    /// each Before/After editor.</summary>
    private void WireConvertPrompt()
    {
        // Only the non-null editors get the prompt. The delegate captures this view, so the owner
        // window is looked up each time the prompt is shown, not when it is wired.
        foreach (var editor in new[] { ViewModel.BeforeEditor, ViewModel.AfterEditor })
        {
            if (editor is not null)
            {
                editor.Steps.ConfirmConvertToScript = isRecording => MessageDialog.ConfirmConvertToScript(
                    Window.GetWindow(this), Strings.ActionEditorConvertToScriptPrompt, isRecording);
            }
        }
    }

    private void OnViewModelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Swapping an editor can change which engines are in use, so the engine choices follow.
        if (e.PropertyName is nameof(ViewModel.BeforeEditor) or nameof(ViewModel.AfterEditor))
        {
            RefreshEngineOptions();
        }

        // A new selection can bring new editors and a different ProfileIds list, so the prompt is
        // rewired, the chip sync is rebuilt and the engine choices are recomputed.
        if (e.PropertyName == nameof(ViewModel.SelectedGroup))
        {
            WireConvertPrompt();
            RefreshProfileSelection();
            RefreshEngineOptions();
        }
    }

    private void RefreshEngineOptions()
    {
        var before = ViewModel.BeforeEditor?.Engine;
        var after = ViewModel.AfterEditor?.Engine;
        // The flag passed is true when AHK is enabled in the general settings or when either
        // editor's engine is already "ahk". For example, with AHK off and Before set to ahk, it
        // still passes true.
        var options = ActionEditorOptions.ExecutionModeChoices(
            ViewModel.Document.General.General.AhkEnabled || before == "ahk" || after == "ahk",
            ((App)Application.Current).Services.GetRequiredService<IBuiltinCatalog>(),
            before, after);
        // The lists are compared element by element and assigned only on a difference.
        // Recomputations that change nothing, which happen on every general-settings property
        // change, then leave the bound list in place.
        if (!options.SequenceEqual(EngineOptions))
        {
            EngineOptions = options;
        }
    }

    private void RefreshProfiles()
    {
        // Each profile becomes an option whose value is its Id and whose label is its name passed
        // through Bidi.Name.
        ProfileOptions = ViewModel.Profiles
            .Select(p => new LabeledOption<string>(p.Id, Bidi.Name(p.Name)))
            .ToList();
        // The chip selection looks ids up in these options, so it must be rebuilt after every
        // ProfileOptions change.
        RefreshProfileSelection();
    }

    private void RefreshProfileSelection()
    {
        // With no group selected, the chips are emptied and the sync is dropped.
        if (ViewModel.SelectedGroup is not { } group)
        {
            ProfileSelection = [];
            _profileSync = null;
            return;
        }

        // The options are captured in a local, so the lookup uses the list current when the sync
        // was built. An id with no matching profile gets an option labeled with the id itself; an
        // unmatched id "p7" shows as "p7".
        var options = ProfileOptions;
        _profileSync = new ChoiceChipsSelectionSync<string>(group.ProfileIds,
            id => options.FirstOrDefault(o => o.Value == id) ?? new LabeledOption<string>(id, id));
        ProfileSelection = _profileSync.Wrapped;
    }

    /// <summary>
    /// The row menu acts on whichever item is currently selected.
    /// </summary>
    private void OnRowMenuDeleteClick(object sender, RoutedEventArgs e) => DeleteGroup(ViewModel.SelectedItem);

    /// <summary>Deletes <paramref name="item"/> after the
    /// shared group-aware confirmation. Shared by the list's
    /// delete command and the row menu's Delete entry;
    /// the global group can't be deleted, so it gets that
    /// answer directly rather than a confirmation.</summary>
    private void DeleteGroup(ObjectListItem? item)
    {
        if (item is null)
        {
            return;
        }

        // The item is selected first because SelectedGroup and the parameterless
        // DeleteGroupCommand both work from the selection. When the list's command targets another
        // row, this moves the selection there, and an item that yields no group ends the method.
        ViewModel.SelectedItem = item;
        if (ViewModel.SelectedGroup is not { } group)
        {
            return;
        }

        // The global group gets an information message instead of a confirmation, and nothing is
        // deleted.
        if (group.IsGlobal)
        {
            MessageDialog.Show(Window.GetWindow(this), Strings.AppGroupsPageTitle,
                Strings.AppGroupsGlobalCannotDelete, MessageDialogKind.Information);
            return;
        }

        // A group with no actions passes an empty impact list. Otherwise the list holds one line
        // built by CountText.Of from the action count and the two resource keys.
        var impact = group.Actions.Count == 0
            ? []
            : new[] { CountText.Of(group.Actions.Count, "AppGroupsDeleteImpactActionsOne", "AppGroupsDeleteImpactActionsFormat") };
        if (ConfirmDeleteDialog.Confirm(Window.GetWindow(this), group.Name, impact))
        {
            // This runs with no parameter, so it deletes the group selected above.
            ViewModel.DeleteGroupCommand.Execute(null);
        }
    }

    /// <summary>Lists what converting the selected group to
    /// ignored gives up and asks for confirmation before running
    /// <see cref="AppGroupsPageViewModel.ConvertToIgnoredCommand"/>.</summary>
    private void ConvertToIgnored_Click(object sender, RoutedEventArgs e)
    {
        if (ViewModel.SelectedGroup is not { } group)
        {
            return;
        }

        // Only what this group actually uses is listed: actions, an enabled region layout,
        // non-inherited before/after, a cancel timeout and exclusion zones.
        var impact = new List<string>();
        if (group.Actions.Count > 0)
        {
            impact.Add(CountText.Of(group.Actions.Count, "AppGroupsConvertImpactActionsOne", "AppGroupsConvertImpactActionsFormat"));
        }

        if (group.RegionLayout.Enabled)
        {
            impact.Add(Strings.AppGroupsHiddenExampleRegions);
        }

        // Inherited is the default, so only Explicit or None in either slot counts as something given up.
        if (group.Before.Mode != BeforeAfterMode.Inherited || group.After.Mode != BeforeAfterMode.Inherited)
        {
            impact.Add(Strings.AppGroupsHiddenExampleBeforeAfter);
        }

        // A null value means the group has no timeout of its own; any value, zero included, is
        // listed.
        if (group.CancelTimeoutMs is not null)
        {
            impact.Add(Strings.AppGroupsHiddenExampleCancelTimeout);
        }

        if (group.ExclusionZones.Count > 0)
        {
            impact.Add(CountText.Of(group.ExclusionZones.Count, "AppGroupsConvertImpactExclusionZonesOne", "AppGroupsConvertImpactExclusionZonesFormat"));
        }

        var title = string.Format(CultureInfo.CurrentCulture, Strings.AppGroupsConvertToIgnoredTitleFormat,
            Bidi.Name(group.Name));
        // The dialog may receive an empty impact list; the command runs only if the user confirms.
        if (ConfirmDeleteDialog.ConfirmAction(Window.GetWindow(this), title,
            Strings.AppGroupsConvertToIgnoredConfirm, impact))
        {
            ViewModel.ConvertToIgnoredCommand.Execute(null);
        }
    }
}

/// <summary>
/// Converts an <see cref="AppGroupTab"/> (or a sequence of
/// them) to its <see cref="ChoiceOption"/> for the tab strip,
/// and a selected option back to its tab.
/// </summary>
public sealed class AppGroupTabConverter : IValueConverter
{
    /// <summary>
    /// A single tab gives one option and any sequence of tabs gives a list, so one converter serves
    /// both the selected tab and the strip's items. Any other value gives null.
    /// </summary>
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value switch
        {
            AppGroupTab tab => AppGroupsOptions.TabOption(tab),
            IEnumerable<AppGroupTab> tabs => tabs.Select(AppGroupsOptions.TabOption).ToList(),
            _ => null,
        };

    /// <summary>
    /// Only an option holding an AppGroupTab maps back; anything else returns Binding.DoNothing, so
    /// the source keeps its value.
    /// </summary>
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is ChoiceOption { Value: AppGroupTab tab } ? tab : Binding.DoNothing;
}

/// <summary>
/// Translates a group issue into the text shown for it; the
/// issue itself carries no text.
/// The parameter picks which part (<c>Title</c>, <c>Severity</c>,
/// <c>Resolve</c>, <c>ResolveAll</c>, <c>Note</c>, <c>Row</c>,
/// else the full detail).
/// </summary>
public sealed class GroupIssueTextConverter : IValueConverter
{
    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Null and non-issue values give an empty string.
        if (value is not GroupIssue issue)
        {
            return string.Empty;
        }

        var action = Bidi.Name(issue.Action?.Name);
        var other = Bidi.Name(issue.Other?.Name);
        var asTitle = string.Equals(parameter as string, "Title", StringComparison.Ordinal);
        var isCollision = issue.Kind == GroupIssueKind.GestureCollision;
        // The threshold is formatted with at most one decimal in the current culture, so 0.72
        // becomes "0.7" (or "0,7" where the comma is the decimal separator) and 2 becomes "2".
        var threshold = issue.MatchThreshold.ToString("0.#", CultureInfo.CurrentCulture);
        // Part-specific parameters are handled first. Any other parameter, and a Row request for a
        // non-collision, falls through to the per-kind text below.
        switch (parameter as string)
        {
            case "Severity":
                // This returns the issue's value itself rather than text, which is why Convert
                // returns object.
                return issue.Severity;
            case "Resolve":
                if (!isCollision)
                {
                    return string.Empty;
                }

                return Strings.AppGroupsIssueCollisionResolve;
            case "ResolveAll":
                if (!isCollision)
                {
                    return string.Empty;
                }

                return Strings.AppGroupsIssueCollisionResolveAll;
            case "Note":
                if (!isCollision)
                {
                    return string.Empty;
                }

                return Format(Strings.AppGroupsIssueCollisionNoteFormat, threshold);
            case "Row":
                if (!isCollision)
                {
                    // Leaving the switch makes a non-collision row show the same detail text as
                    // any other parameter.
                    break;
                }

                // The phrasing differs for a collision within the
                // group versus one with another group's action.
                var gesture = Bidi.Name(issue.Gesture?.Name);
                var otherGesture = Bidi.Name(issue.OtherGesture?.Name);
                return issue.OtherGroup is null
                    ? Format(Strings.AppGroupsIssueCollisionRowFormat, gesture, otherGesture, action)
                    : Format(Strings.AppGroupsIssueCollisionGlobalRowFormat, gesture, otherGesture, action);
        }

        // Only the "Title" parameter gets the short title; every other value reaching here gets
        // the detail text.
        switch (issue.Kind)
        {
            case GroupIssueKind.GestureCollision:
                return asTitle
                    ? Strings.AppGroupsIssueCollisionTitle
                    : Format(
                        issue.OtherGroup is null
                            ? Strings.AppGroupsIssueCollisionDetailFormat
                            : Strings.AppGroupsIssueCollisionGlobalDetailFormat,
                        Bidi.Name(issue.Gesture?.Name),
                        Bidi.Name(issue.OtherGesture?.Name),
                        action,
                        threshold);
            case GroupIssueKind.GestureSameScope:
                return asTitle ? Strings.AppGroupsIssueGestureTitle : Format(Strings.AppGroupsIssueGestureDetailFormat, action, other);
            case GroupIssueKind.GestureNoRegionCells:
                return asTitle ? Strings.AppGroupsIssueNoCellsTitle : Format(Strings.AppGroupsIssueNoCellsDetailFormat, action);
            case GroupIssueKind.CellOutsideGrid:
                return asTitle ? Strings.AppGroupsIssueCellOutsideTitle : Format(Strings.AppGroupsIssueCellOutsideDetailFormat, action);
            case GroupIssueKind.EmptyRule:
                return asTitle ? Strings.AppGroupsIssueEmptyRuleTitle : Strings.AppGroupsIssueEmptyRuleDetail;
            case GroupIssueKind.Shadowed:
                // The detail names the other group.
                return asTitle ? Strings.AppGroupsIssueShadowedTitle : Format(Strings.AppGroupsIssueShadowedDetailFormat, Bidi.Name(issue.OtherGroup?.Name));
            case GroupIssueKind.ProfilesWithoutFallback:
                return asTitle ? Strings.AppGroupsIssueNoFallbackTitle : Strings.AppGroupsIssueNoFallbackDetail;
            // Any other kind gets the no-rules texts.
            default:
                return asTitle ? Strings.AppGroupsIssueNoRulesTitle : Strings.AppGroupsIssueNoRulesDetail;
        }
    }

    /// <summary>
    /// Conversion is one-way; a binding that writes back throws.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    /// <summary>
    /// Uses the current culture, like the threshold text.
    /// </summary>
    private static string Format(string pattern, params object?[] args) =>
        string.Format(CultureInfo.CurrentCulture, pattern, args);
}
