/*
 * Keeps an in-memory plugin roster, renderer choice, presentation modes, style lists, hosted
 * settings pages, catalogues, event lists, products and purchases, and answers every
 * IPluginService call from that state. Each public call first checks Failure, then reads or
 * replaces entries in these collections and returns a completed task. Plugin records are replaced
 * wholesale with `with` copies, so later calls see the updated flags. ListAsync also advances
 * plugins that were starting, so the same roster can read differently on two listings in a row.
 * Tests drive the fake through the settable properties and read the recorded requests, purchases
 * and counters back.
 */
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// In-memory <see cref="IPluginService"/> for tests — no native DLL, no real plugin. It keeps
/// a small fake roster (the first-party styles first, healthy; "Sample Renderer", switched off
/// after failures; "Trail Recorder", disabled), can add optional sample plugins, and can be
/// told to fail or to hand back a fixed outcome.
/// </summary>
public sealed class FakePluginService : IPluginService
{
    /// <summary>
    /// Id of the first-party entry, which is always first in the fixed roster. It also keys
    /// StyleLists and is the starting RendererId.
    /// </summary>
    public const string StylesId = "00000000-0000-4000-8000-000000000301";
    /// <summary>
    /// Given as both current and last known claims of the first-party entry, so the two values
    /// agree from the start.
    /// </summary>
    private const uint StyleClaims = 399;

    /// <summary>A healthy integration that declares a step catalogue.</summary>
    public const string ExtensionSampleId = "00000000-0000-4000-8000-000000000304";
    /// <summary>An enabled plugin that is not running yet but is known to draw.</summary>
    public const string DormantSampleId = "00000000-0000-4000-8000-000000000305";

    /// <summary>A healthy plugin that offers events and a product.</summary>
    public const string EventSampleId = "00000000-0000-4000-8000-000000000306";
    /// <summary>The product of <see cref="EventSampleId"/>.</summary>
    public const uint EventSampleProductId = 0x0001_0001;
    /// <summary>
    /// Set only when StartStylePreviewAsync's preview starts with outcome Ok; StopPreviewAsync does
    /// not reset it.
    /// </summary>
    public uint? PreviewStyleId { get; private set; }
    /// <summary>
    /// Set by a successful StartStyleDemoAsync and cleared by StopPreviewAsync.
    /// </summary>
    public (uint StyleId, PixelRect Region)? Demo { get; private set; }

    /// <summary>Per-plugin style lists, locked entries included — the in-engine storefront.</summary>
    public Dictionary<string, IReadOnlyList<StyleInfo>> StyleLists { get; } = new()
    {
        [StylesId] =
        [
            new StyleInfo(1, StyleFlags.Free | StyleFlags.Sounds, Key: "comet", Name: "Comet"),
            new StyleInfo(6, StyleFlags.Sounds | StyleFlags.Locked,
                Key: "neonglow", Name: "Neon glow"),
            new StyleInfo(12, StyleFlags.None, Key: "sleigh", Name: "Sleigh Ride"),
            new StyleInfo(0x8000_0001, StyleFlags.Free | StyleFlags.Meta, Key: "auto", Name: "Auto"),
        ],
    };

    /// <summary>
    /// A plugin with no entry reads as selected style 0. SetStyleAsync removes the entry when given
    /// 0 rather than storing it.
    /// </summary>
    public Dictionary<string, uint> SelectedStyles { get; } = [];
    /// <summary>
    /// Holds only buttons whose trail is not Inherit, because SetButtonStyleAsync removes the entry
    /// for Inherit.
    /// </summary>
    public Dictionary<MouseButton, ButtonStyle> ButtonStyles { get; } = [];
    /// <summary>
    /// An empty set is never stored; SetShuffleStylesAsync removes the key instead.
    /// </summary>
    public Dictionary<string, IReadOnlyList<uint>> ShuffleSets { get; } = [];
    /// <summary>
    /// Largest slice GetStylesPageAsync returns. At 64, the four first-party styles come back in
    /// one page.
    /// </summary>
    public int StylePageSize { get; set; } = 64;

    /// <summary>
    /// Listing order is this list's order. The constructor appends optional samples after these
    /// three, and AddAsync inserts new plugins at index 0.
    /// </summary>
    private readonly List<PluginInfo> _plugins =
    [
        // The first-party styles come first.
        new(StylesId, "Input.Observer.Styles", @"C:\Program Files\Input.Observer\Input.Observer.Styles.exe",
            Enabled: true, AutoDisabledDueToFailure: false,
            CurrentlyHealthy: true, Capabilities: StyleClaims,
            StoppedByPlugin: false, BuiltinPrefix: string.Empty, EngineKey: string.Empty,
            Dormant: false, Starting: false,
            LastKnownClaims: StyleClaims),
        new("00000000-0000-4000-8000-000000000302", "Sample Renderer",
            @"C:\Program Files\Sample Renderer\SampleRenderer.exe",
            Enabled: true, AutoDisabledDueToFailure: true,
            CurrentlyHealthy: false, Capabilities: 0,
            StoppedByPlugin: false, BuiltinPrefix: string.Empty, EngineKey: string.Empty,
            Dormant: false, Starting: false,
            LastKnownClaims: 0),
        new("00000000-0000-4000-8000-000000000303", "Trail Recorder", @"D:\Tools\TrailRecorder\TrailRecorder.exe",
            Enabled: false, AutoDisabledDueToFailure: false,
            CurrentlyHealthy: false, Capabilities: 0,
            StoppedByPlugin: false, BuiltinPrefix: string.Empty, EngineKey: string.Empty,
            Dormant: false, Starting: false,
            LastKnownClaims: 0),
    ];

    /// <summary>
    /// An empty string means no renderer. RemoveAsync and SetEnabledAsync set it to empty when they
    /// touch the current renderer.
    /// </summary>
    public string RendererId { get; set; } = StylesId;
    /// <summary>
    /// Starting owners: trail and hint belong to the plugin, messages stay internal.
    /// </summary>
    public PresentationModes Modes { get; set; } = new(PresentationOwner.Plugin, PresentationOwner.Plugin, PresentationOwner.Internal);

