using Input.Observer.Config.Core.Appearance;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
///     Turns the plugin identifiers the page carries back into the text the screen shows, each outcome to its own
///     sentence. The only <c>app.</c> keys the Plugins ViewModels use come from here.
/// </summary>
public interface IPluginTextProvider
{
    /// <summary>The short word for a status.</summary>
    string Status(PluginStatus status);

    /// <summary>The name of one capability bit, or of a combination of them, joined with commas.</summary>
    string Capability(int bit);

    /// <summary>The sentence for one add attempt going wrong.</summary>
    string AddFailure(PluginAddResult result);

    /// <summary>The sentence for a plugin being chosen as the drawer.</summary>
    string RendererChosen(string pluginName);

    /// <summary>The sentence for a Test that did not start; <c>Busy</c> never reaches here, the caller sets the button instead.</summary>
    string PreviewFailure(PluginPreviewStartOutcome outcome);

    /// <summary>The sentence for a settings window that did not open.</summary>
    string OpenSettingsFailure();

    /// <summary>The sentence for a settings read or change that did not happen.</summary>
    string SettingsFailure(PluginSettingsOutcome outcome, SettingsStatus status);

    /// <summary>The sentence for a mode change the page did not apply.</summary>
    string ChangeRefused();

    /// <summary>The sentence for the tray list not being reachable, with the client's own line for the context.</summary>
    string ConnectError(string message);

    /// <summary>The text of one mode option, with the plugin's own name in it for the two plugin modes.</summary>
    string ModeOption(PluginCapability capability, PresentationOwner mode, string rendererName);

    /// <summary>The short name for why a style's pixels are being skipped.</summary>
    string RendererGapTitle(string rendererName);

    /// <summary>The sentence under the card naming why the style would vanish.</summary>
    string RendererGap(RendererGapReason reason);

    /// <summary>The English display name of a style, or <paramref name="key" /> when the catalog does not carry it.</summary>
    string StyleName(string key);

    /// <summary>The English display name of a group, or <paramref name="key" /> when the catalog does not carry it.</summary>
    string StyleCategory(string key);

    /// <summary>The empty state of the catalog: the renderer has nothing of this capability.</summary>
    string RendererOffersNoStyles(string rendererName, bool outdated);

    /// <summary>The headline of a style-pack purchase, with the names appended only for the outcomes that unlocked some.</summary>
    /// <param name="outcome">What adding the purchase did.</param>
    /// <param name="styleNames">The styles the purchase unlocked, already in display form.</param>
    string StylePurchase(StylePurchaseOutcome outcome, IReadOnlyList<string> styleNames);

    /// <summary>The reason an unreadable purchase file gave.</summary>
    string StylePurchaseUnreadable(string reason);

    /// <summary>The line saying whose add-on purchase this computer holds, the offer when it holds none.</summary>
    /// <param name="purchased">Whether this computer holds an add-on purchase.</param>
    string AddonPurchaseState(bool purchased);

    /// <summary>The headline of an add-on purchase, with the feature names appended for the file shapes that unlocked some.</summary>
    /// <param name="outcome">What adding the purchase did.</param>
    /// <param name="addonNames">The features the purchase unlocked, already in display form.</param>
    string AddonPurchase(StylePurchaseOutcome outcome, IReadOnlyList<string> addonNames);

    /// <summary>The warning that an add-on purchase file came from a newer engine than this Config, so opening the store would have discarded it.</summary>
    string AddonPurchaseNeedsNewerEngine();

    /// <summary>The line under the Pretend button naming the style the shuffle packs stand for today.</summary>
    string AutoToday(string styleName);

    /// <summary>The shuffle's read of its group's size, naming the everything case and saying when there is only one choice.</summary>
    /// <param name="everyStyle">Whether the group is every style the list knows.</param>
    /// <param name="picked">How many styles the group picks.</param>
    /// <param name="pickable">How many the plugin could pick from.</param>
    string ShufflePicks(bool everyStyle, int picked, int pickable);
}
