/*
 * Code-behind for the global events page. It connects the injected page view model to localized
 * labels and a confirmation dialog. It also publishes two engine dropdown lists, with and without
 * the ahk choice, as dependency properties for the XAML to bind. Both lists are built once at
 * construction. They are rebuilt whenever the plugin catalog changes, after each row's open step
 * editor has been told about the change. Services the constructors don't receive are pulled from
 * the application's service container through Application.Current.
 */
namespace Input.Observer.UI.GlobalEvents;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Steps;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Actions;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Plugins;
using Microsoft.Extensions.DependencyInjection;
using Resources;

public partial class GlobalEventsView : UserControl
{
    /// <summary>
    /// The default is an empty array, so bindings read an empty list rather than null until
    /// RefreshEngineOptions assigns the real one.
    /// </summary>
    public static readonly DependencyProperty EngineOptionsWithoutAhkProperty =
        DependencyProperty.Register(
            nameof(EngineOptionsWithoutAhk), typeof(IReadOnlyList<ChoiceOption>), typeof(GlobalEventsView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    public static readonly DependencyProperty EngineOptionsWithAhkProperty =
        DependencyProperty.Register(
            nameof(EngineOptionsWithAhk), typeof(IReadOnlyList<ChoiceOption>), typeof(GlobalEventsView),
            new PropertyMetadata(Array.Empty<ChoiceOption>()));

    /// <summary>
    /// PageScope is set before InitializeComponent, so it is already in place while the XAML tree
    /// is built. The view model is assigned first because RefreshEngineOptions and the catalog
    /// handler both read ViewModel.Rows.
    /// </summary>
    public GlobalEventsView(GlobalEventsPageViewModel viewModel, IKeyComboCaptureService captureService)
    {
        ViewModel = viewModel;
        CaptureService = captureService;
        ScriptCatalog = ((App)System.Windows.Application.Current).Services.GetRequiredService<IScriptCatalog>();

        viewModel.SystemEventsLabel = Strings.GlobalEventsBannerSystemEvents;
        viewModel.WheelThrottleLabel = Strings.GlobalEventsBannerWheelThrottle;
        // The owner window is looked up with Window.GetWindow(this) at the moment the view model
        // asks. The view therefore has to be hosted in a window by then. The isRecording flag is
        // passed straight through to the dialog.
        viewModel.ConfirmConvertToScript = isRecording =>
            MessageDialog.ConfirmConvertToScript(
                Window.GetWindow(this), Strings.GlobalEventsConvertToScriptPrompt, isRecording);

        PageScope.SetPage(this, this);

        InitializeComponent();
        DataContext = viewModel;

        RefreshEngineOptions();

        // When the plugin catalog changes, let each open step editor catch up and rebuild the
        // engine options.
        PluginCatalogWatch.Attach(this, () =>
        {
            foreach (var row in ViewModel.Rows)
            {
                // A row with no open editor has a null Editor and is skipped. Steps are notified
                // before the engine lists are rebuilt.
                row.Editor?.Steps.OnCatalogChanged();
            }

            RefreshEngineOptions();
        });
    }

    /// <summary>
    /// Parameterless constructor for XAML instantiation. It resolves both dependencies from the
    /// application's container and delegates to the main constructor.
    /// </summary>
    public GlobalEventsView()
        : this(
            ((App)System.Windows.Application.Current).Services.GetRequiredService<GlobalEventsPageViewModel>(),
            ((App)System.Windows.Application.Current).Services.GetRequiredService<IKeyComboCaptureService>())
    {
    }

    public GlobalEventsPageViewModel ViewModel { get; }

    public AppShellState ShellState => ViewModel.ShellState;
    public IKeyComboCaptureService CaptureService { get; }
    public IScriptCatalog ScriptCatalog { get; }

    public IReadOnlyList<ChoiceOption> EngineOptionsWithoutAhk
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(EngineOptionsWithoutAhkProperty);
        private set => SetValue(EngineOptionsWithoutAhkProperty, value);
    }

    public IReadOnlyList<ChoiceOption> EngineOptionsWithAhk
    {
        get => (IReadOnlyList<ChoiceOption>)GetValue(EngineOptionsWithAhkProperty);
        private set => SetValue(EngineOptionsWithAhkProperty, value);
    }

    /// <remarks>
    /// Rebuilds the engine-dropdown options from the built-in catalog together with every row's
    /// current engine.
    /// </remarks>
    private void RefreshEngineOptions()
    {
        var catalog = ((App)System.Windows.Application.Current).Services.GetRequiredService<IBuiltinCatalog>();
        // The row engines are snapshotted with ToArray, so both calls below receive the same list.
        // The two calls differ only in the flag that includes or leaves out the ahk choice.
        var rowEngines = ViewModel.Rows.Select(r => r.ScriptEngine).ToArray();
        EngineOptionsWithoutAhk = ActionEditorOptions.ExecutionModeChoices(false, catalog, rowEngines);
        EngineOptionsWithAhk = ActionEditorOptions.ExecutionModeChoices(true, catalog, rowEngines);
    }
}
