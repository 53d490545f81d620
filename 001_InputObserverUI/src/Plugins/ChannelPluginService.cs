/*
 * Turns each IPluginService call into one ConfigPipeClient request and runs it through Try, so a
 * channel failure becomes a fallback value chosen per method while any other exception reaches the
 * caller. Most methods return the engine's answer untouched. ListAsync, AddAsync and SettingsAsync
 * reshape wire records into the UI's own types, and GetProductsAsync and GetPreviewPluginIdAsync
 * turn empty answers into empty or null results. The class holds no fields, so the calls share no
 * state and need no set order.
 */
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.UI.ConfigPipe;

namespace Input.Observer.UI.Plugins;

/// <summary>
/// The production <see cref="IPluginService"/> over the engine's ConfigPipe plugin, style, preview
/// and store calls. A channel failure reads as the trouble answer each call documents (null, false,
/// an empty or unavailable page); whatever the engine answers is passed on as it is.
/// </summary>
public sealed class ChannelPluginService : IPluginService
{
    /// <summary>
    /// Copies the engine's plugin status into UI records: the renderer id is passed through, and
    /// the three presentation modes are rebuilt from their wire values.
    /// </summary>
    public async Task<PluginList?> ListAsync(CancellationToken cancellationToken = default)
    {
        // The null fallback is what marks a channel failure here, and a null status returns before
        // any field is read.
        var status = await Try(() => ConfigPipeClient.ListPluginsAsync(cancellationToken), null);
        if (status is null) return null;
        // Each wire entry maps field for field onto a PluginInfo, so a field added on the wire
        // reaches the UI only once it is copied here as well.
        var plugins = status.Plugins.Select(p => new PluginInfo(
            p.Id, p.DisplayName, p.ExePath, p.Enabled, p.AutoDisabledDueToFailure, p.CurrentlyHealthy,
            Capabilities: p.Capabilities, Starting: p.Starting, BuiltinPrefix: p.BuiltinPrefix,
            EngineKey: p.EngineKey, AllowEngineCallbacks: p.AllowEngineCallbacks,
            StoppedByPlugin: p.StoppedByPlugin, OwnedCapabilities: p.OwnedCapabilities,
            Dormant: p.Dormant, LastKnownClaims: p.LastKnownClaims)).ToList();
        // The casts take the wire numbers as PresentationOwner values without checking them; a
        // number the enum does not define comes through as an undefined enum value.
        return new PluginList(plugins, status.RendererId, new PresentationModes(
            (PresentationOwner)status.TrailMode, (PresentationOwner)status.HintMode, (PresentationOwner)status.MessageMode));
    }

    /// <summary>The capability goes over the wire as its bit, the mode as its value.</summary>
    public Task<bool> SetModeAsync(PluginCapability capability, PresentationOwner mode, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.SetPresentationOwnerAsync((byte)capability, (byte)mode, cancellationToken), false);

    /// <summary>
    /// Every bool method here falls back to false, so false can mean either a channel failure or a
    /// false answer from the engine, and the caller cannot tell which.
    /// </summary>
    public Task<bool> SetRendererAsync(string pluginId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.SetRendererAsync(pluginId, cancellationToken), false);

    /// <summary>A channel failure reads as the handshake not answering.</summary>
    public async Task<PluginAddResult> AddAsync(string exePath, CancellationToken cancellationToken = default)
    {
        // The explicit nullable type argument and the async lambda let the engine's result share a
        // type with the null fallback.
        var result = await Try<AddPluginResult?>(async () => await ConfigPipeClient.AddPluginAsync(exePath, cancellationToken), null);
        // With no answer, the result reads as a handshake timeout, which is also the text
        // PluginTextProvider.AddFailure uses as its default. An answer has its outcome cast
        // numerically and carries the new id and the colliding names along.
        return result is null
            ? new PluginAddResult(PluginAddOutcome.HandshakeOrPingTimedOut)
            : new PluginAddResult((PluginAddOutcome)result.Outcome, result.NewPluginId, result.CollidingPluginNames);
    }

