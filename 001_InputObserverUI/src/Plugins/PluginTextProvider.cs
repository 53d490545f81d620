/*
 * Turns plugin states, outcomes and counts from the plugin UI into sentences for display. Each
 * method picks one string from Strings with a switch, and a default arm catches every value not
 * listed, so an unexpected enum value still yields text. Formats are filled in through one helper
 * in CurrentCulture. Names supplied by plugins or purchases go through Bidi.Name first, and name
 * lists are joined with the culture's list separator and a space. The class keeps no state.
 */
using System.Globalization;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Plugins;

/// <summary>
/// The production <see cref="IPluginTextProvider"/>: every sentence comes from <see cref="Strings"/>,
/// formatted in <see cref="CultureInfo.CurrentCulture"/>; names pass through <see cref="Bidi.Name"/>.
/// </summary>
public sealed class PluginTextProvider : IPluginTextProvider
{
    /// <summary>
    /// CurrentCulture decides how numbers in the arguments print, such as the bit in the
    /// unknown-capability text or the shuffle counts.
    /// </summary>
    private static string Format(string format, params object[] args) =>
        string.Format(CultureInfo.CurrentCulture, format, args);

    /// <summary>
    /// Any status not named here, including values outside the enum, reads as not in use.
    /// </summary>
    public string Status(PluginStatus status) => status switch
    {
        PluginStatus.Healthy => Strings.PluginsStatusHealthy,
        PluginStatus.NotResponding => Strings.PluginsStatusNotResponding,
        PluginStatus.Disabled => Strings.PluginsStatusDisabled,
        PluginStatus.AutoDisabled => Strings.PluginsStatusAutoDisabled,
        PluginStatus.Starting => Strings.PluginsStatusStarting,
        PluginStatus.Stopped => Strings.PluginsStatusStopped,
        _ => Strings.PluginsStatusNotInUse,
    };

    /// <summary>A bit with no name of its own reads with its number.</summary>
    public string Capability(int bit) => (PluginCapability)(1u << bit) switch
    {
        PluginCapability.Drawing => Strings.PluginsCapabilityDrawing,
        PluginCapability.Hint => Strings.PluginsCapabilityHint,
        PluginCapability.DisplayMessage => Strings.PluginsCapabilityDisplayMessage,
        PluginCapability.Commands => Strings.PluginsCapabilityCommands,
        PluginCapability.Builtins => Strings.PluginsCapabilityBuiltins,
        PluginCapability.ScriptEngine => Strings.PluginsCapabilityScriptEngine,
        PluginCapability.Settings => Strings.PluginsCapabilitySettings,
        PluginCapability.Styles => Strings.PluginsCapabilityStyles,
        PluginCapability.HostedSettings => Strings.PluginsCapabilityHostedSettings,
        PluginCapability.Events => Strings.PluginsCapabilityEvents,
        PluginCapability.ActionObserver => Strings.PluginsCapabilityActionObserver,
        PluginCapability.Licensed => Strings.PluginsCapabilityLicensed,
        _ => Format(Strings.PluginsCapabilityUnknownFormat, bit),
    };

    public string AddFailure(PluginAddResult result)
    {
        // The names are joined up front even for outcomes that don't show them. With a list
        // separator of "," the names A and B become "A, B", each wrapped by Bidi.Name.
        var names = string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", result.Colliding.Select(Bidi.Name));
        // The default arm gives the handshake text, which is also what
        // ChannelPluginService.AddAsync reports when the channel fails, so both cases read the
        // same.
        return result.Outcome switch
        {
            PluginAddOutcome.ExeNotFound => Strings.PluginsErrorExeNotFound,
            PluginAddOutcome.GetChannelNameFailed => Strings.PluginsErrorGetChannelNameFailed,
            PluginAddOutcome.GetChannelNameTimedOut => Strings.PluginsErrorGetChannelNameTimedOut,
            PluginAddOutcome.GetChannelNameMalformed => Strings.PluginsErrorGetChannelNameMalformed,
            PluginAddOutcome.ChannelNameCollision => Format(Strings.PluginsErrorChannelNameCollisionFormat, names),
            PluginAddOutcome.ProtocolTooOld => Strings.PluginsErrorProtocolTooOld,
            PluginAddOutcome.BuiltinCatalogInvalid => Strings.PluginsErrorBuiltinCatalogInvalid,
            PluginAddOutcome.BuiltinPrefixCollision => Format(Strings.PluginsErrorBuiltinPrefixCollisionFormat, names),
            PluginAddOutcome.EngineKeyCollision => Format(Strings.PluginsErrorEngineKeyCollisionFormat, names),
            _ => Strings.PluginsErrorHandshakeOrPingTimedOut,
        };
    }

