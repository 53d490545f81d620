using System.Collections.Generic;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>
/// Turns the payload of an SP.net item into a body: one method for each kind
/// of payload a profile item can hold.
/// </summary>
public interface ISpBodyTranslator {
    /// <summary>The body for a script payload.</summary>
    SpTranslation TranslateScript(string javaScript);

    /// <summary>The body for a step payload.</summary>
    SpTranslation TranslateSteps(IReadOnlyList<SpActionStep> steps);
}
