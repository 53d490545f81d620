/*
 * Supplies the labeled choices for what happens on a console message, pairing each
 * ConsoleMessageAction value with its localized display string.
 */
using System.Collections.Generic;
using Input.Observer.Config.Core.General;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.DiagnosticConsole;

internal static class ConsolePageOptions
{
    /// <summary>
    /// Expression-bodied, so every read builds a fresh three-item list in this fixed order.
    /// </summary>
    public static IReadOnlyList<LabeledOption<ConsoleMessageAction>> ConsoleMessageActionOptions =>
    [
        new LabeledOption<ConsoleMessageAction>(ConsoleMessageAction.DoNothing, Strings.GeneralPageMessageActionNothingOption),
        new LabeledOption<ConsoleMessageAction>(ConsoleMessageAction.ShowMessageBox, Strings.GeneralPageMessageActionMessageBoxOption),
        new LabeledOption<ConsoleMessageAction>(ConsoleMessageAction.OpenConsole, Strings.GeneralPageMessageActionOpenConsoleOption),
    ];
}
