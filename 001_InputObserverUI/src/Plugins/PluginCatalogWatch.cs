using System.Windows;
using Input.Observer.Config.Core.Plugins;
using Input.Observer.Config.Core.Steps;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Plugins;

/// <summary>
/// Keeps a page in step with the builtin catalog while it is shown: plugins arriving, changing or
/// leaving the catalog call the page back.
/// </summary>
internal static class PluginCatalogWatch
{
    /// <summary>
    /// Calls <paramref name="onChanged"/> when the page opens and on every change of the catalog,
    /// then asks the plugins for their vocabulary again. Watching stops when the page closes.
    /// </summary>
    public static void Attach(FrameworkElement page, Action onChanged)
    {
        var services = ((App)Application.Current).Services;
        var catalog = services.GetRequiredService<IBuiltinCatalog>();
        var refresher = services.GetRequiredService<PluginCatalogRefresher>();
        var subscribed = false;
        void OnCatalogChanged(object? sender, EventArgs e) => onChanged();

        page.Loaded += (_, _) =>
        {
            // Loaded can come again without an Unloaded between; the flag keeps one handler.
            if (!subscribed) { catalog.Changed += OnCatalogChanged; subscribed = true; }
            onChanged();
            // Not awaited; the new vocabulary arrives through Changed.
            _ = refresher.RefreshAsync();
        };
        page.Unloaded += (_, _) => { catalog.Changed -= OnCatalogChanged; subscribed = false; };
    }
}
