/*
 * Fixed property-name strings that tag the config UI's main window and its help window.
 */
namespace Input.Observer.UI.Interop;

internal static class ConfigUiWindowIdentity
{
    internal const string MainWindowPropertyName = "InputObserver.ConfigUI.MainWindow";
    internal const string HelpWindowPropertyName = "InputObserver.ConfigUI.HelpWindow";
}