    /// <summary>
    /// Per-plugin hosted settings. A plugin with no entry gets default pages, built on first
    /// use and kept here.
    /// </summary>
    public Dictionary<string, List<(SettingsSection Section, List<SettingField> Fields)>> HostedSettings { get; } = [];
    /// <summary>
    /// SettingsAsync appends every call here before checking the plugin, so unavailable calls are
    /// recorded too.
    /// </summary>
    public List<(string PluginId, HostedSettingsRequest Request)> SettingsRequests { get; } = [];

    /// <summary>
    /// Slice size for GetSection replies; a cursor past the first slice reads the following fields.
    /// </summary>
    public int SettingsPageSize { get; set; } = 64;

    /// <summary>Per-plugin step catalogues, keyed by plugin id.</summary>
    public Dictionary<string, IReadOnlyList<BuiltinInfo>> Catalogs { get; } = new()
    {
        [ExtensionSampleId] =
        [
            new BuiltinInfo("SampleTextGetReversed", "SampleTextGetReversed", "Returns the text reversed.", [new("text", ParameterValueKind.Text, null, false)], ParameterValueKind.Text),
            new BuiltinInfo("SampleMathGetSum", "SampleMathGetSum", "Adds two integers.", [new("a", ParameterValueKind.Integer, null, false), new("b", ParameterValueKind.Integer, null, false)], ParameterValueKind.Integer) { IsAdvanced = false },
        ],
    };

    /// <summary>
    /// Catalogue slice size. At 1, the two-entry sample catalogue takes requests at entries 0 and
    /// 1, and a request at 2 fails.
    /// </summary>
    public int PageSize { get; set; } = 1;
    /// <summary>
    /// Every AddStylePurchaseAsync call appends its bytes, whatever the outcome.
    /// </summary>
    public List<byte[]> StylePurchases { get; } = [];

    /// <summary>Per-plugin event catalogues, keyed by plugin id.</summary>
    public Dictionary<string, IReadOnlyList<PluginEventInfo>> EventCatalogs { get; } = new()
    {
        [EventSampleId] =
        [
            new PluginEventInfo("note_on", "Note played", "A key on the MIDI keyboard was pressed.",
                [new PluginEventValueInfo("Note", ParameterValueKind.Integer), new PluginEventValueInfo("Velocity", ParameterValueKind.Integer)]),
            new PluginEventInfo("pad_hit", "Pad hit", "A drum pad was struck.",
                [new PluginEventValueInfo("Pad", ParameterValueKind.Integer)]),
            new PluginEventInfo("knob_turned", "Knob turned", "A knob moved.", []),
        ],
    };

    /// <summary>
    /// Event slice size. At 2, the three sample events come as entries 0–1, then entry 2 alone; a
    /// cursor of 3 fails.
    /// </summary>
    public int EventPageSize { get; set; } = 2;

    /// <summary>Pinned per-plugin product states; <c>Locked</c> for one that is not pinned.</summary>
    public Dictionary<string, (uint Id, string ProtectedCode, PluginProductState State)> Products { get; } = [];

    /// <summary>
    /// Holds bytes only from AddPurchaseAsync calls made while EngineTooOldForPurchases is false.
    /// </summary>
    public List<byte[]> Purchases { get; } = [];

    /// <summary>
    /// Samples are appended in a fixed order: event sample, extension sample, dormant sample. All
    /// of them come after the three fixed entries.
    /// </summary>
    public FakePluginService(bool includeExtensionSample = false, bool includeDormantSample = false,
        bool includeEventSample = false)
    {
        if (includeEventSample)
        {
            // Starts healthy, with matching current and last known claims.
            _plugins.Add(new(EventSampleId, "MIDI Input", @"C:\Program Files\MIDI Input\MidiInput.exe",
                Enabled: true, AutoDisabledDueToFailure: false,
                CurrentlyHealthy: true, Capabilities: 7168,
                StoppedByPlugin: false, BuiltinPrefix: "Midi", EngineKey: string.Empty,
                Dormant: false, Starting: false,
                LastKnownClaims: 7168));
            // The product starts pinned as Locked. A Saved AddPurchaseAsync naming
            // EventSampleProductId turns it to Owned.
            Products[EventSampleId] = (EventSampleProductId, "midi-input", PluginProductState.Locked);
        }
        if (includeExtensionSample)
        {
            // Current capabilities are set but last known claims are zero. Which claims it reports
            // therefore depends on the record's KnownClaims, applied at the next listing.
            _plugins.Add(new(ExtensionSampleId, "Sample Plugin",
                @"C:\Program Files\Sample Plugin\SamplePlugin.exe",
                Enabled: true, AutoDisabledDueToFailure: false,
                CurrentlyHealthy: true, Capabilities: 48,
                StoppedByPlugin: false, BuiltinPrefix: "Sample", EngineKey: "sample",
                Dormant: false, Starting: false,
                LastKnownClaims: 0));
        }
        if (includeDormantSample)
        {
            // Enabled but not healthy, with only remembered claims. Whether it lists as dormant,
            // starting or healthy is left to ListAsync's serving test.
            _plugins.Add(new(DormantSampleId, "Neon Renderer",
                @"C:\Program Files\Neon Renderer\NeonRenderer.exe",
                Enabled: true, AutoDisabledDueToFailure: false,
                CurrentlyHealthy: false, Capabilities: 0,
                StoppedByPlugin: false, BuiltinPrefix: string.Empty, EngineKey: string.Empty,
                Dormant: false, Starting: false,
                LastKnownClaims: 67));
        }
    }

    /// <summary>Set to make the next <see cref="AddAsync"/> return this outcome.</summary>
    public PluginAddOutcome? FailNextAdd { get; set; }

    /// <summary>Claims the next added plugin reports — the fake's stand-in for its manifest.</summary>
    public uint NextAddClaims { get; set; }

    /// <summary>Set to make the next call throw.</summary>
    public Exception? Failure { get; set; }