    /// <summary>
    /// The plugin name is wrapped by Bidi.Name before it goes into the format.
    /// </summary>
    public string RendererChosen(string pluginName) => Format(Strings.PluginsAddedRendererFormat, Bidi.Name(pluginName));

    /// <summary>
    /// NotConnected and any outcome not listed fall to the default text, which covers the preview
    /// fallbacks from ChannelPluginService.
    /// </summary>
    public string PreviewFailure(PluginPreviewStartOutcome outcome) => outcome switch
    {
        PluginPreviewStartOutcome.UnknownPlugin => Strings.PluginsPreviewErrorUnknownPlugin,
        PluginPreviewStartOutcome.NothingToPreview => Strings.PluginsPreviewErrorNothingToPreview,
        PluginPreviewStartOutcome.Busy => Strings.PluginsPreviewErrorBusy,
        PluginPreviewStartOutcome.MainThreadCallTimedOut => Strings.PluginsPreviewErrorTimedOut,
        _ => Strings.PluginsPreviewErrorNotConnected,
    };

    public string OpenSettingsFailure() => Strings.PluginsOpenSettingsError;

    /// <summary>
    /// status is read only when the outcome is neither Unavailable nor TimedOut. SaveFailed then
    /// gives the save text and any other status gives the refusal text; for example, outcome Ok
    /// with status Ok reads as refused.
    /// </summary>
    public string SettingsFailure(PluginSettingsOutcome outcome, SettingsStatus status) => outcome switch
    {
        PluginSettingsOutcome.Unavailable => Strings.PluginsSettingsUnavailable,
        PluginSettingsOutcome.TimedOut => Strings.PluginsSettingsTimedOut,
        _ => status == SettingsStatus.SaveFailed ? Strings.PluginsSettingsSaveFailed : Strings.PluginsSettingsRefused,
    };

    public string ChangeRefused() => Strings.PluginsChangeRefused;

    /// <summary>
    /// The message goes into the format as given, not through Bidi.Name.
    /// </summary>
    public string ConnectError(string message) => Format(Strings.PluginsConnectErrorFormat, message);

    /// <summary>
    /// Only mode decides the text: Disabled and Plugin have their own, and anything else reads as
    /// classic. A Plugin mode with an empty renderer name reads as having no renderer.
    /// </summary>
    public string ModeOption(PluginCapability capability, PresentationOwner mode, string rendererName) => mode switch
    {
        PresentationOwner.Disabled => Strings.AppearancePageOwnerDisabledOption,
        PresentationOwner.Plugin => rendererName.Length > 0 ? Bidi.Name(rendererName) : Strings.AppearancePageModeRendererNone,
        _ => Strings.AppearancePageModeClassic,
    };

    /// <summary>
    /// An empty renderer name picks the no-renderer title instead of formatting an empty name.
    /// </summary>
    public string RendererGapTitle(string rendererName) => rendererName.Length > 0
        ? Format(Strings.AppearancePageRendererGapTitleFormat, Bidi.Name(rendererName))
        : Strings.AppearancePageRendererGapNoneTitle;

    /// <summary>
    /// Any reason not listed reads as having no renderer.
    /// </summary>
    public string RendererGap(RendererGapReason reason) => reason switch
    {
        RendererGapReason.Starting => Strings.AppearancePageRendererGapStarting,
        RendererGapReason.SwitchedOff => Strings.AppearancePageRendererGapSwitchedOff,
        RendererGapReason.NotRunning => Strings.AppearancePageRendererGapNotRunning,
        RendererGapReason.NotDrawing => Strings.AppearancePageRendererGapNotDrawing,
        _ => Strings.AppearancePageRendererGapNoRenderer,
    };

