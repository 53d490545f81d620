using Input.Observer.Config.Core.Appearance;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// The core's <see cref="IPluginTextProvider"/>: plain invariant text naming the identifier or
/// outcome. The app registers its localized provider in place of this one.
/// </summary>
public sealed class InvariantPluginTextProvider : IPluginTextProvider
{
    public string Status(PluginStatus status) => status.ToString();

    public string Capability(int bit) => ((PluginCapability)(1u << bit)).ToString();

    public string AddFailure(PluginAddResult result) => result.Colliding.Count == 0
        ? $"The plugin was not added ({result.Outcome})."
        : $"The plugin was not added ({result.Outcome}: {string.Join(", ", result.Colliding)}).";

    public string RendererChosen(string pluginName) => $"{pluginName} now draws.";

    public string PreviewFailure(PluginPreviewStartOutcome outcome) => $"The preview did not start ({outcome}).";

    public string OpenSettingsFailure() => "The settings did not open.";

    public string SettingsFailure(PluginSettingsOutcome outcome, SettingsStatus status) =>
        $"The settings were not changed ({outcome}, {status}).";

    public string ChangeRefused() => "The change was refused.";

    public string ConnectError(string message) => $"The engine could not be reached: {message}";

    public string ModeOption(PluginCapability capability, PresentationOwner mode, string rendererName) =>
        mode == PresentationOwner.Plugin && rendererName.Length > 0 ? rendererName : mode.ToString();

    public string RendererGapTitle(string rendererName) => rendererName;

    public string RendererGap(RendererGapReason reason) => reason.ToString();

    public string StyleName(string key) => key;

    public string StyleCategory(string key) => key;

    public string RendererOffersNoStyles(string rendererName, bool outdated) =>
        outdated ? $"{rendererName} is too old to offer styles." : $"{rendererName} offers no styles.";

    public string StylePurchase(StylePurchaseOutcome outcome, IReadOnlyList<string> styleNames) =>
        styleNames.Count == 0 ? outcome.ToString() : $"{outcome}: {string.Join(", ", styleNames)}";

    public string StylePurchaseUnreadable(string reason) => $"The purchase file could not be read: {reason}";

    public string AddonPurchaseState(bool purchased) => purchased ? "Purchased" : "Not purchased";

    public string AddonPurchase(StylePurchaseOutcome outcome, IReadOnlyList<string> addonNames) =>
        addonNames.Count == 0 ? outcome.ToString() : $"{outcome}: {string.Join(", ", addonNames)}";

    public string AddonPurchaseNeedsNewerEngine() => "The purchase file needs a newer engine.";

    public string AutoToday(string styleName) => $"Today: {styleName}";

    public string ShufflePicks(bool everyStyle, int picked, int pickable) =>
        everyStyle ? "Every style" : $"{picked} of {pickable}";
}