    /// <summary>
    /// Recomputes each plugin's dormant, healthy and starting state from the current renderer and
    /// modes. It then snapshots the roster with owned capabilities and promotes starting plugins
    /// afterwards. Because of that order, a plugin reads Starting on one listing and healthy on the
    /// next.
    /// </summary>
    public Task<PluginList> ListAsync(CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Mirror the real engine: a dormant countdown is not healthy, and not running.
        for (var i = 0; i < _plugins.Count; i++)
        {
            var p = _plugins[i];
            // Every enabled plugin not switched off for failures and not stopped by itself counts
            // as wanting to run; the serving test then decides whether it is dormant or starting.
            var dormant = p.Enabled && !p.AutoDisabledDueToFailure && !p.StoppedByPlugin;
            // A renderer runs only while it is the chosen one and presents something;
            // every other plugin runs regardless.
            var presenting = Modes.Trail == PresentationOwner.Plugin
                || Modes.Hint == PresentationOwner.Plugin
                || Modes.Message == PresentationOwner.Plugin;
            // Example: with all three modes internal, even the chosen rendering plugin is not
            // serving. If it is enabled, it lists as Dormant with Capabilities 0, while keeping
            // LastKnownClaims.
            var serving = !p.IsRenderingPlugin || (p.Id == RendererId && presenting) || p.IsExtension;
            var healthy = p.CurrentlyHealthy && serving;
            // The last known claims are kept even while the plugin is not running.
            var known = p.KnownClaims;
            // Starting stays true only for a wanting, serving, unhealthy plugin that was already
            // starting or dormant. A plugin that simply failed earlier does not count as starting.
            _plugins[i] = p with
            {
                Dormant = dormant && !serving,
                CurrentlyHealthy = healthy,
                Capabilities = healthy ? known : 0,
                LastKnownClaims = known,
                Starting = dormant && serving && !healthy && (p.Starting || p.Dormant),
            };
        }
        // Report what each plugin owns now; starting plugins come up for the next listing.
        var apps = _plugins.Select(p => p with { OwnedCapabilities = OwnedBy(p) }).ToList();
        // Runs after the snapshot, so callers see Starting once. The next ListAsync then finds
        // these plugins healthy with their known claims.
        for (var i = 0; i < _plugins.Count; i++)
            if (_plugins[i].Starting)
                _plugins[i] = _plugins[i] with { Starting = false, CurrentlyHealthy = true, Capabilities = _plugins[i].KnownClaims };
        // The reply carries the renderer and modes as they stood during this call.
        return Task.FromResult(new PluginList(apps, RendererId, Modes));
    }

    public Task<bool> SetModeAsync(PluginCapability capability, PresentationOwner mode, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // The hint presentation cannot be switched off. The request is refused and Modes stays
        // unchanged.
        if (capability == PluginCapability.Hint && mode == PresentationOwner.Disabled)
            return Task.FromResult(false);
        // Any capability other than the three presentations leaves Modes as it was.
        Modes = capability switch
        {
            PluginCapability.Drawing => Modes with { Trail = mode },
            PluginCapability.Hint => Modes with { Hint = mode },
            PluginCapability.DisplayMessage => Modes with { Message = mode },
            _ => Modes,
        };
        // True only for the three presentation capabilities, which are the ones that just changed
        // Modes.
        return Task.FromResult(capability is PluginCapability.Drawing or PluginCapability.Hint or PluginCapability.DisplayMessage);
    }

    public Task<bool> SetRendererAsync(string pluginId, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // An empty id clears the renderer and always succeeds, without any lookup.
        if (pluginId != string.Empty)
        {
            var candidate = _plugins.FirstOrDefault(p => p.Id == pluginId);
            // A disabled plugin, or one that cannot draw, is refused; RendererId and Modes stay
            // unchanged.
            if (candidate is null || !candidate.Enabled || !candidate.IsRenderingPlugin)
                return Task.FromResult(false);   // not an installed plugin, or not able to draw
        }
        // Modes are only ever handed to the plugin here, never taken back. Switching renderers
        // keeps whatever the previous one was given.
        RendererId = pluginId;
        // The engine hands the new renderer the presentations it claims.
        var renderer = _plugins.FirstOrDefault(p => p.Id == pluginId);
        // No roster entry has an empty id, so clearing the renderer leaves Modes alone.
        if (renderer is not null) TakeModes(renderer.KnownClaims);
        return Task.FromResult(true);
    }

    /// <summary>Hands each presentation the renderer claims over to the plugin.</summary>
    private void TakeModes(uint claims) => Modes = new(
        (claims & (uint)PluginCapability.Drawing) != 0 ? PresentationOwner.Plugin : Modes.Trail,
        (claims & (uint)PluginCapability.Hint) != 0 ? PresentationOwner.Plugin : Modes.Hint,
        (claims & (uint)PluginCapability.DisplayMessage) != 0 ? PresentationOwner.Plugin : Modes.Message);

    /// <summary>What the plugin presents right now: only a healthy renderer, only what it claims and was given.</summary>
    private uint OwnedBy(PluginInfo plugin)
    {
        // Zero for every plugin except the current renderer, and zero for it too unless its Status
        // reads Healthy.
        if (plugin.Id != RendererId || plugin.Status != PluginStatus.Healthy) return 0;
        uint owned = 0;
        // Owned is the overlap of modes set to Plugin and the plugin's current Capabilities.
        // Example: modes (Plugin, Plugin, Internal) with a healthy renderer claiming all three
        // gives Drawing|Hint.
        foreach (var claim in new[] { PluginCapability.Drawing, PluginCapability.Hint, PluginCapability.DisplayMessage })
            if (Modes.For(claim) == PresentationOwner.Plugin && (plugin.Capabilities & (uint)claim) != 0) owned |= (uint)claim;
        return owned;
    }