    public Task<bool> RemoveAsync(string pluginId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.RemovePluginAsync(pluginId, cancellationToken), false);

    public Task<bool> SetEnabledAsync(string pluginId, bool enabled, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.SetPluginEnabledAsync(pluginId, enabled, cancellationToken), false);

    public Task<bool> RetryAsync(string pluginId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.RetryPluginAsync(pluginId, cancellationToken), false);

    public Task<bool> OpenSettingsAsync(string pluginId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.OpenPluginSettingsAsync(pluginId, cancellationToken), false);

    public Task<bool> SetAllowEngineCallbacksAsync(string pluginId, bool allow, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.SetPluginAllowEngineCallbacksAsync(pluginId, allow, cancellationToken), false);

    /// <summary>
    /// firstEntry is the index the page starts at and is passed on unchanged; on a channel failure
    /// the page reports Unavailable.
    /// </summary>
    public Task<PluginCatalogPage> GetCatalogPageAsync(string pluginId, string culture, int firstEntry, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.GetPluginCatalogPageAsync(pluginId, culture, firstEntry, cancellationToken),
            new PluginCatalogPage(PluginCatalogOutcome.Unavailable));

    /// <summary>
    /// NotConnected is the fallback for all three preview starts, and
    /// PluginTextProvider.PreviewFailure words it through its default branch.
    /// </summary>
    public Task<PluginPreviewStartOutcome> StartPreviewAsync(string pluginId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.StartPluginPreviewAsync(pluginId, cancellationToken), PluginPreviewStartOutcome.NotConnected);

    public Task<PluginPreviewStartOutcome> StartStylePreviewAsync(string pluginId, uint styleId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.StartStylePreviewAsync(pluginId, styleId, cancellationToken), PluginPreviewStartOutcome.NotConnected);

    /// <summary>
    /// The parts flags travel as one byte; the region goes over as given.
    /// </summary>
    public Task<PluginPreviewStartOutcome> StartStyleDemoAsync(string pluginId, uint styleId, PixelRect region,
        StyleDemoParts parts = StyleDemoParts.Trail, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.StartStyleDemoAsync(pluginId, styleId, region, (byte)parts, cancellationToken),
            PluginPreviewStartOutcome.NotConnected);

    /// <summary>The request and reply bodies are the plugin's own format, written and read by
    /// <see cref="HostedSettingsCodec"/>.</summary>
    public async Task<HostedSettingsReply> SettingsAsync(string pluginId, HostedSettingsRequest request, CancellationToken cancellationToken = default)
    {
        // This template stands for every failed answer: status Ok, the numeric fields zero and the
        // rest null, so only Outcome tells the caller what went wrong.
        var unavailable = new HostedSettingsReply(PluginSettingsOutcome.Unavailable, SettingsStatus.Ok, null, 0, 0, null, null);
        // The request is encoded before the call. The reply tuple is nullable so the null fallback
        // can stand for a channel failure.
        var reply = await Try<(PluginSettingsOutcome Outcome, byte[] Body)?>(
            async () => await ConfigPipeClient.PluginSettingsAsync(pluginId, HostedSettingsCodec.WriteRequest(request), cancellationToken),
            null);
        // A channel failure returns the template unchanged, with outcome Unavailable.
        if (reply is not { } answer) return unavailable;
        // Any outcome but Ok copies the template with only the outcome swapped. For example,
        // TimedOut gives TimedOut with status Ok, which SettingsFailure words as a timeout. Only
        // an Ok reply has its body decoded, and request.Op tells the codec which reply shape to
        // read.
        return answer.Outcome != PluginSettingsOutcome.Ok
            ? unavailable with { Outcome = answer.Outcome }
            : HostedSettingsCodec.ReadResponse(answer.Body, request.Op);
    }

