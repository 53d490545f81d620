/*
 * Turns one PluginInfo, a text provider and optional product info into the read-only data for one
 * plugin table row. The constructor resolves the status text, purchase state, buy link and
 * capability labels once. Most other members read through to Info on each access. Only
 * IsPreviewing can change after construction, and its setter raises change notification through
 * SetProperty.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Tables;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>One row in the Plugin Management table.
/// </summary>
public sealed class PluginRowViewModel : ObservableObject
{
    public PluginRowViewModel(PluginInfo info, IPluginTextProvider text,
        bool isRenderer = false, PluginProductInfo? product = null)
    {
        Info       = info;
        IsRenderer = isRenderer;
        StatusText = text.Status(info.Status);

        // Purchase fields are filled only when a product is given and it is Licensed. Otherwise
        // PurchaseStateText stays empty, IsPurchased stays false and BuyUrl stays null, so no
        // purchase text or button is shown.
        if (product is { Licensed: true })
        {
            IsPurchased       = product.State == PluginProductState.Owned;
            PurchaseStateText = text.AddonPurchaseState(IsPurchased);
            // A link is offered only for an add-on that is not owned and whose claim is valid. For
            // example, a Licensed product that is not Owned but has ClaimValid false gets purchase
            // text but no buy button.
            if (!IsPurchased && product.ClaimValid)
                BuyUrl = StoreLinks.AddonUrl(product.Key);
        }

        List<string> labels = new();
        // Each set bit of the 32-bit KnownClaims mask adds one label, in ascending bit order. For
        // example, a mask of 0b101 yields labels for bits 0 and 2.
        for (int i = 0; i < 32; ++i)
        {
            if ((info.KnownClaims & (1u << i)) != 0)
                labels.Add(text.Capability(i));
        }
        // An empty list, not null, when no bits are set, so HasCapabilities is false.
        CapabilityLabels = labels;
    }

    public PluginInfo                     Info             { get; }
    public string                         Id               => Info.Id;
    public string                         DisplayName      => Info.DisplayName;
    public string                         ExePath          => Info.ExePath;
    public bool                           IsEnabled        => Info.Enabled;
    public PluginStatus                   Status           => Info.Status;
    public string                         StatusText       { get; }
    public IReadOnlyList<string>          CapabilityLabels { get; }
    public bool                           HasCapabilities  => CapabilityLabels.Count > 0;

    // Add-ons: the claim marks premium.
    public bool      IsPaidAddon        => (Info.KnownClaims & 0x1000u) != 0;
    // Empty when no licensed product is known.
    public string    PurchaseStateText  { get; } = string.Empty;
    public bool      HasPurchaseState   => PurchaseStateText.Length > 0;
    public bool      IsPurchased        { get; }
    // Store page for this add-on, or null to render no button.
    public string?   BuyUrl             { get; }
    public bool      CanBuy             => BuyUrl is not null;
    public bool      IsRenderer         { get; }
    public bool      CanUseAsRenderer   => !IsRenderer && Info.IsRenderingPlugin &&
                                           Info.Enabled && !Info.AutoDisabledDueToFailure;
    public bool      IsExtension        => Info.IsExtension;
    public bool      AllowsEngineCallbacks => Info.AllowEngineCallbacks;
    public bool      CanRetry           => Info.AutoDisabledDueToFailure || Status == PluginStatus.Stopped;
    /// <summary>
    /// Preview and settings actions both require a Healthy or NotInUse status plus the matching
    /// claim bits.
    /// </summary>
    public bool      CanPreview         => (Status is PluginStatus.Healthy or PluginStatus.NotInUse) &&
                                           (Info.KnownClaims & (uint)PluginCapabilities.Previewable) != 0u;
    public bool      CanOpenSettings    => (Status is PluginStatus.Healthy or PluginStatus.NotInUse) &&
                                           (Info.KnownClaims & 0x140u) != 0u;
    public bool      HostsSettings      => (Info.KnownClaims & (uint)PluginCapability.HostedSettings) != 0u;

    private bool _isPreviewing;
    public bool IsPreviewing
    {
        get => _isPreviewing;
        set => SetProperty(ref _isPreviewing, value);
    }

    /// <summary>
    /// Any status not listed here falls through to Warn.
    /// </summary>
    public DataTableRowState RowState => Status switch
    {
        PluginStatus.Healthy or PluginStatus.Starting or PluginStatus.NotInUse => DataTableRowState.Normal,
        PluginStatus.Disabled or PluginStatus.Stopped   => DataTableRowState.Disabled,
        _                                                       => DataTableRowState.Warn,
    };
}
