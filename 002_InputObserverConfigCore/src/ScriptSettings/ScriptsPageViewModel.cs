using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.ScriptSettings;

/// <summary>
/// View model for the advanced Scripts settings page: the script engine's limits and behaviour
/// (ConsumePhysicalInputMaxSeconds, PluginCallTimeoutMs, MaxPluginCallsInFlight on
/// <see cref="GeneralPageSettings.General"/>), loaded through IGeneralSettingsService.
/// </summary>
public sealed partial class ScriptsPageViewModel : ObservableObject
{
	private readonly IGeneralSettingsService _service;

	public ScriptsPageViewModel(IGeneralSettingsService service, AppShellState shellState)
	{
		_service = service;
		ShellState = shellState;
	}

	public AppShellState ShellState { get; }

	[ObservableProperty]
	public partial GeneralPageSettings? Settings { get; set; }

	/// <summary>
	/// Settings stays null until the first load completes; a failing LoadAsync leaves the previous
	/// value in place.
	/// </summary>
	[RelayCommand]
	private async Task LoadAsync()
	{
		Settings = await _service.LoadAsync();
	}
}
