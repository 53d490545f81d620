using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Localization;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Dialogs;

/// <summary>A themed message dialog that replaces the raw Win32 <c>MessageBox</c>: a kind (which picks the system
/// sound), a title, a body, and an OK (or Cancel + action) row — styled from the resource dictionary, so it follows
/// the language and the theme. Use it for short confirmations / notices / errors.</summary>
public partial class MessageDialog : Window
{
    /// <summary>
    /// The constructor is private so that only Show and Confirm build the dialog, and each of them
    /// sets up its own button row.
    /// </summary>
    private MessageDialog(string title, string message)
    {
        InitializeComponent();
        // The window title is isolated so a mixed-direction name keeps its own reading order; the in-window
        // text blocks are isolated by BidiText.
        Title = Bidi.Isolate(title);
        BidiText.Set(TitleText, title);
        BidiText.Set(MessageText, message);
    }

    /// <summary>Show a message with a single OK button (an alert / notice / error). Closing it (OK/Escape) just
    /// closes it. <paramref name="owner"/> may be null.</summary>
    public static void Show(Window? owner, string title, string message, MessageDialogKind kind = MessageDialogKind.Information)
    {
        var dialog = new MessageDialog(title, message);
        dialog.CancelButton.Visibility = Visibility.Collapsed;
        // The hidden Cancel button gives up IsCancel so that Escape goes only to the visible OK
        // button.
        dialog.CancelButton.IsCancel = false;
        dialog.ConfirmButton.Content = Strings.MessageDialogOk;
        dialog.ConfirmButton.IsDefault = true;
        // OK is both the default and the cancel button, so Enter and Escape both close the dialog.
        // Show ignores the result anyway.
        dialog.ConfirmButton.IsCancel = true;   // Escape closes it
        // Information plays no sound. Only Warning and Error are audible.
        switch (kind)
        {
            case MessageDialogKind.Warning: SystemSounds.Exclamation.Play(); break;
            case MessageDialogKind.Error: SystemSounds.Hand.Play(); break;
        }
        dialog.ShowModal(owner);
    }

    /// <summary>Show a confirmation question and return true when the user chose the confirm action (e.g. the
    /// OK in an "Are you sure?" message). <paramref name="destructive"/> makes the action button red and makes
    /// Cancel the default button. Escape/Cancel → false. <paramref name="cancelLabel"/> overrides the default
    /// "Cancel" label.</summary>
    public static bool Confirm(Window? owner, string title, string message, string confirmLabel, bool destructive = false,
        string? cancelLabel = null)
    {
        var dialog = new MessageDialog(title, message);
        dialog.ConfirmButton.Content = confirmLabel;
        if (cancelLabel != null) dialog.CancelButton.Content = cancelLabel;
        if (destructive)
        {
            // With a destructive action, Enter presses Cancel, so a reflexive Enter returns false.
            dialog.CancelButton.IsDefault = true;   // Enter keeps the safe action
            // Resource references are used instead of fixed brushes so the red button keeps
            // following the theme resources.
            dialog.ConfirmButton.SetResourceReference(System.Windows.Controls.Control.BackgroundProperty, "Danger");
            dialog.ConfirmButton.BorderThickness = new Thickness(0d);
            dialog.ConfirmButton.SetResourceReference(System.Windows.Controls.Control.ForegroundProperty, "OnDanger");
            dialog.ConfirmButton.FontWeight = FontWeights.SemiBold;
        }
        else dialog.ConfirmButton.IsDefault = true;
        // ShowDialog returns null when the window's close box is used, and comparing with true
        // turns that into false.
        return dialog.ShowModal(owner) == true;
    }

    /// <summary>The shared "Convert to script?" confirm: same title + confirm label, and the prompt text plus a
    /// "this ends the current recording" note when the convert is about to happen mid-recording.
    /// <paramref name="prompt"/> is the caller's explanation of what will change — callers localize it.</summary>
    public static bool ConfirmConvertToScript(Window? owner, string prompt, bool isRecording)
        => Confirm(owner, Strings.ActionEditorConvertToScriptTitle,
            isRecording ? prompt + Environment.NewLine + Environment.NewLine + Strings.ConvertToScriptRecordingNote : prompt,
            Strings.ConvertToScriptConfirm);

    private bool? ShowModal(Window? owner)
    {
        // With no owner there is nothing to centre on, so the dialog centres on the screen.
        if (owner != null) Owner = owner;
        else WindowStartupLocation = WindowStartupLocation.CenterScreen;
        return ShowDialog();
    }

    /// <summary>
    /// Setting DialogResult on a modal window closes it, and ShowDialog then returns this value.
    /// </summary>
    private void OnCancelClick(object sender, RoutedEventArgs e) => DialogResult = false;
    private void OnConfirmClick(object sender, RoutedEventArgs e) => DialogResult = true;
}
