using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Tables;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>
/// The Plugins page: the engine's plugins as rows, and adding, removing, enabling, retrying,
/// previewing, choosing the renderer, allowing engine callbacks and opening a plugin's settings.
/// File pickers and confirmations are the view's, asked through the Pick*/Confirm* delegates; a
/// missing delegate counts as cancelled.
/// </summary>
public sealed partial class PluginsPageViewModel : ObservableObject
{
    private readonly IPluginService _service;
    private readonly IPluginTextProvider _text;
    private readonly IConfigStore _store;
    private readonly AppShellState _shellState;
    private IReadOnlyList<PluginProductInfo> _products = [];
    private readonly List<PluginRowViewModel> _allRows = [];

    public PluginsPageViewModel(IPluginService service, IPluginTextProvider text, IConfigStore store, AppShellState shellState)
    {
        _service = service;
        _text = text;
        _store = store;
        _shellState = shellState;
    }

    public AppShellState ShellState => _shellState;

    /// <summary>The rows the search text and the status filter show, in the engine's order.</summary>
    public ObservableCollection<PluginRowViewModel> Rows { get; } = [];

    /// <summary>Shows only the plugins whose name holds every word typed.</summary>
    [ObservableProperty] private string _searchText = string.Empty;

    [ObservableProperty] private PluginStatusFilter _statusFilter;

    partial void OnSearchTextChanged(string value) => ApplyFilter();

    partial void OnStatusFilterChanged(PluginStatusFilter value) => ApplyFilter();

    /// <summary>The plugin that draws the visual; empty for none.</summary>
    [ObservableProperty] private string _rendererId = string.Empty;

    /// <summary>True while a call is out; the view's poll skips its tick then.</summary>
    [ObservableProperty] private bool _isBusy;

    /// <summary>True while a plugin's preview is on screen.</summary>
    [ObservableProperty] private bool _isPreviewActive;

    /// <summary>True while any row is still starting, so the view polls for it.</summary>
    [ObservableProperty] private bool _hasStartingRows;

    /// <summary>The sentence for the last failure or result; empty when there is nothing to say.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HasNotice))]
    private string _notice = string.Empty;

    public bool HasNotice => Notice.Length > 0;

    public bool HasRows => Rows.Count > 0;

    public Func<string?>? PickExecutable { get; set; }

    public Func<string?>? PickPurchaseFile { get; set; }

    /// <summary>Confirms removing a plugin, given the scripts that call into it.</summary>
    public Func<PluginRowViewModel, IReadOnlyList<PluginReferenceIssue>, bool>? ConfirmRemove { get; set; }

    /// <summary>Confirms disabling a plugin, given the scripts that call into it.</summary>
    public Func<PluginRowViewModel, IReadOnlyList<PluginReferenceIssue>, bool>? ConfirmDisable { get; set; }

    public Func<PluginRowViewModel, bool>? ConfirmAllowEngineCallbacks { get; set; }

    /// <summary>Raised with the settings of a plugin that hosts its own settings, for the view to show.</summary>
    public event EventHandler<HostedSettingsViewModel>? SettingsRequested;

    /// <summary>Reads the plugin list and the products again and rebuilds the rows.</summary>
    public async Task RefreshAsync()
    {
        IsBusy = true;
        try
        {
            await RefreshCoreAsync();
        }
        finally
        {
            IsBusy = false;
        }
    }

    private async Task RefreshCoreAsync()
    {
        PluginList? list;
        try
        {
            list = await _service.ListAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Notice = _text.ConnectError(ex.Message);
            return;
        }
        if (list is null)
        {
            Notice = _text.ConnectError(string.Empty);
            return;
        }
        try
        {
            _products = await _service.GetProductsAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Without products every row reads as not owned.
            _products = [];
        }
        RendererId = list.RendererId;
        _allRows.Clear();
        foreach (var plugin in list.Plugins)
        {
            _allRows.Add(new PluginRowViewModel(plugin, _text, plugin.Id == list.RendererId,
                _products.FirstOrDefault(p => p.PluginId == plugin.Id)));
        }
        HasStartingRows = _allRows.Any(r => r.Status == PluginStatus.Starting);
        ApplyFilter();
        await RefreshPreviewStateAsync();
    }

    /// <summary>Healthy shows the rows in a normal state, NeedsAttention those with a warning.</summary>
    private void ApplyFilter()
    {
        Rows.Clear();
        foreach (var row in _allRows.Where(r => ObjectListFilter.Matches(SearchText, r.DisplayName) && StatusFilter switch
        {
            PluginStatusFilter.Healthy => r.RowState == DataTableRowState.Normal,
            PluginStatusFilter.NeedsAttention => r.RowState == DataTableRowState.Warn,
            PluginStatusFilter.Disabled => r.RowState == DataTableRowState.Disabled,
            _ => true,
        }))
        {
            Rows.Add(row);
        }
        OnPropertyChanged(nameof(HasRows));
    }

    /// <summary>Reads which plugin's preview is on screen, and marks its row.</summary>
    public async Task RefreshPreviewStateAsync()
    {
        string? previewId;
        try
        {
            previewId = await _service.GetPreviewPluginIdAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            previewId = null;
        }
        IsPreviewActive = previewId is not null;
        foreach (var row in _allRows)
        {
            row.IsPreviewing = row.Id == previewId;
        }
    }

    /// <summary>Takes the preview off screen.</summary>
    public async Task StopPreviewAsync()
    {
        try
        {
            await _service.StopPreviewAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Notice = _text.ConnectError(ex.Message);
        }
        await RefreshPreviewStateAsync();
    }

