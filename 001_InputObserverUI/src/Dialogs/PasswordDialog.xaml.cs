using System.Windows;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Dialogs;

/// <summary>A themed mask-as-you-type password dialog used to set, change/remove, or enter a password, so a
/// typed password is never displayed in clear.</summary>
public partial class PasswordDialog : Window
{
    /// <summary>
    /// The mode is kept so OnOkClick knows which boxes must be filled in.
    /// </summary>
    private readonly PasswordDialogMode _mode;

    private PasswordDialog(PasswordDialogMode mode)
    {
        _mode = mode;
        InitializeComponent();

        var title = mode switch
        {
            PasswordDialogMode.Set => Strings.PasswordDialogSetTitle,
            PasswordDialogMode.Change => Strings.PasswordDialogChangeTitle,
            _ => Strings.PasswordDialogEnterTitle,
        };
        Tag = title;
        TitleText.Text = title;

        // Enter mode: a single password box; the others show new (+ confirm) rows, and Change mode also the
        // current-password row.
        CurrentRow.Visibility = mode == PasswordDialogMode.Change ? Visibility.Visible : Visibility.Collapsed;
        // The confirm row is shown in both Set and Change modes. Only Enter mode hides it.
        ConfirmRow.Visibility = mode == PasswordDialogMode.Enter ? Visibility.Collapsed : Visibility.Visible;
        RemoveHintText.Visibility = mode == PasswordDialogMode.Change ? Visibility.Visible : Visibility.Collapsed;
        NewLabel.Text = mode == PasswordDialogMode.Enter ? Strings.PasswordDialogEnterLabel : Strings.PasswordDialogNewLabel;
    }

    /// <summary>Set-a-new-(or-different)-password prompt: only the new-password + confirm boxes.</summary>
    /// <returns>the typed password, or null if cancelled</returns>
    public static string? ShowSet(Window? owner)
    {
        var dialog = new PasswordDialog(PasswordDialogMode.Set) { Owner = owner };
        // The boxes are read after the window has closed, through the dialog instance that is
        // still held.
        return dialog.ShowDialog() == true ? dialog.NewBox.Password : null;
    }

    /// <summary>Change-or-remove prompt: current-password + new-password (+ confirm) boxes — clearing the
    /// new-password boxes to blank removes protection, so the caller gets a plain tuple rather than having
    /// to distinguish "change" from "remove".</summary>
    /// <returns>(current, new) passwords, or null if cancelled</returns>
    public static (string Current, string New)? ShowChangeOrRemove(Window? owner)
    {
        var dialog = new PasswordDialog(PasswordDialogMode.Change) { Owner = owner };
        // New may be an empty string, which means the caller should remove protection.
        return dialog.ShowDialog() == true ? (dialog.CurrentBox.Password, dialog.NewBox.Password) : null;
    }

    /// <summary>Enter-a-password prompt: a single password box, optionally preceded by the caller's
    /// already-localized explanation (null = no extra prompt line). Centred on screen when there is no
    /// owner.</summary>
    /// <returns>the typed password, or null if cancelled</returns>
    public static string? ShowEnter(Window? owner, string? message = null)
    {
        var dialog = new PasswordDialog(PasswordDialogMode.Enter) { Owner = owner };
        if (!string.IsNullOrEmpty(message))
        {
            dialog.PromptText.Text = message;
            dialog.PromptText.Visibility = Visibility.Visible;
        }
        // Without an owner there is nothing to centre on, so the dialog centres on the screen.
        if (owner == null) dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        return dialog.ShowDialog() == true ? dialog.NewBox.Password : null;
    }

    /// <summary>
    /// DialogResult is set only when every check passes. Otherwise the dialog stays open and shows
    /// the status text.
    /// </summary>
    private void OnOkClick(object sender, RoutedEventArgs e)
    {
        // The previous status is cleared so that only the current failure is shown.
        StatusText.Message = null;
        // Change mode always needs the CURRENT password; a blank new-password box then deliberately
        // means "remove protection" rather than an error, so a blank NEW password is only a mismatch
        // if the confirm box doesn't match it. Set mode's new password must be non-empty.
        if (_mode == PasswordDialogMode.Change && CurrentBox.Password.Length == 0)
        {
            StatusText.Message = Strings.PasswordDialogBlankStatus;
            return;
        }
        // Enter mode: just the one box must be non-empty.
        if (_mode == PasswordDialogMode.Enter && NewBox.Password.Length == 0)
        {
            StatusText.Message = Strings.PasswordDialogBlankStatus;
            return;
        }
        if (_mode == PasswordDialogMode.Set && NewBox.Password.Length == 0)
        {
            StatusText.Message = Strings.PasswordDialogBlankStatus;
            return;
        }
        // A blank new password and a blank confirm compare equal, so Change mode accepts them as
        // "remove". A blank new password with a confirm of "x" is a mismatch.
        if (_mode != PasswordDialogMode.Enter && NewBox.Password != ConfirmBox.Password)
        {
            StatusText.Message = Strings.PasswordDialogMismatchStatus;
            return;
        }
        DialogResult = true;
    }

    private void OnCancelClick(object sender, RoutedEventArgs e) => DialogResult = false;
}
