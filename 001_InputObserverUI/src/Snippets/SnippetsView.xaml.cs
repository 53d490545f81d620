using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Snippets;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Localization;
using Input.Observer.UI.Actions;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Snippets;

/// <summary>
/// The Snippets page - reusable fragments. A full-width snippet list
/// (<see cref="ObjectListPane"/>) is always visible; selecting a snippet shows
/// its detail. It renders <see cref="SnippetsPageViewModel"/>.
/// </summary>
public partial class SnippetsView : UserControl
{
    /// <summary>
    /// The execution-mode options for the selected snippet's engine.
    /// Regenerated on selection change.
    /// </summary>
    public static readonly DependencyProperty EngineOptionsProperty =
        DependencyProperty.Register(
            nameof(EngineOptions),
            typeof(IReadOnlyList<ChoiceOption>),
            typeof(SnippetsView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    /// <summary>
    /// Set only by OnNameTextBoxLoaded, so it stays null until the name box has loaded; focus
    /// requests before that do nothing.
    /// </summary>
    private TextBox? _nameTextBox;

    /// <summary>
    /// Supplies the page with its view-model and the shared chord-capture service.
    /// </summary>
    public SnippetsView(SnippetsPageViewModel viewModel, IKeyComboCaptureService captureService)
    {
        ViewModel = viewModel;
        CaptureService = captureService;
        // Resolved from the app's service provider rather than passed in, so both constructors end
        // up with the same catalogue.
        ScriptCatalog = ((App)System.Windows.Application.Current).Services.GetRequiredService<IScriptCatalog>();
        // The view-model gets all of its display text from here, and any construction of this view
        // overwrites it.
        viewModel.NewSnippetName = Strings.SnippetsNewSnippetName;
        viewModel.CopyNameFormat = Strings.ActionEditorCopyNameFormat;
        viewModel.UncategorisedHeader = Strings.SnippetsUncategorised;
        viewModel.UsedByFormat = Strings.SnippetsUsedByFormat;
        viewModel.NameEmptyMessage = Strings.SnippetsNameEmpty;
        viewModel.NameInvalidMessage = Strings.SnippetsNameInvalid;
        viewModel.NameTakenFormat = Strings.SnippetsNameTakenFormat;
        viewModel.ConfirmConvertToScript =
            isRecording => MessageDialog.ConfirmConvertToScript(
                Window.GetWindow(this), Strings.SnippetsConvertToScriptPrompt, isRecording);
        // Focus the name box when the view-model asks for it - the page
        // itself cannot reach into the view - Begin Invoke at Input priority
        // so container generation and arrange have settled.
        viewModel.NameFocusRequested += () => Dispatcher.BeginInvoke(() =>
        {
            _nameTextBox?.Focus();
            _nameTextBox?.SelectAll();
        }, System.Windows.Threading.DispatcherPriority.Input);
        Controls.PageScope.SetPage(this, this);
        InitializeComponent();
        DataContext = viewModel;
        // Assigned after InitializeComponent because SnippetList is created by the XAML and is
        // null before it.
        SnippetList.DeleteCommand = new RelayCommand<ObjectListItem>(DeleteSnippet);
        viewModel.PropertyChanged += OnViewModelPropertyChanged;
        // Unloaded removes the handler, and nothing here adds it back if the control is loaded
        // again.
        Unloaded += (_, _) => viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        // Fills the options for whatever snippet is already selected, because no SelectedSnippet
        // change event fires for it.
        RefreshEngineOptions();
        // When the plugin catalogue changes, plugin engines and their extra execution-mode option
        // can appear or disappear, so both the steps and the options are rebuilt.
        Plugins.PluginCatalogWatch.Attach(this, () =>
        {
            ViewModel.Editor?.Steps.OnCatalogChanged();
            RefreshEngineOptions();
        });
    }

    /// <summary>
    /// Parameterless constructor for the DataTemplate path; pulls the singletons
    /// from the app's service provider.
    /// </summary>
    public SnippetsView()
        : this(
            ((App)System.Windows.Application.Current).Services
                .GetRequiredService<SnippetsPageViewModel>(),
            ((App)System.Windows.Application.Current).Services
                .GetRequiredService<IKeyComboCaptureService>())
    {
    }

    /// <summary>
    /// The page's view-model - the single source of truth.
    /// </summary>
    public SnippetsPageViewModel ViewModel { get; }

    /// <summary>
    /// The shell state shared by the list pane and the creation panes;
    /// forwarded from the view-model so bindings resolve through the view's
    /// DataContext.
    /// </summary>
    public AppShellState ShellState => ViewModel.ShellState;

    /// <summary>
    /// The process-wide chord-capture owner - held by the key-combo pane of
    /// the creation panes.
    /// </summary>
    public IKeyComboCaptureService CaptureService { get; }

    /// <summary>
    /// The script catalogue - the action-step input catalogues.
    /// </summary>
    public IScriptCatalog ScriptCatalog { get; }

    /// <summary>
    /// The execution-mode options for the selected snippet's engine,
    /// regenerated on selection change.
    /// </summary>
    public IReadOnlyList<ChoiceOption> EngineOptions
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(EngineOptionsProperty);
        private set => SetValue(EngineOptionsProperty, value);
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(SnippetsPageViewModel.SelectedSnippet))
        {
            RefreshEngineOptions();
        }
    }

