/*
 * Hosts the script view of an action's steps as a user control with three dependency properties:
 * the steps, the script catalog and advanced mode. None of them has a change callback and nothing
 * in this class reads them, so any reaction to a new value comes from bindings on them.
 */
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Scripts;

namespace Input.Observer.UI.Controls;

/// <summary>
/// The <see cref="ScriptEditor"/> editing an action's steps as a flat script instead of as
/// rows, under the switch between rows and code and the steps' problems.
/// </summary>
public partial class StepsCodeView : UserControl
{
    /// <summary>
    /// Defaults to null, so the control starts with no steps.
    /// </summary>
    public static readonly DependencyProperty StepsProperty =
        DependencyProperty.Register(
            nameof(Steps),
            typeof(ActionStepsViewModel),
            typeof(StepsCodeView),
            new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Defaults to null like Steps, and setting it triggers no code in this class.
    /// </summary>
    public static readonly DependencyProperty CatalogProperty =
        DependencyProperty.Register(
            nameof(Catalog),
            typeof(IScriptCatalog),
            typeof(StepsCodeView),
            new PropertyMetadata(defaultValue: null));

    /// <summary>
    /// Defaults to false. Unlike StepRow, toggling it runs no code here.
    /// </summary>
    public static readonly DependencyProperty IsAdvancedModeProperty =
        DependencyProperty.Register(
            nameof(IsAdvancedMode),
            typeof(bool),
            typeof(StepsCodeView),
            new PropertyMetadata(defaultValue: false));

    public StepsCodeView()
    {
        // The only code the constructor runs. It builds the content declared for this control.
        InitializeComponent();
    }

    public ActionStepsViewModel? Steps
    {
        get => (ActionStepsViewModel?)GetValue(StepsProperty);
        set => SetValue(StepsProperty, value);
    }

    public IScriptCatalog? Catalog
    {
        get => (IScriptCatalog?)GetValue(CatalogProperty);
        set => SetValue(CatalogProperty, value);
    }

    public bool IsAdvancedMode
    {
        get => (bool)GetValue(IsAdvancedModeProperty);
        set => SetValue(IsAdvancedModeProperty, value);
    }
}
