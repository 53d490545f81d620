/*
 * The four answers a dialog about unsaved changes can return.
 */
namespace Input.Observer.UI.Dialogs;

public enum UnsavedChangesDialogResult
{
    KeepEditing,
    Discard,
    Save,
    SaveToFile,
}