    public Task<PluginAddResult> AddAsync(string exePath, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // A forced outcome is used once and cleared. Nothing is added, and no id or collision list
        // is returned.
        if (FailNextAdd is { } outcome)
        {
            FailNextAdd = null;
            return Task.FromResult(new PluginAddResult(outcome, null, null));
        }

        // Example: adding a path ending in "sample renderer.exe" gives the name "sample renderer".
        // That matches "Sample Renderer" case-insensitively, so the call returns
        // ChannelNameCollision listing the existing name.
        var name = Path.GetFileNameWithoutExtension(exePath);
        var collisions = _plugins.Where(p => string.Equals(p.DisplayName, name, StringComparison.OrdinalIgnoreCase)).ToList();
        if (collisions.Count > 0)
            return Task.FromResult(new PluginAddResult(PluginAddOutcome.ChannelNameCollision, null, collisions.Select(p => p.DisplayName).ToList()));

        // Claims are consumed: later adds report 0 unless a test sets NextAddClaims again.
        var claims = NextAddClaims;
        NextAddClaims = 0;
        var added = new PluginInfo(Guid.NewGuid().ToString("D"), name, exePath,
            Enabled: true, AutoDisabledDueToFailure: false,
            CurrentlyHealthy: true, Capabilities: claims,
            StoppedByPlugin: false, BuiltinPrefix: string.Empty, EngineKey: string.Empty,
            Dormant: false, Starting: false,
            LastKnownClaims: claims);
        // Inserted at index 0, so the new plugin lists ahead of every existing entry.
        _plugins.Insert(0, added);
        // A drawing-capable newcomer becomes the renderer right away and takes the presentations
        // it claims.
        if (added.IsRenderingPlugin) { RendererId = added.Id; TakeModes(claims); }
        return Task.FromResult(new PluginAddResult(PluginAddOutcome.Ok, added.Id, null));
    }

    public Task<bool> RemoveAsync(string pluginId, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Clears the renderer before removal; the result only reports whether an entry was
        // removed.
        if (pluginId == RendererId) RendererId = string.Empty;
        return Task.FromResult(_plugins.RemoveAll(p => p.Id == pluginId) > 0);
    }

    public Task<bool> SetEnabledAsync(string pluginId, bool enabled, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Clears the renderer even if the id is not in the roster; the returned flag comes from
        // Replace.
        if (!enabled && pluginId == RendererId)
            RendererId = string.Empty;   // disabling the renderer hands drawing back to us
        // Disabling clears health, starting and the failure flag, and keeps StoppedByPlugin.
        // Enabling an unhealthy plugin that is not switched off for failures marks it Starting,
        // which the next listings carry through to healthy.
        return Task.FromResult(Replace(pluginId, p => p with
        {
            Enabled = enabled,
            AutoDisabledDueToFailure = enabled && p.AutoDisabledDueToFailure,
            CurrentlyHealthy = enabled && p.CurrentlyHealthy,
            Starting = enabled && !p.CurrentlyHealthy && !p.AutoDisabledDueToFailure,
            StoppedByPlugin = !enabled && p.StoppedByPlugin,
        }));
    }

    public Task<bool> RetryAsync(string pluginId, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Puts the plugin back into Starting with every blocking flag cleared. At the next
        // ListAsync it stays Starting if serving, or turns Dormant if not.
        return Task.FromResult(Replace(pluginId, p => p with
        {
            Enabled = true,
            AutoDisabledDueToFailure = false,
            CurrentlyHealthy = false,
            Starting = true,
            StoppedByPlugin = false,
        }));
    }

    /// <summary>Replaces the plugin with <paramref name="pluginId"/> outright (returns whether it was found).</summary>
    public bool Update(string pluginId, Func<PluginInfo, PluginInfo> change) => Replace(pluginId, change);

    /// <summary>The plugin whose settings were last opened — tests read it back.</summary>
    public string? OpenedSettingsPluginId { get; private set; }

    public Task<bool> OpenSettingsAsync(string pluginId, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        var p = _plugins.FirstOrDefault(p => p.Id == pluginId);
        // Opens for a healthy or dormant plugin whose known claims include Settings. Current
        // Capabilities are not checked, so a dormant plugin with remembered claims qualifies.
        if (p is null || (!p.CurrentlyHealthy && !p.Dormant) || (p.KnownClaims & (uint)PluginCapability.Settings) == 0)
            return Task.FromResult(false);
        OpenedSettingsPluginId = pluginId;
        return Task.FromResult(true);
    }

    /// <summary>The pages a plugin serves on its own surface, built once and then kept.</summary>
    private List<(SettingsSection Section, List<SettingField> Fields)> SettingsFor(string pluginId)
    {
        // Pages are built once and stored. Later edits change the same lists, so values persist
        // across calls.
        if (HostedSettings.TryGetValue(pluginId, out var custom)) return custom;
        // Three fixed pages. A plugin with a style list also gets one page per non-Meta style; for
        // StylesId that is comet, neonglow and sleigh, six pages in all.
        List<(SettingsSection Section, List<SettingField> Fields)> pages = [
            (new("auto", "Style and calendar", 0, string.Empty, SoundOn: false), [
                new SettingField(SettingKind.Note, string.Empty, "These settings tune Auto.", 0, 0, 0, [], null, null, false),
                Field(SettingKind.Choice, "auto_today", "Auto draws today",
                    SettingValue.OfText(SettingKind.Choice, "sleigh"),
                    choices: [new SettingChoice("sleigh", "Sleigh Ride")]) with { ReadOnly = true },
                Field(SettingKind.Choice, "hemisphere", "Hemisphere",
                    SettingValue.OfText(SettingKind.Choice, "auto"),
                    choices: [
                        new SettingChoice("auto", "Automatic"),
                        new SettingChoice("north", "Northern"),
                        new SettingChoice("south", "Southern"),
                    ]),
            ]),
            (new("hint", "Hint panel", 0, string.Empty, SoundOn: false), [
                Field(SettingKind.Text, "hint_action_font_family", "Action font", SettingValue.OfText(SettingKind.Text, "Segoe UI")),
                Field(SettingKind.Int, "hint_action_font_size_pt", "Action size", SettingValue.OfInt(15), 6, 72),
                Field(SettingKind.Color, "hint_background_color_argb", "Background", SettingValue.OfColor(0xFF_14_14_17)),
                Field(SettingKind.Double, "hint_opacity", "Opacity", SettingValue.OfDouble(0.88), 0.05, 1.0, 2),
            ]),
            (new("sounds", "Sounds", 0, string.Empty, SoundOn: false), [
                Field(SettingKind.Bool, "style_sounds", "Play styles' sounds", SettingValue.Of(true)),
                Field(SettingKind.FilePath, "sound_gesture_start_wav_path", "Start sound", SettingValue.OfText(SettingKind.FilePath, string.Empty)),
            ]),
        ];
        // One per style, the way the real adapter lays it out.
        if (StyleLists.TryGetValue(pluginId, out var many))
            foreach (var style in many.Where(s => (s.Flags & StyleFlags.Meta) == 0))
            {
                // The page's sound switch key, e.g. "comet_sounds". SetValue watches this key to
                // keep the section's SoundOn flag in step.
                var sound = $"{style.Key}_sounds";
                // Each style page holds seven fields: three headings, size, the sound switch,
                // start volume and hint border.
                pages.Add((new SettingsSection(style.Key, style.Name, style.Id, sound, SoundOn: true), new List<SettingField>
                {
                    Heading(style.Name),
                    Field(SettingKind.Double, $"{style.Key}_size", "Size", SettingValue.OfDouble(1), 0.25, 3, 2),
                    Heading("Sounds"),
                    Field(SettingKind.Bool, sound, "Play this style's sounds", SettingValue.Of(true)),
                    Field(SettingKind.Double, $"{style.Key}_sound_start_volume", "Start volume", SettingValue.OfDouble(0.7), 0, 1, 2),
                    Heading("Hint panel skin"),
                    Field(SettingKind.Color, $"{style.Key}_hint_border_color", "Hint border", SettingValue.OfColor(0xFF_6C_7B_FF)),
                }));
            }
        // Stored before returning, so the SettingsAsync edits that follow mutate this cached copy.
        HostedSettings[pluginId] = pages;
        return pages;

        // Headings and the note carry an empty key and no value range.
        static SettingField Heading(string label) => new(SettingKind.Heading, string.Empty, label, 0, 0, 0, [], null, null, false);
    }

