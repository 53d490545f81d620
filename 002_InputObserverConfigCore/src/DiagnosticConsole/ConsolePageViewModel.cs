using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.DiagnosticConsole;

/// <summary>
/// View model for the advanced Diagnostic Console page: shows the current settings, loaded
/// through IGeneralSettingsService.
/// </summary>
public sealed partial class ConsolePageViewModel : ObservableObject
{
	private readonly IGeneralSettingsService _service;

	public ConsolePageViewModel(IGeneralSettingsService service, AppShellState shellState)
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
		// A second call while one is running awaits its own load; whichever finishes last sets
		// Settings.
		Settings = await _service.LoadAsync();
	}
}