    public Task<bool> StopPreviewAsync(CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.StopPluginPreviewAsync(cancellationToken), false);

    /// <summary>
    /// On a channel failure the page is Unavailable and its second value is 0.
    /// </summary>
    public Task<StyleListPage> GetStylesPageAsync(string pluginId, int firstEntry, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.ListStylesPageAsync(pluginId, firstEntry, cancellationToken),
            new StyleListPage(StyleListOutcome.Unavailable, 0));

    public Task<bool> SetStyleAsync(string pluginId, uint styleId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.SetStyleAsync(pluginId, styleId, cancellationToken), false);

    /// <summary>
    /// No answer offers no choices: both lists are empty.
    /// </summary>
    public Task<TrailChoices> GetTrailChoicesAsync(string pluginId, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.GetTrailChoicesAsync(pluginId, cancellationToken), new TrailChoices([], []));

    /// <summary>
    /// The defaults, an empty plugin id and style 0, are sent to the engine like any other value.
    /// </summary>
    public Task<bool> SetButtonStyleAsync(MouseButton button, ButtonTrail trail, string pluginId = "", uint styleId = 0u,
        CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.SetButtonStyleAsync(button, trail, pluginId, styleId, cancellationToken), false);

    public Task<bool> SetShuffleStylesAsync(string pluginId, IReadOnlyList<uint> styleIds, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.SetShuffleStylesAsync(pluginId, styleIds, cancellationToken), false);

    /// <summary>The engine checks the seller's signed file; a channel failure saved nothing.</summary>
    public Task<StylePurchaseResult> AddStylePurchaseAsync(byte[] bytes, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.AddStylePurchaseAsync(bytes, cancellationToken),
            new StylePurchaseResult(StylePurchaseOutcome.SaveFailed, []));

    /// <summary>
    /// Event pages share the catalog's outcome type, so a channel failure reads as the same
    /// Unavailable.
    /// </summary>
    public Task<PluginEventPage> GetEventsPageAsync(string pluginId, string culture, int firstEntry, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.GetPluginEventsPageAsync(pluginId, culture, firstEntry, cancellationToken),
            new PluginEventPage(PluginCatalogOutcome.Unavailable));

    /// <summary>With no answer nothing is owned: the list is empty.</summary>
    public async Task<IReadOnlyList<PluginProductInfo>> GetProductsAsync(CancellationToken cancellationToken = default)
        => await Try(() => ConfigPipeClient.GetPluginProductsAsync(cancellationToken), null) ?? [];

    /// <summary>The engine checks the publisher's signed file; a channel failure saved nothing.</summary>
    public Task<PurchaseResult> AddPurchaseAsync(byte[] bytes, CancellationToken cancellationToken = default)
        => Try(() => ConfigPipeClient.AddPurchaseAsync(bytes, cancellationToken),
            new PurchaseResult(StylePurchaseOutcome.SaveFailed, [], []));

    /// <summary>The engine answers "" for no preview; that reads as null.</summary>
    public async Task<string?> GetPreviewPluginIdAsync(CancellationToken cancellationToken = default)
    {
        // The empty-string fallback folds a channel failure into the no-preview case, so both
        // return null.
        var id = await Try(() => ConfigPipeClient.GetPluginPreviewStateAsync(cancellationToken), string.Empty);
        return string.IsNullOrEmpty(id) ? null : id;
    }

    /// <summary>Only channel failures turn into <paramref name="fallback"/>; other exceptions propagate.</summary>
    private static async Task<T> Try<T>(Func<Task<T>> call, T fallback)
    {
        // The await sits inside the try, so the filter sees a fault from the returned task as well
        // as one thrown while the call starts; exceptions the when filter rejects are never
        // caught.
        try { return await call(); }
        catch (Exception ex) when (ConfigPipeClient.IsChannelFailure(ex)) { return fallback; }
    }
}