    /// <summary>Every form the hosted-settings path can hand back, driven like a user's edit.</summary>
    public Task<HostedSettingsReply> SettingsAsync(string pluginId, HostedSettingsRequest request,
        CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Recorded first, so even unavailable or bad requests appear in SettingsRequests.
        SettingsRequests.Add((pluginId, request));
        var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
        HostedSettingsReply Status(SettingsStatus status) => new(PluginSettingsOutcome.Ok, status, null, 0, 0, null, null);
        // Unavailable needs no other checks: an unknown plugin, one neither healthy nor dormant,
        // or one whose known claims lack HostedSettings.
        if (plugin is null || (!plugin.CurrentlyHealthy && !plugin.Dormant)
                           || (plugin.KnownClaims & (uint)PluginCapability.HostedSettings) == 0)
            return Task.FromResult(new HostedSettingsReply(PluginSettingsOutcome.Unavailable, SettingsStatus.Ok, null, 0, 0, null, null));

        // The first request for a plugin with no HostedSettings entry builds and stores its
        // default pages.
        var pages = SettingsFor(pluginId);
        switch (request.Op)
        {
            case SettingsOp.ListSections:
                // Lists the sections in page order, with their current SoundOn flags.
                return Task.FromResult(new HostedSettingsReply(PluginSettingsOutcome.Ok, SettingsStatus.Ok, pages.Select(s => s.Section).ToList(), 0, 0, null, null));
            case SettingsOp.GetSection:
            {
                // A missing key yields the default tuple, whose Fields list is null; that is how
                // an unknown section is detected.
                var page = pages.FirstOrDefault(s => s.Section.Key == request.Key);
                if (page.Fields is null) return Task.FromResult(Status(SettingsStatus.UnknownSection));
                // An out-of-range cursor is a bad request, never a reset.
                if (request.FirstField > page.Fields.Count
                    || (request.FirstField == page.Fields.Count && page.Fields.Count > 0))
                    return Task.FromResult(Status(SettingsStatus.BadRequest));
                // Example: a seven-field style page at cursor 0 returns all seven. Cursor 7 is
                // refused above, while cursor 0 on an empty page returns an empty slice.
                var tail = page.Fields.Skip(request.FirstField).Take(SettingsPageSize).ToList();
                return Task.FromResult(new HostedSettingsReply(
                    PluginSettingsOutcome.Ok, SettingsStatus.Ok, null, page.Fields.Count, request.FirstField, tail, null));
            }
            case SettingsOp.SetValue:
                // Pages are searched in order and the first field with the key wins. Notes are
                // skipped because they hold no value.
                foreach (var (section, fields) in pages)
                {
                    var at = fields.FindIndex(f => f.Key == request.Key && f.Kind != SettingKind.Note);
                    if (at < 0) continue;
                    var field = fields[at];
                    var value = request.Value;
                    // The page's own facts, answered rather than trusted — the host's behaviour.
                    if (field.ReadOnly) return Task.FromResult(Status(SettingsStatus.BadRequest));
                    // Kind must match exactly. Text sent to an Int field is BadValue, not
                    // converted.
                    if (value.Kind != field.Kind) return Task.FromResult(Status(SettingsStatus.BadValue));
                    // Only Int and Double values are clamped to the field's range. Example: a font
                    // size of 100 becomes 72, and an opacity of 0 becomes 0.05.
                    value = value with
                    {
                        Int = field.Kind == SettingKind.Int
                            ? (long)Math.Clamp(value.Int, field.Min, field.Max) : value.Int,
                        Double = field.Kind == SettingKind.Double
                            ? Math.Clamp(value.Double, field.Min, field.Max) : value.Double,
                    };
                    // Writes into the cached list, so later GetSection replies show the new value.
                    fields[at] = field with { Value = value };
                    // Keeps the section's SoundOn equal to its sound switch. Without this,
                    // ListSections would keep showing the old flag.
                    if (section.SoundToggleKey == field.Key) // the field a style's page shows its sound switch from
                    {
                        // The tuple in the pages list is a copy, so the updated section has to be
                        // stored back by index.
                        var at_style = pages.FindIndex(s => s.Section.Key == section.Key);
                        pages[at_style] = (section with { SoundOn = value.Bool }, fields);
                    }
                    return Task.FromResult(new HostedSettingsReply(
                        PluginSettingsOutcome.Ok, SettingsStatus.Ok, null, 0, 0, null, value));
                }
                // Reached when no page has a non-note field with the key.
                return Task.FromResult(Status(SettingsStatus.UnknownField));
            case SettingsOp.ResetSection:
            {
                // Unknown sections are reported instead of being created.
                var at = pages.FindIndex(s => s.Section.Key == request.Key);
                if (at < 0) return Task.FromResult(Status(SettingsStatus.UnknownSection));
                var (section, fields) = pages[at];
                // Default is the value the field was built with, so a reset restores the first
                // state of the page.
                for (var k = 0; k < fields.Count; k++) fields[k] = fields[k] with { Value = fields[k].Default };
                // Sections with a sound switch read as sound on again, matching their switch
                // default of true; fixed pages keep SoundOn false.
                pages[at] = (section with { SoundOn = section.SoundToggleKey.Length > 0 }, fields);
                return Task.FromResult(Status(SettingsStatus.Ok));
            }
            default:
                // Any other operation is a bad request.
                return Task.FromResult(Status(SettingsStatus.BadRequest));
        }
    }

