using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Shell;

/// <summary>
/// The state every page shares with the shell (one instance for the app): the Simple/Advanced
/// mode, the theme, the UI cultures, the archived styles and the collapsed list sections.
/// </summary>
public sealed partial class AppShellState : ObservableObject
{
    [ObservableProperty]
    public partial bool IsAdvancedMode { get; set; }

    [ObservableProperty]
    public partial AppThemeMode Theme { get; set; }

    /// <summary>The operating system's UI culture, taken when the app starts.</summary>
    public CultureInfo SystemUICulture { get; set; } = CultureInfo.CurrentUICulture;

    /// <summary>The UI culture the app's texts are shown in.</summary>
    public CultureInfo AppliedUICulture { get; set; } = CultureInfo.CurrentUICulture;

    public StyleArchive ArchivedStyles { get; } = new();

    public CollapsedListSections CollapsedListSections { get; } = new();
}
