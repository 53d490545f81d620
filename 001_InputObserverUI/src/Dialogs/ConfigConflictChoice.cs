/*
 * The user's choices when the saved config conflicts with current edits.
 */
namespace Input.Observer.UI.Dialogs;

public enum ConfigConflictChoice
{
    KeepEditing,
    Reload,
    Overwrite,
}