    public Task<bool> SetAllowEngineCallbacksAsync(string pluginId, bool allow, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Returns false for an unknown id; the flag is otherwise stored without any other check.
        return Task.FromResult(Replace(pluginId, p => p with { AllowEngineCallbacks = allow }));
    }

    /// <summary>How many catalogue pages were asked for.</summary>
    public int CatalogPageRequests { get; private set; }

    public Task<PluginCatalogPage> GetCatalogPageAsync(string pluginId, string culture, int firstEntry, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Counted before any check, so refused requests are counted too.
        CatalogPageRequests++;
        var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
        if (plugin is null)
            return Task.FromResult(new PluginCatalogPage(PluginCatalogOutcome.UnknownPlugin, 0, 0, null));
        // Only current health counts here; a dormant plugin or one without a catalogue reads as
        // Unavailable.
        if (!plugin.CurrentlyHealthy || !Catalogs.TryGetValue(pluginId, out var catalog))
            return Task.FromResult(new PluginCatalogPage(PluginCatalogOutcome.Unavailable, 0, 0, null));
        // Any cursor at or past the end fails, including 0 on an empty catalogue.
        if (firstEntry >= catalog.Count)
            return Task.FromResult(new PluginCatalogPage(PluginCatalogOutcome.Failed, 0, 0, null));
        // The culture argument does not change the reply.
        return Task.FromResult(new PluginCatalogPage(PluginCatalogOutcome.Ok, catalog.Count, firstEntry,
            catalog.Skip(firstEntry).Take(PageSize).ToList()));
    }

    public string? PreviewPluginId { get; set; }

    public Task<PluginPreviewStartOutcome> StartPreviewAsync(string pluginId, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
        // Checks run in order: unknown id, then not healthy and not dormant, then no presentation
        // claim among the known claims. Only the first failing check is reported.
        var result = plugin is null ? PluginPreviewStartOutcome.UnknownPlugin
            : (!plugin.CurrentlyHealthy && !plugin.Dormant) ? PluginPreviewStartOutcome.NotConnected
            : (plugin.KnownClaims & ((uint)PluginCapability.Drawing | (uint)PluginCapability.Hint | (uint)PluginCapability.DisplayMessage)) == 0
                ? PluginPreviewStartOutcome.NothingToPreview
            : PluginPreviewStartOutcome.Ok;
        // Only a successful start changes the preview plugin; a failed start leaves any earlier
        // preview in place.
        if (result == PluginPreviewStartOutcome.Ok) PreviewPluginId = pluginId;
        return Task.FromResult(result);
    }

    /// <summary>Simulates "demo this style": a live preview using the picked style.</summary>
    public async Task<PluginPreviewStartOutcome> StartStylePreviewAsync(string pluginId, uint styleId,
        CancellationToken cancellationToken = default)
    {
        // Failure is checked inside StartPreviewAsync, and the style id is kept only when it
        // returns Ok.
        var outcome = await StartPreviewAsync(pluginId, cancellationToken);
        if (outcome == PluginPreviewStartOutcome.Ok)
            PreviewStyleId = styleId;
        return outcome;
    }

    /// <summary>Which parts <see cref="StartStyleDemoAsync"/> asked for — the test reads this back.</summary>
    public StyleDemoParts DemoParts { get; private set; }
    /// <summary>
    /// Counts successful demos only, unlike DemoParts, which every call past the argument check
    /// sets.
    /// </summary>
    public int DemoStarts { get; private set; }

    public Task<PluginPreviewStartOutcome> StartStyleDemoAsync(string pluginId, uint styleId, PixelRect region,
        StyleDemoParts parts = StyleDemoParts.Trail, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // The argument check runs before any roster lookup, so a bad region or empty parts throws
        // even for an unknown plugin.
        if (!StyleDemoRegion.IsValid(region) || parts == 0) throw new ArgumentOutOfRangeException(nameof(region));
        // Example: parts Trail|Hint need Styles|Drawing|Hint, all of which must be in the plugin's
        // known claims.
        var claims = (uint)PluginCapability.Styles
            | (parts.HasFlag(StyleDemoParts.Trail) ? (uint)PluginCapability.Drawing : 0)
            | (parts.HasFlag(StyleDemoParts.Hint) ? (uint)PluginCapability.Hint : 0)
            | (parts.HasFlag(StyleDemoParts.Message) ? (uint)PluginCapability.DisplayMessage : 0);
        // Recorded before the outcome is known, so tests see the asked parts even for refused
        // demos.
        DemoParts = parts;
        var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
        // Unlike StartPreviewAsync, every required claim must be present, not just one.
        var result = plugin is null ? PluginPreviewStartOutcome.UnknownPlugin
            : (!plugin.CurrentlyHealthy && !plugin.Dormant) ? PluginPreviewStartOutcome.NotConnected
            : (plugin.KnownClaims & claims) != claims ? PluginPreviewStartOutcome.NothingToPreview
            : PluginPreviewStartOutcome.Ok;
        // A refused demo leaves PreviewPluginId, Demo and DemoStarts unchanged.
        if (result != PluginPreviewStartOutcome.Ok) return Task.FromResult(result);
        PreviewPluginId = pluginId;
        Demo = (styleId, region);
        DemoStarts++;
        return Task.FromResult(result);
    }