    [RelayCommand]
    private Task Refresh() => RefreshAsync();

    [RelayCommand]
    private async Task AddAsync()
    {
        if (PickExecutable?.Invoke() is not { Length: > 0 } path) return;
        await Run(async () =>
        {
            var result = await _service.AddAsync(path);
            if (result.Outcome != PluginAddOutcome.Ok)
            {
                Notice = _text.AddFailure(result);
                return false;
            }
            return true;
        });
    }

    [RelayCommand]
    private async Task RemoveAsync(PluginRowViewModel? row)
    {
        if (row is null) return;
        var dependents = PluginReferenceCheck.DependentsOf(_store.Document, row.Info);
        if (ConfirmRemove?.Invoke(row, dependents) != true) return;
        await Run(() => _service.RemoveAsync(row.Id));
    }

    /// <summary>Enables a disabled plugin, or disables an enabled one after confirming.</summary>
    [RelayCommand]
    private async Task ToggleEnabledAsync(PluginRowViewModel? row)
    {
        if (row is null) return;
        if (row.IsEnabled)
        {
            var dependents = PluginReferenceCheck.DependentsOf(_store.Document, row.Info);
            if (ConfirmDisable?.Invoke(row, dependents) != true) return;
        }
        await Run(() => _service.SetEnabledAsync(row.Id, !row.IsEnabled));
    }

    [RelayCommand]
    private Task RetryAsync(PluginRowViewModel? row) =>
        row is null || !row.CanRetry ? Task.CompletedTask : Run(() => _service.RetryAsync(row.Id));

    [RelayCommand]
    private async Task UseAsRendererAsync(PluginRowViewModel? row)
    {
        if (row is null || !row.CanUseAsRenderer) return;
        await Run(async () =>
        {
            if (!await _service.SetRendererAsync(row.Id)) return false;
            Notice = _text.RendererChosen(row.DisplayName);
            return true;
        });
    }

    /// <summary>Allows engine callbacks after confirming, or blocks them again.</summary>
    [RelayCommand]
    private async Task ToggleEngineCallbacksAsync(PluginRowViewModel? row)
    {
        if (row is null) return;
        var allow = !row.AllowsEngineCallbacks;
        if (allow && ConfirmAllowEngineCallbacks?.Invoke(row) != true) return;
        await Run(() => _service.SetAllowEngineCallbacksAsync(row.Id, allow));
    }

    [RelayCommand]
    private async Task PreviewAsync(PluginRowViewModel? row)
    {
        if (row is null || !row.CanPreview) return;
        PluginPreviewStartOutcome outcome;
        IsBusy = true;
        try
        {
            outcome = await _service.StartPreviewAsync(row.Id);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Notice = _text.ConnectError(ex.Message);
            return;
        }
        finally
        {
            IsBusy = false;
        }
        // Busy means a preview is already on screen; the page shows it as running.
        if (outcome is not (PluginPreviewStartOutcome.Ok or PluginPreviewStartOutcome.Busy))
        {
            Notice = _text.PreviewFailure(outcome);
        }
        await RefreshPreviewStateAsync();
    }

    /// <summary>A plugin that hosts its settings opens them in the app; any other opens its own
    /// settings program.</summary>
    [RelayCommand]
    private async Task OpenSettingsAsync(PluginRowViewModel? row)
    {
        if (row is null || !row.CanOpenSettings) return;
        if (row.HostsSettings)
        {
            SettingsRequested?.Invoke(this, new HostedSettingsViewModel(_service, _text, row.Id, row.DisplayName,
                _ => true, null, null, _shellState));
            return;
        }
        await Run(async () =>
        {
            if (await _service.OpenSettingsAsync(row.Id)) return true;
            Notice = _text.OpenSettingsFailure();
            return false;
        }, refresh: false);
    }

    /// <summary>Adds a purchase file the publisher gave; only the engine decides what it unlocks.</summary>
    [RelayCommand]
    private async Task AddPurchaseAsync()
    {
        if (PickPurchaseFile?.Invoke() is not { Length: > 0 } path) return;
        byte[] bytes;
        try
        {
            var info = new FileInfo(path);
            bytes = info.Length is > 0 and <= PurchaseResult.MaxFileBytes ? File.ReadAllBytes(path) : [];
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            Notice = _text.StylePurchaseUnreadable(ex.Message);
            return;
        }
        if (bytes.Length == 0)
        {
            Notice = _text.AddonPurchase(StylePurchaseOutcome.NotAPurchase, []);
            return;
        }
        await Run(async () =>
        {
            var result = await _service.AddPurchaseAsync(bytes);
            var names = result.ProductIds
                .Select(id => _allRows.FirstOrDefault(r => _products.Any(p => p.ProductId == id && p.PluginId == r.Id))?.DisplayName)
                .OfType<string>()
                .ToList();
            Notice = _text.AddonPurchase(result.Outcome, names);
            return true;
        });
    }

    /// <summary>Runs one call while busy; a call that reports false shows the refusal sentence
    /// unless it set its own. The rows are read again afterwards.</summary>
    private async Task Run(Func<Task<bool>> call, bool refresh = true)
    {
        IsBusy = true;
        Notice = string.Empty;
        try
        {
            if (!await call() && Notice.Length == 0)
            {
                Notice = _text.ChangeRefused();
            }
            if (refresh)
            {
                await RefreshCoreAsync();
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Notice = _text.ConnectError(ex.Message);
        }
        finally
        {
            IsBusy = false;
        }
    }
}