    /// <summary>The resources carry no style names, so the key is the name.</summary>
    public string StyleName(string key) => key;

    /// <summary>The resources carry no category names, so the key is the name.</summary>
    public string StyleCategory(string key) => key;

    /// <summary>
    /// outdated picks which of the two formats the renderer name fills.
    /// </summary>
    public string RendererOffersNoStyles(string rendererName, bool outdated) => Format(
        outdated ? Strings.AppearancePageGalleryOutdatedRendererFormat : Strings.AppearancePageGalleryNoStylesRendererFormat,
        Bidi.Name(rendererName));

    /// <summary>
    /// Names are joined as in AddFailure, but only the three saved outcomes show them; an outcome
    /// not listed reads as not a purchase.
    /// </summary>
    public string StylePurchase(StylePurchaseOutcome outcome, IReadOnlyList<string> styleNames)
    {
        var names = string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", styleNames.Select(Bidi.Name));
        return outcome switch
        {
            StylePurchaseOutcome.Saved => Format(Strings.StylePurchaseSavedFormat, names),
            StylePurchaseOutcome.AlreadyAdded => Strings.StylePurchaseAlreadyAdded,
            StylePurchaseOutcome.SavedOtherLicense => Format(Strings.StylePurchaseOtherLicenseFormat, names),
            StylePurchaseOutcome.SavedNoLicense => Format(Strings.StylePurchaseNoLicenseFormat, names),
            StylePurchaseOutcome.SaveFailed => Strings.StylePurchaseSaveFailed,
            _ => Strings.StylePurchaseNotAPurchase,
        };
    }

    /// <summary>
    /// The reason goes in as given, not through Bidi.Name.
    /// </summary>
    public string StylePurchaseUnreadable(string reason) => Format(Strings.StylePurchaseUnreadableFormat, reason);

    public string AddonPurchaseState(bool purchased) =>
        purchased ? Strings.PluginsPurchaseStatePurchased : Strings.PluginsPurchaseStateNotPurchased;

    /// <summary>
    /// Saved with no add-on names drops the list and uses the plain saved text. SaveFailed, which
    /// ChannelPluginService.AddPurchaseAsync also returns when the channel fails, reuses the
    /// settings save-failed string.
    /// </summary>
    public string AddonPurchase(StylePurchaseOutcome outcome, IReadOnlyList<string> addonNames) => outcome switch
    {
        StylePurchaseOutcome.Saved => addonNames.Count > 0
            ? Format(Strings.PluginsPurchaseSavedFormat,
                string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ", addonNames.Select(Bidi.Name)))
            : Strings.PluginsPurchaseSaved,
        StylePurchaseOutcome.AlreadyAdded => Strings.StylePurchaseAlreadyAdded,
        StylePurchaseOutcome.SavedOtherLicense => Strings.PluginsPurchaseOtherLicense,
        StylePurchaseOutcome.SavedNoLicense => Strings.PluginsPurchaseNoLicense,
        StylePurchaseOutcome.SaveFailed => Strings.PluginsSettingsSaveFailed,
        _ => Strings.PluginsPurchaseNotAPurchase,
    };

    public string AddonPurchaseNeedsNewerEngine() => Strings.PluginsPurchaseNeedsNewerEngine;

    public string AutoToday(string styleName) => Format(Strings.AppearancePageGalleryAutoTodayFormat, Bidi.Name(styleName));

    /// <summary>
    /// everyStyle wins over the counts. Otherwise picked and pickable fill format arguments 0 and
    /// 1, for example 3 and 8.
    /// </summary>
    public string ShufflePicks(bool everyStyle, int picked, int pickable) => everyStyle
        ? Strings.AppearancePageGalleryShufflePicksEvery
        : Format(Strings.AppearancePageGalleryShufflePicksFormat, picked, pickable);
}
