using System.Windows;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Dialogs;

/// <summary>The choice made in the prompt shown when closing/switching/reloading/creating a new profile while there are
/// unsaved edits: a message with how many unsaved edits and whether the profile can be saved, a note when discarding
/// does not undo already applied changes, then "keep editing" / "discard" / "save" (or "save to file" when there is
/// nothing to save to). The caller maps Save→save then proceed, Discard→proceed, KeepEditing→do nothing.</summary>
public partial class UnsavedChangesDialog : Window
{
    /// <summary>
    /// KeepEditing is the default so that closing the window any other way loses nothing.
    /// </summary>
    private UnsavedChangesDialogResult _result = UnsavedChangesDialogResult.KeepEditing;

    private UnsavedChangesDialog(int unsavedCount, bool canSave, bool discardUndoesApplied)
    {
        InitializeComponent();
        // The canSave flag picks which pair of resource keys is used for the message.
        MessageText.Text = canSave
            ? CountText.Of(unsavedCount, "UnsavedChangesDialogMessageConnectedOne", "UnsavedChangesDialogMessageConnectedFormat")
            : CountText.Of(unsavedCount, "UnsavedChangesDialogMessageOne", "UnsavedChangesDialogMessageFormat");
        AppliedNoteText.Visibility = discardUndoesApplied ? Visibility.Visible : Visibility.Collapsed;
        // Exactly one of Save and Save to file is ever visible.
        SaveButton.Visibility = canSave ? Visibility.Visible : Visibility.Collapsed;   // nothing to save to → no Save button at all
        // When there is nothing to save to, offer Save to file instead.
        SaveToFileButton.Visibility = canSave ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <returns>the user's choice: KeepEditing (default — also what the window's close button maps to), Discard, Save,
    /// or SaveToFile.</returns>
    public static UnsavedChangesDialogResult Show(Window owner, int unsavedCount, bool canSave, bool discardUndoesApplied)
    {
        // An owner is required here, so there is no centre-screen fallback.
        var dialog = new UnsavedChangesDialog(unsavedCount, canSave, discardUndoesApplied) { Owner = owner };
        dialog.ShowDialog();
        // Every button handler sets the result before calling Close, so the result is final by the
        // time ShowDialog returns.
        return dialog._result;
    }

    private void OnKeepEditingClick(object sender, RoutedEventArgs e) { _result = UnsavedChangesDialogResult.KeepEditing; Close(); }
    private void OnDiscardClick(object sender, RoutedEventArgs e) { _result = UnsavedChangesDialogResult.Discard; Close(); }
    private void OnSaveClick(object sender, RoutedEventArgs e) { _result = UnsavedChangesDialogResult.Save; Close(); }
    private void OnSaveToFileClick(object sender, RoutedEventArgs e) { _result = UnsavedChangesDialogResult.SaveToFile; Close(); }
}
