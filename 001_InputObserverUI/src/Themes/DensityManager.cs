/*
 * Keeps the application's merged density dictionary in step with the shell state's advanced mode,
 * where advanced selects the compact dictionary. Attach follows one shell state at a time and
 * applies its current value at once, and later IsAdvancedMode changes apply again.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.UI.Themes;

/// <summary>
/// Watches the shell state and swaps the Comfortable/Compact density theme. Toggling
/// "Advanced" replaces the app-level density dictionary with the matching one.
/// </summary>
public static class DensityManager
{
    private const string ComfortableUri = "Themes/Density.Comfortable.xaml";
    private const string CompactUri = "Themes/Density.Compact.xaml";
    private static AppShellState? _observedState;
    /// <summary>
    /// Starts null so the first Apply always loads a dictionary; after that, a repeat of the same
    /// value returns early.
    /// </summary>
    private static bool? _appliedCompact;

    public static void Attach(AppShellState shellState)
    {
        // Unsubscribing the previous state means only the most recently attached state drives the
        // theme.
        if (_observedState is not null)
        {
            _observedState.PropertyChanged -= OnShellStatePropertyChanged;
        }

        _observedState = shellState;
        shellState.PropertyChanged += OnShellStatePropertyChanged;
        Apply(shellState.IsAdvancedMode);
    }

    private static void OnShellStatePropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(AppShellState.IsAdvancedMode) &&
            sender is AppShellState shell)
        {
            Apply(shell.IsAdvancedMode);
        }
    }

    private static void Apply(bool compact)
    {
        if (_appliedCompact == compact)
        {
            return;
        }

        _appliedCompact = compact;
        Application application = Application.Current;
        var replacement = new ResourceDictionary
        {
            Source = new Uri(compact ? CompactUri : ComfortableUri, UriKind.Relative),
        };

        // Matching is by the exact relative URI text, so a density dictionary loaded with other
        // URI text is not found and another is appended.
        ResourceDictionary? existing = application.Resources.MergedDictionaries
            .FirstOrDefault(dictionary => dictionary.Source is { } source &&
                (source.OriginalString == ComfortableUri || source.OriginalString == CompactUri));

        if (existing is null)
        {
            application.Resources.MergedDictionaries.Add(replacement);
        }
        else
        {
            // Replacing at the same index keeps its place in the merge order among the other
            // dictionaries.
            application.Resources.MergedDictionaries[
                application.Resources.MergedDictionaries.IndexOf(existing)] = replacement;
        }
    }
}
