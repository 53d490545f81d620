using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// The style a settings window is about, shown beside its sections: the tile's thumbnail, whether
/// it can demo and which parts, its lock and store page, and the choose action that reports
/// whether this style ended up selected.
/// </summary>
public sealed record StyleView(
    uint StyleId,
    string? ThumbnailKey,
    bool CanDemo,
    StyleDemoParts DemoParts,
    bool IsLocked,
    string? BuyUrl,
    bool IsSelected,
    Func<Task<bool>> Choose);

/// <summary>
/// One plugin's hosted settings, as a window shows them: the sections the filter keeps, the fields
/// of the selected section, a reset per section and, for a style's own window, the style itself.
/// Opened by the style gallery and by the plugins page (their SettingsRequested events).
/// </summary>
public sealed partial class HostedSettingsViewModel : ObservableObject
{
    private readonly HostedSettingsClient _client;
    private readonly IPluginTextProvider? _text;
    private readonly Func<SettingsSection, bool> _sectionFilter;
    private readonly string? _focusSectionKey;

    /// <param name="plugins">The service the settings calls go through.</param>
    /// <param name="text">Sentences for failed reads and writes; null shows the raw outcome.</param>
    /// <param name="pluginId">The plugin whose settings these are.</param>
    /// <param name="title">The window's title, a style's or the plugin's name.</param>
    /// <param name="sectionFilter">Which of the plugin's sections this window shows.</param>
    /// <param name="style">The style the window is about, or null for shared sections.</param>
    /// <param name="focusSectionKey">The section selected first, or null for the first one.</param>
    /// <param name="shell">The shell state, for the window's theme and mode.</param>
    public HostedSettingsViewModel(
        IPluginService plugins,
        IPluginTextProvider? text,
        string pluginId,
        string title,
        Func<SettingsSection, bool> sectionFilter,
        StyleView? style,
        string? focusSectionKey,
        AppShellState? shell)
    {
        _client = new HostedSettingsClient(plugins, pluginId);
        _text = text;
        _sectionFilter = sectionFilter;
        _focusSectionKey = focusSectionKey;
        PluginId = pluginId;
        Title = title;
        Style = style;
        ShellState = shell;
        IsStyleSelected = style?.IsSelected ?? false;
    }

    public string PluginId { get; }

    public string Title { get; }

    public StyleView? Style { get; }

    public bool HasStyle => Style is not null;

    public AppShellState? ShellState { get; }

    /// <summary>Raised with (style id, on) when a section's sound toggle was accepted.</summary>
    public event EventHandler<(uint, bool)>? SoundToggled;

    public ObservableCollection<SettingsSection> Sections { get; } = [];

    public ObservableCollection<SettingFieldViewModel> Fields { get; } = [];

    [ObservableProperty]
    public partial SettingsSection? SelectedSection { get; set; }

    [ObservableProperty]
    public partial bool IsLoading { get; set; }

    /// <summary>The last read or write that went wrong; empty when all went well.</summary>
    [ObservableProperty]
    public partial string Notice { get; set; } = string.Empty;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(UseStyleCommand))]
    public partial bool IsStyleSelected { get; set; }

    /// <summary>Reads the sections and selects the focused (or first) one, which reads its fields.</summary>
    public async Task LoadAsync()
    {
        IsLoading = true;
        try
        {
            var reply = await _client.ListSectionsAsync();
            if (!reply.Succeeded)
            {
                Notice = Failure(reply);
                return;
            }

            Sections.Clear();
            foreach (var section in reply.SectionList.Where(_sectionFilter))
                Sections.Add(section);
            SelectedSection = Sections.FirstOrDefault(s => s.Key == _focusSectionKey) ?? Sections.FirstOrDefault();
        }
        catch (Exception ex)
        {
            Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    partial void OnSelectedSectionChanged(SettingsSection? value)
    {
        _ = ReadSectionAsync(value);
    }

    private async Task ReadSectionAsync(SettingsSection? section)
    {
        Fields.Clear();
        if (section is null)
            return;
        IsLoading = true;
        try
        {
            var reply = await _client.ReadSectionAsync(section.Key);
            // A read that finished after another section was chosen is dropped.
            if (!ReferenceEquals(section, SelectedSection))
                return;
            if (!reply.Succeeded)
            {
                Notice = Failure(reply);
                return;
            }

            Notice = string.Empty;
            Fields.Clear();
            foreach (var field in reply.FieldList)
                Fields.Add(new SettingFieldViewModel(field, SendAsync, !field.ReadOnly));
        }
        catch (Exception ex)
        {
            Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
        }
        finally
        {
            IsLoading = false;
        }
    }

    /// <summary>Writes one field; the reply's value is what the field shows afterwards.</summary>
    private async Task<SettingValue> SendAsync(SettingFieldViewModel field, SettingValue value)
    {
        try
        {
            var reply = await _client.SetAsync(field.Key, value);
            if (!reply.Succeeded)
            {
                Notice = Failure(reply);
                // The field goes back to the value it had before the refused write.
                return field.Field.Value;
            }

            Notice = string.Empty;
            var accepted = reply.Value ?? value;
            if (SelectedSection is { StyleId: not 0, SoundToggleKey.Length: > 0 } section && section.SoundToggleKey == field.Key)
                SoundToggled?.Invoke(this, (section.StyleId, accepted.Bool));
            return accepted;
        }
        catch (Exception ex)
        {
            Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
            return field.Field.Value;
        }
    }

    /// <summary>Puts the selected section's fields back to their defaults and shows them again.</summary>
    [RelayCommand]
    private async Task ResetSectionAsync()
    {
        if (SelectedSection is not { } section)
            return;
        try
        {
            var reply = await _client.ResetSectionAsync(section.Key);
            if (!reply.Succeeded)
            {
                Notice = Failure(reply);
                return;
            }
        }
        catch (Exception ex)
        {
            Notice = _text?.ConnectError(ex.Message) ?? ex.Message;
            return;
        }

        await ReadSectionAsync(section);
    }

    private bool CanUseStyle() => Style is { IsLocked: false } && !IsStyleSelected;

    /// <summary>Chooses the window's style; a locked style is never chosen.</summary>
    [RelayCommand(CanExecute = nameof(CanUseStyle))]
    private async Task UseStyleAsync()
    {
        if (Style is not { IsLocked: false } style)
            return;
        IsStyleSelected = await style.Choose();
    }

    private string Failure(HostedSettingsReply reply) =>
        _text?.SettingsFailure(reply.Outcome, reply.Status) ?? reply.Status.ToString();
}
