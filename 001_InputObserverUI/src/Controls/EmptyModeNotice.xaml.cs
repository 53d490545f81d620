/*
 * Code-behind for a user control whose markup is loaded by `InitializeComponent`; it exposes a
 * `Steps` dependency property holding an `ActionStepsViewModel` that callers set or bind.
 */
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Actions;

namespace Input.Observer.UI.Controls;

public partial class EmptyModeNotice : UserControl
{
    public static readonly DependencyProperty StepsProperty = DependencyProperty.Register(
        nameof(Steps),
        typeof(ActionStepsViewModel),
        typeof(EmptyModeNotice));

    public EmptyModeNotice()
    {
        InitializeComponent();
    }

    public ActionStepsViewModel Steps
    {
        get => (ActionStepsViewModel)GetValue(StepsProperty);
        set => SetValue(StepsProperty, value);
    }
}