    public Task<StyleListPage> GetStylesPageAsync(string pluginId, int firstEntry, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // The selection is reported even in Unavailable replies; with no entry it reads 0.
        SelectedStyles.TryGetValue(pluginId, out var selected);
        var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
        // Needs current health and current Capabilities with Styles. A cursor equal to the count
        // is allowed and yields an empty page.
        if (plugin is null || !plugin.CurrentlyHealthy || (plugin.Capabilities & (uint)PluginCapability.Styles) == 0
            || !StyleLists.TryGetValue(pluginId, out var styles) || firstEntry > styles.Count)
            return Task.FromResult(new StyleListPage(StyleListOutcome.Unavailable, selected, 0, 0, null));
        // Locked styles are listed too, with their flags, so callers can show them as not yet
        // owned.
        return Task.FromResult(new StyleListPage(
            StyleListOutcome.Ok, selected, styles.Count, firstEntry, styles.Skip(firstEntry).Take(StylePageSize).ToList()));
    }

    public Task<bool> SetStyleAsync(string pluginId, uint styleId, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
        // Ids 0 and uint.MaxValue skip the list check. Any other id must be listed and unlocked: 6
        // (locked) is refused, while 1 and 12 are accepted.
        if (plugin is null || !plugin.CurrentlyHealthy || !StyleLists.TryGetValue(pluginId, out var styles)
            || (styleId is not 0u and not uint.MaxValue && !styles.Any(s => s.Id == styleId && !s.IsLocked)))
            return Task.FromResult(false);              // not selectable, or not owned
        // Zero clears the selection instead of storing it, so GetStylesPageAsync then reports 0
        // from the missing entry.
        if (styleId == 0) SelectedStyles.Remove(pluginId);
        else SelectedStyles[pluginId] = styleId;
        return Task.FromResult(true);
    }

    public Task<TrailChoices> GetTrailChoicesAsync(string pluginId, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        ShuffleSets.TryGetValue(pluginId, out var shuffle);
        // Button styles are global, sorted by button. Only the shuffle set depends on the plugin
        // id.
        return Task.FromResult(new TrailChoices(
            ButtonStyles.Values.OrderBy(b => b.Button).ToList(), shuffle ?? []));
    }

    public Task<bool> SetButtonStyleAsync(MouseButton button, ButtonTrail trail, string pluginId = "",
        uint styleId = 0, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // A trail style must name the renderer and, where its styles are known, an unlocked one.
        if (trail == ButtonTrail.Style)
        {
            // The style check applies only when the plugin is known, healthy and has a style list.
            // Otherwise any nonzero id passes, subject to the renderer test.
            var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
            var ok = plugin is null || !plugin.CurrentlyHealthy || !StyleLists.TryGetValue(pluginId, out var styles)
                     || styleId == uint.MaxValue || styles.Any(s => s.Id == styleId && !s.IsLocked);
            // The plugin must be the current renderer and the style id nonzero, even when the
            // style check passed.
            if (pluginId != RendererId || styleId == 0 || !ok)
                return Task.FromResult(false);
        }

        // Inherit, the default, removes the entry, so only buttons with a non-default trail are listed.
        if (trail == ButtonTrail.Inherit) ButtonStyles.Remove(button);
        else ButtonStyles[button] = trail == ButtonTrail.Style
            ? new(button, trail, pluginId, styleId) : new(button, trail, string.Empty, 0u);
        // Non-style trails are stored with an empty plugin id and style 0, so only Style entries
        // carry plugin data.
        return Task.FromResult(true);
    }

    public Task<bool> SetShuffleStylesAsync(string pluginId, IReadOnlyList<uint> styleIds,
        CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Duplicates and the two reserved ids are refused. Example: [1, 1] or [0] return false,
        // while [1, 12] is stored, with no check against locks or the style list.
        if (styleIds.Distinct().Count() != styleIds.Count
            || styleIds.Any(id => id is 0 or uint.MaxValue))
            return Task.FromResult(false);
        // An empty list removes the set, so GetTrailChoicesAsync reports an empty shuffle.
        if (styleIds.Count == 0) ShuffleSets.Remove(pluginId);
        else ShuffleSets[pluginId] = styleIds.ToList();
        return Task.FromResult(true);
    }

    /// <summary>Set to make the next purchase hand back this outcome. The rest read as not a
    /// purchase: only the engine can check a seller's signed file, so the fake unlocks nothing.</summary>
    public StylePurchaseResult? NextStylePurchase { get; set; }

    public Task<StylePurchaseResult> AddStylePurchaseAsync(byte[] bytes, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Bytes are kept before the outcome is decided, so tests can check what was submitted.
        StylePurchases.Add(bytes);
        // The default NotAPurchase result unlocks nothing.
        var result = NextStylePurchase
            ?? new StylePurchaseResult(StylePurchaseOutcome.NotAPurchase, []);
        // A forced result is used once, after which purchases read as not a purchase again.
        NextStylePurchase = null;
        // A Saved result clears the Locked flag on every listed style id, in every plugin's list.
        // The loop walks a ToList snapshot while the writes go to StyleLists.
        if (result.Outcome == StylePurchaseOutcome.Saved)
            foreach (var (plugin, styles) in StyleLists.ToList())
                StyleLists[plugin] = styles.Select(s => result.StyleIds.Contains(s.Id)
                    ? s with { Flags = s.Flags & ~StyleFlags.Locked } : s).ToList();
        return Task.FromResult(result);
    }

    /// <summary>How many event pages were asked for.</summary>
    public int EventPageRequests { get; private set; }

