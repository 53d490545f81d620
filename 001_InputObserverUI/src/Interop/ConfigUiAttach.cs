using System.Runtime.InteropServices;

namespace Input.Observer.UI.Interop;

/// <summary>
/// The window message another process posts to the help window to show a help topic
/// (<c>wParam</c> = the <see cref="Help.HelpTopic"/>).
/// </summary>
internal static class ConfigUiAttach
{
    internal static readonly uint ShowHelpMessage = RegisterWindowMessageW("InputObserver.ConfigUI.ShowHelp");

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern uint RegisterWindowMessageW(string message);
}