    private void RefreshEngineOptions()
    {
        // Null when nothing is selected, which gives the non-"ahk" base choices and no plugin
        // option.
        var scriptEngine = ViewModel.SelectedSnippet?.Script.Engine;
        var options = new List<ChoiceOption>(
            ActionEditorOptions.ExecutionModeChoices(scriptEngine == "ahk"));
        // Plugin engines get at most one extra option, added only when the built-in catalogue
        // yields one.
        if (ScriptEngines.IsPluginKey(scriptEngine))
        {
            var command = ActionEditorOptions.ExecutionModeOption(
                scriptEngine,
                ((App)System.Windows.Application.Current).Services.GetRequiredService<Input.Observer.Config.Core.Steps.IBuiltinCatalog>());
            if (command is not null)
            {
                options.Add(command);
            }
        }

        // The property is replaced only when the list differs element by element (using
        // ChoiceOption equality), so selecting another snippet with the same engine leaves the
        // bound list untouched.
        if (!options.SequenceEqual(EngineOptions))
        {
            EngineOptions = options;
        }
    }

    private void OnNameTextBoxLoaded(object sender, RoutedEventArgs e)
        => _nameTextBox = (TextBox)sender;

    // Commit on blur or Enter.
    private void OnNameLostFocus(object sender, RoutedEventArgs e)
        => ViewModel.CommitNameCommand.Execute(null);

    /// <summary>
    /// Enter commits without moving focus, so a later blur commits the same name again;
    /// CommitNameCommand sees both calls.
    /// </summary>
    private void OnNameKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            ViewModel.CommitNameCommand.Execute(null);
            e.Handled = true;
        }
    }

    /// <summary>
    /// Copies the call hint for the selected snippet to the clipboard.
    /// Inert when no snippet is selected.
    /// </summary>
    private void OnCopyCallHintClick(object sender, RoutedEventArgs e)
    {
        var snippet = ViewModel.SelectedSnippet;
        if (snippet is null)
        {
            return;
        }

        // SetText throws COMException when the clipboard cannot be opened; the copy is then
        // silently skipped.
        try
        {
            System.Windows.Clipboard.SetText(string.Format(
                CultureInfo.CurrentCulture, Strings.SnippetsCallHintFormat, snippet.Name));
        }
        catch (System.Runtime.InteropServices.COMException)
        {
            // Clipboard locked by another process - nothing to do.
        }
    }

    /// <summary>
    /// Acts on the current selection; when nothing is selected, DeleteSnippet returns at once.
    /// </summary>
    private void OnRowMenuDeleteClick(object sender, RoutedEventArgs e)
        => DeleteSnippet(ViewModel.SelectedItem);

    /// <summary>
    /// Confirms and deletes the given snippet, or explains why a snippet
    /// that still has callers cannot be deleted.
    /// Selects the snippet first, so the confirmation and the view-model
    /// delete act on the row that was asked to go.
    /// </summary>
    private void DeleteSnippet(ObjectListItem? item)
    {
        if (item is null)
        {
            return;
        }

        // Selecting the row first makes SelectedSnippet, IsDeleteBlocked and Callers describe this
        // row; DeleteSnippetCommand takes no argument and deletes the selection.
        ViewModel.SelectedItem = item;
        var snippet = ViewModel.SelectedSnippet;
        // Selecting an item does not guarantee a snippet behind it; in that case nothing is shown.
        if (snippet is null)
        {
            return;
        }

        var owner = Window.GetWindow(this);
        // While callers remain, no confirmation is offered, only a warning listing each caller on
        // its own bulleted line.
        if (ViewModel.IsDeleteBlocked)
        {
            var callers = string.Join(
                Environment.NewLine,
                ViewModel.Callers.Select(c => "• " + SnippetCallSiteTextConverter.Title(c)));
            MessageDialog.Show(
                owner,
                string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.SnippetsDeleteBlockedTitleFormat,
                    Bidi.Name(snippet.Name)),
                string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.SnippetsDeleteBlockedDetailFormat,
                    callers),
                MessageDialogKind.Warning);
            return;
        }

        // Deletion happens only on confirmation; cancelling leaves the row selected.
        if (ConfirmDeleteDialog.Confirm(owner, snippet.Name, [Strings.SnippetsDeleteImpact]))
        {
            ViewModel.DeleteSnippetCommand.Execute(null);
        }
    }
}
