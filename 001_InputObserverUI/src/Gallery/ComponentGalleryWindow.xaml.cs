using System.Windows;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Regions;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;

namespace Input.Observer.UI.Gallery;

/// <summary>
/// Gallery of the UI kit's controls, each wired to canned sample data. The window's data context
/// is the shared <see cref="AppShellState"/>; the key capture service is passed in by the owner
/// rather than created here. Command outcomes are echoed in plain text so the samples can be
/// exercised by hand.
/// </summary>
public partial class ComponentGalleryWindow : Window
{
    public ComponentGalleryWindow(AppShellState shellState, IKeyComboCaptureService keyComboCaptureService)
    {
        // Named controls are only assigned by InitializeComponent, so every line below depends on
        // it running first.
        InitializeComponent();

        AutocompleteSample.Suggestions = ["Media", "Text Editing", "Window Management"];
        DataContext = shellState;

        // One command serves both banners. It sets IsAdvancedMode on the shared shell state, not
        // on anything local to the gallery.
        var showAdvancedCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(() => shellState.IsAdvancedMode = true);
        GalleryHiddenSettingsBannerPlain.ShowAdvancedCommand = showAdvancedCommand;
        GalleryHiddenSettingsBannerNonDefault.ShowAdvancedCommand = showAdvancedCommand;

        GalleryChoiceChips.SelectedOptions = ["Right"];

        var navSections = ShellNavSections.Build();
        GalleryNavRail.Sections = navSections;
        // Assumes the first nav section has at least one item; an empty section throws here.
        GalleryNavRail.SelectedItem = navSections[0].Items[0];

        // StepList section: canned steps with the third row selected; Catalog is the shared
        // FakeBuiltinCatalog -- the same table the Config.Core test fixtures check against.
        GalleryStepList.Steps = new System.Collections.ObjectModel.ObservableCollection<StepRowModel>(CannedStepData.BuildSteps());
        // Index 2 is the third canned step, MoveWindow.
        GalleryStepList.SelectedIndex = 2;
        GalleryStepList.Catalog = new FakeBuiltinCatalog();
        GalleryStepList.AddStepCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(() =>
        {
            GalleryStepList.Steps.Add(new StepRowModel(CannedStepData.Wait, ["50"]));
            // Selects the row just appended. Count - 1 is valid because the add precedes it.
            GalleryStepList.SelectedIndex = GalleryStepList.Steps.Count - 1;
        });

        // RecipePicker section: a category row set (ids/labels/glyphs only) over the same
        // FakeBuiltinCatalog, with each command's outcome echoed in plain text.
        GalleryRecipePicker.Categories =
        [
            new("press-keys", "Send keys", "⌨"),
            new("type-text", "Type text", "✎"),
            new("window", "Window…", "▢"),
            new("run-program", "Run a program", "▶"),
            new("clipboard", "Clipboard…", "⧉"),
            new("wait", "Wait", "◷"),
            new("volume", "Volume…", "♪"),
        ];
        // A null category echoes "PickCommand()" instead of throwing.
        GalleryRecipePicker.PickCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<RecipeCategory>(category =>
            GalleryRecipePickerEcho.Text = $"PickCommand({category?.Id})");
        GalleryRecipePicker.Catalog = new FakeBuiltinCatalog();
        GalleryRecipePicker.AddBuiltinCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<BuiltinInfo>(builtin =>
            GalleryRecipePickerEcho.Text = $"AddBuiltinCommand({builtin?.Name})");
        GalleryRecipePicker.AddControlFlowCommand = new CommunityToolkit.Mvvm.Input.RelayCommand<StepControlKind>(kind =>
            GalleryRecipePickerEcho.Text = $"AddControlFlowCommand({kind})");

        // ScriptEditor section: Catalog and Diagnostics are host-supplied props, never faked
        // inside the control. HighlightedLine starts on the `UIShowDisplayMessage("Split right",
        // 900)` line so the highlight band is already visible on first view.
        GalleryScriptEditor.Catalog = CannedScriptData.BuildCatalog();
        GalleryScriptEditor.Text = CannedScriptData.SampleScript;
        GalleryScriptEditor.Diagnostics = CannedScriptData.BuildDiagnostics();
        GalleryScriptEditor.HighlightedLine = 5;
        // The handler is attached after Text is set, so the echo stays empty until the first edit.
        // Lines are newlines plus one, so "a\nb\n" reports 3 lines.
        System.ComponentModel.DependencyPropertyDescriptor
            .FromProperty(ScriptEditor.TextProperty, typeof(ScriptEditor))
            .AddValueChanged(GalleryScriptEditor, (_, _) =>
                GalleryScriptEditorEcho.Text = $"Text: {GalleryScriptEditor.Text.Length} chars, {GalleryScriptEditor.Text.Count(c => c == '\n') + 1} lines");

        // ObjectListPane section: the new and duplicate commands mutate the items collection,
        // selecting what they produce.
        var actions = new System.Collections.ObjectModel.ObservableCollection<ObjectListItem>(CannedListData.BuildActions());
        GalleryObjectListPane.Items = actions;
        // BuildActions must return at least one item, or indexing 0 throws.
        GalleryObjectListPane.SelectedItem = actions[0];
        GalleryObjectListPane.NewCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(() =>
        {
            // Every new item gets the same title, so repeated clicks produce duplicate titles.
            var created = new ObjectListItem("New action", "no triggers · 0 steps");
            actions.Add(created);
            GalleryObjectListPane.SelectedItem = created;
        });
        GalleryObjectListPane.DuplicateCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(() =>
        {
            // With nothing selected, duplicate does nothing.
            if (GalleryObjectListPane.SelectedItem is { } source)
            {
                var copy = new ObjectListItem(source.Title + " (copy)", source.SubtitleMono, source.Badges);
                // The copy lands directly after its source rather than at the end.
                actions.Insert(actions.IndexOf(source) + 1, copy);
                GalleryObjectListPane.SelectedItem = copy;
            }
        });

        // DataTable section: canned hotkey records.
        GalleryDataTable.ItemsSource = CannedListData.BuildHotkeys();

        // ConflictBanner section: ResolveCommand is a canned no-op.
        GalleryConflictBannerWarn.ResolveCommand = new CommunityToolkit.Mvvm.Input.RelayCommand(() => { /* canned -- no-op */ });

        // QualifierTable section: canned rules over a FakeWindowScanService (no native call).
        GalleryQualifierTable.ScanService = new FakeWindowScanService();
        GalleryQualifierTable.Rules = new System.Collections.ObjectModel.ObservableCollection<QualifierRule>(CannedListData.BuildQualifierRules());

        // Modifier pickers: both samples hold Ctrl + right button; the conflict sample also marks
        // disallowed picks, showing that ticked-yet-disallowed modifiers still round-trip.
        GalleryModifierPickerBasic.Modifiers = ModifierKey.Ctrl | ModifierKey.RightButton;
        // Both pickers hold the same modifiers; only the conflict sample differs, through
        // DisallowedKeys. LeftButton is disallowed there even though it is not ticked.
        GalleryModifierPickerConflict.Modifiers = ModifierKey.Ctrl | ModifierKey.RightButton;
        GalleryModifierPickerConflict.DisallowedKeys =
        [
            new(ModifierKey.Ctrl,
                "Ctrl is also the configured ignore-modifier key -- holding it cancels gesture capture "
                + "before a Before modifier can be observed.",
                IsPlatformOwned: false),
            new(ModifierKey.RightButton,
                "Right is a configured draw button and can never be held as a modifier -- "
                + "pressing it always tries to arm its own capture.",
                IsPlatformOwned: false),
            new(ModifierKey.LeftButton,
                "Left is a configured draw button and can never be held as a modifier.",
                IsPlatformOwned: false),
        ];

        // Region: one cell already selected on first view.
        GalleryRegionCellGridWindow.SelectedCells = [new RegionCell(2, 2)];

        // KeyComboCapture: basic sample uses the owner's shared service passed in;
        // the rejected sample only shows its reject reason.
        GalleryKeyComboCaptureBasic.CaptureService = keyComboCaptureService;
        // This sample gets no capture service and only displays the reject reason.
        GalleryKeyComboCaptureRejected.RejectReason = "\"§\" can't be used in a key combo.";
    }

    private void OnGalleryDeleteClick(object sender, RoutedEventArgs e)
    {
        // Both a selection and an items collection are required; otherwise the click does nothing.
        if (GalleryObjectListPane.SelectedItem is not { } item
            || GalleryObjectListPane.Items is not { } items)
        {
            return;
        }

        // The consequence lines are fixed text and are the same for every item.
        var confirmed = ConfirmDeleteDialog.Confirm(this, item.Title,
            ["Remove its 2 triggers", "Remove it from the Chrome group"]);
        // The echo is written whether or not the delete goes ahead.
        GalleryObjectListEcho.Text = confirmed ? $"deleted: {item.Title}" : "delete cancelled";
        if (confirmed)
        {
            // The item leaves the collection only after confirmation.
            items.Remove(item);
        }
    }
}
