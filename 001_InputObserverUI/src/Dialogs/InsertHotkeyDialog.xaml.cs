/*
 * Asks the user for a key combination in a modal dialog, whose KeyComboCapture control records
 * keys through the app's IKeyComboCaptureService. Each change to the captured combo is parsed
 * again with KeyComboGrammar, and OK is enabled only while it parses. Ask parses once more after
 * OK and returns the modifier and virtual key, or null.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Resources;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Dialogs;

public partial class InsertHotkeyDialog : Window
{
    private InsertHotkeyDialog()
    {
        InitializeComponent();
        Title = Strings.InsertHotkeyDialogTitle;
        Capture.CaptureService = ((App)Application.Current).Services.GetRequiredService<IKeyComboCaptureService>();
        // The combo dependency property is watched through a DependencyPropertyDescriptor. The
        // handler is removed on Closed, since the descriptor would otherwise keep a reference to
        // the dialog.
        var comboProperty = DependencyPropertyDescriptor.FromProperty(Controls.KeyComboCapture.ComboProperty, typeof(Controls.KeyComboCapture));
        comboProperty.AddValueChanged(Capture, OnComboChanged);
        Closed += (_, _) => comboProperty.RemoveValueChanged(Capture, OnComboChanged);
        // Focus moves to the capture box after load, when it can take keyboard focus.
        Loaded += (_, _) => Capture.FocusCapture();
    }

    private void OnComboChanged(object? sender, EventArgs e)
        => OkButton.IsEnabled = TryGetCombo(out _, out _);

    public static (ModifierKey Modifier, int VirtualKey)? Ask(Window? owner)
    {
        var dialog = new InsertHotkeyDialog();
        if (owner is not null) dialog.Owner = owner;
        // The result comes only from a combo that still parses, and the control's AllowAnyKey
        // setting is passed to the grammar.
        return dialog.ShowDialog() == true && dialog.TryGetCombo(out var modifier, out var virtualKey)
            ? (modifier, virtualKey)
            : null;
    }

    /// <summary>The captured combination, when the box holds one that parses.</summary>
    private bool TryGetCombo(out ModifierKey modifier, out int virtualKey)
        => KeyComboGrammar.TryParse(Capture.Combo ?? string.Empty, out modifier, out virtualKey, Capture.AllowAnyKey);

    private void OnCancelClick(object sender, RoutedEventArgs e) => DialogResult = false;
    private void OnOkClick(object sender, RoutedEventArgs e) => DialogResult = true;
}
