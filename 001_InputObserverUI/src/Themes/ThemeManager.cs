/*
 * Keeps the application's light or dark theme dictionary in step with an AppShellState's Theme.
 * Attach stores one observed state in a static field, moves the handler off any earlier state and
 * applies the theme at once; later Theme changes apply it again. System mode is read from the
 * Windows AppsUseLightTheme registry value, with Light as the fallback. CurrentIsDark records the
 * result of the last apply.
 */
using System.ComponentModel;
using System.Windows;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Microsoft.Win32;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.UI.Themes;

public static class ThemeManager
{
    private const string LightThemeUri = "Themes/Theme.Light.xaml";
    private const string DarkThemeUri = "Themes/Theme.Dark.xaml";

    private static AppShellState? _observedState;

	 public static void Attach(AppShellState shellState)
	 {
		if (_observedState is not null)
			_observedState.PropertyChanged -= OnShellStatePropertyChanged;

		_observedState = shellState;
		shellState.PropertyChanged += OnShellStatePropertyChanged;

		ApplyTheme(shellState.Theme);
	}

	private static void OnShellStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
	{
		// The sender check makes the handler use the state that raised the event.
		if (e.PropertyName == nameof(AppShellState.Theme) && sender is AppShellState state)
			ApplyTheme(state.Theme);
	}

	public static bool CurrentIsDark { get; private set; }

	public static void ApplyTheme(AppThemeMode mode)
	{
		var resolved = ResolveEffectiveTheme(mode);
		CurrentIsDark = resolved == AppThemeMode.Dark;
		var themeUri = resolved == AppThemeMode.Dark ? DarkThemeUri : LightThemeUri;

			var app = System.Windows.Application.Current;
			var newDict = new ResourceDictionary { Source = new Uri(themeUri, UriKind.Relative) };

			// The theme dictionary is found by its Source and replaced at the same index, so it
			// keeps its place in the merge order; on the first apply it is added at the end.
			var existing = app.Resources.MergedDictionaries
				.FirstOrDefault(d => d.Source?.OriginalString is LightThemeUri or DarkThemeUri);
		if (existing is not null)
		{
			var index = app.Resources.MergedDictionaries.IndexOf(existing);
			app.Resources.MergedDictionaries[index] = newDict;
		}
		else
		{
			app.Resources.MergedDictionaries.Add(newDict);
		}
	}

	public static AppThemeMode ResolveEffectiveTheme(AppThemeMode mode)
	{
		if (mode != AppThemeMode.System)
			return mode;

		return ResolveSystemTheme();
	}

	private static AppThemeMode ResolveSystemTheme()
	{
		try
		{
			using var key = Registry.CurrentUser.OpenSubKey(
				@"Software\Microsoft\Windows\CurrentVersion\Themes\Personalize");
			// A value of 0 means apps use dark mode and any other integer means light; a missing
			// key, a non-integer value or an exception falls back to Light.
			if (key?.GetValue("AppsUseLightTheme") is int v)
				return v == 0 ? AppThemeMode.Dark : AppThemeMode.Light;
		}
		catch (Exception)
		{
			// fall through to Light
		}

		return AppThemeMode.Light;
	}
}
