/*
 * Asks the user for a config password through a password dialog, with the wording picked from the
 * prompt reason. The active window owns the dialog, falling back to the main window. The dialog
 * runs synchronously, and its result is wrapped in a completed task.
 */
using System.Linq;
using System.Windows;
using Input.Observer.Config.Core.Model;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.ConfigPipe;

public sealed class ConfigPasswordPrompt : IConfigPasswordPrompt
{
    public Task<string?> PromptAsync(ConfigPasswordPromptReason reason)
    {
        // Any reason other than a required password on open or save gets the wrong-password wording.
        var prompt = reason switch
        {
            ConfigPasswordPromptReason.OpenRequired => Strings.ConfigPasswordPromptOpen,
            ConfigPasswordPromptReason.SaveRequired => Strings.ConfigPasswordPromptSave,
            _ => Strings.ConfigPasswordPromptWrong,
        };
        var owner = Application.Current?.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
            ?? Application.Current?.MainWindow;
        // An owner that is not visible is passed as null.
        return Task.FromResult(PasswordDialog.ShowEnter(owner is { IsVisible: true } ? owner : null, prompt));
    }
}