    /// <summary>Simulates an engine too old to list plugin events.</summary>
    public bool EngineTooOldForEvents { get; set; }

    public Task<PluginEventPage> GetEventsPageAsync(string pluginId, string culture, int firstEntry,
        CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Counted before any check, like catalogue requests.
        EventPageRequests++;
        var plugin = _plugins.FirstOrDefault(p => p.Id == pluginId);
        // Checked before the plugin lookup, so even an unknown id reads Unavailable while this is
        // set.
        if (EngineTooOldForEvents)
            return Task.FromResult(new PluginEventPage(PluginCatalogOutcome.Unavailable, 0, 0, null));
        if (plugin is null)
            return Task.FromResult(new PluginEventPage(PluginCatalogOutcome.UnknownPlugin, 0, 0, null));
        // Needs current health, Events in current Capabilities, and an event catalogue.
        if (!plugin.CurrentlyHealthy || (plugin.Capabilities & (uint)PluginCapability.Events) == 0
            || !EventCatalogs.TryGetValue(pluginId, out var catalog))
            return Task.FromResult(new PluginEventPage(PluginCatalogOutcome.Unavailable, 0, 0, null));
        // Cursor 0 on an empty catalogue returns an empty Ok page. Any cursor at or past a
        // non-empty end fails.
        if (firstEntry > catalog.Count || (firstEntry == catalog.Count && catalog.Count > 0))
            return Task.FromResult(new PluginEventPage(PluginCatalogOutcome.Failed, 0, 0, null));
        // The culture argument does not change the reply.
        return Task.FromResult(new PluginEventPage(PluginCatalogOutcome.Ok, catalog.Count, firstEntry,
            catalog.Skip(firstEntry).Take(EventPageSize).ToList()));
    }

    /// <summary>Set to make the next product listing throw this.</summary>
    public Exception? ProductsFailure { get; set; }

    public Task<IReadOnlyList<PluginProductInfo>> GetProductsAsync(CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // While set, every listing throws it; this property is not cleared here.
        if (ProductsFailure is not null) throw ProductsFailure;
        // One entry per roster plugin, in roster order, whether or not it has a product.
        return Task.FromResult<IReadOnlyList<PluginProductInfo>>(_plugins.Select(p =>
        {
            // Only a healthy plugin that claims a product reports one.
            var healthy = p.CurrentlyHealthy && (p.Capabilities & 4096u) != 0;
            // A pinned product is reported only for a plugin that also passes the health test.
            // Otherwise the entry has no product id, an empty code and the Locked state.
            return Products.TryGetValue(p.Id, out var e) && healthy
                ? new PluginProductInfo(p.Id, true, true, e.Id, e.ProtectedCode, e.State, 0)
                : new PluginProductInfo(p.Id, healthy, false, 0u, string.Empty, PluginProductState.Locked, 0);
        }).ToList());
    }

    /// <summary>Set to make the next purchase hand back this outcome. The rest read as not a
    /// purchase: only the engine can check a publisher's signed file, so no product becomes owned.</summary>
    public PurchaseResult? NextPurchase { get; set; }

    /// <summary>Simulates an engine too old to take purchases.</summary>
    public bool EngineTooOldForPurchases { get; set; }

    public Task<PurchaseResult?> AddPurchaseAsync(byte[] bytes, CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // An engine flagged too old returns null before the bytes are recorded.
        if (EngineTooOldForPurchases) return Task.FromResult<PurchaseResult?>(null);
        // Recorded whatever the outcome, once the age check has passed.
        Purchases.Add(bytes);
        var result = NextPurchase
            ?? new PurchaseResult(StylePurchaseOutcome.NotAPurchase, [], []);
        NextPurchase = null;
        // A Saved result can unlock both products and styles from one file.
        if (result.Outcome == StylePurchaseOutcome.Saved)
        {
            // Each pinned product whose id is named turns Owned; other pinned products keep their
            // state.
            foreach (var (plugin, p) in Products.ToList())
                if (result.ProductIds.Contains(p.Id))
                    Products[plugin] = p with { State = PluginProductState.Owned };
            // Styles are unlocked across every plugin's list, the same way AddStylePurchaseAsync
            // does it.
            foreach (var (plugin, styles) in StyleLists.ToList())
                StyleLists[plugin] = styles.Select(s => result.StyleIds.Contains(s.Id)
                    ? s with { Flags = s.Flags & ~StyleFlags.Locked } : s).ToList();
        }
        return Task.FromResult<PurchaseResult?>(result);
    }

    public Task<bool> StopPreviewAsync(CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Reports whether a preview was active, so stopping twice returns true, then false.
        var had = PreviewPluginId is not null;
        PreviewPluginId = null;
        // A running demo ends with the preview, so Demo is cleared here too.
        Demo = null;
        return Task.FromResult(had);
    }

    public Task<string?> GetPreviewPluginIdAsync(CancellationToken cancellationToken = default)
    {
        ThrowIfFailing();
        // Reads back the preview plugin set by a successful preview or demo start.
        return Task.FromResult(PreviewPluginId);
    }

    private bool Replace(string pluginId, Func<PluginInfo, PluginInfo> change)
    {
        // Looks up by exact id. The change is applied only to the first match and never runs for a
        // missing id.
        var at = _plugins.FindIndex(p => p.Id == pluginId);
        if (at < 0) return false;
        // The record is replaced, not edited, so snapshots handed out by earlier listings keep
        // their old values.
        _plugins[at] = change(_plugins[at]);
        return true;
    }

    private void ThrowIfFailing()
    {
        // Failure is not cleared here, so every call throws it until a test resets the property.
        if (Failure is not null) throw Failure;
    }

    /// <summary>
    /// Value and Default start equal, which is what ResetSection restores. Min and Max bound the
    /// clamping in SetValue.
    /// </summary>
    internal static SettingField Field(SettingKind kind, string key, string label, SettingValue value,
        double min = 0, double max = 0, int decimals = 0, IReadOnlyList<SettingChoice>? choices = null)
        => new(kind, key, label, Min: min, Max: max, Decimals: decimals,
            Choices: choices ?? [], Value: value, Default: value);
}
