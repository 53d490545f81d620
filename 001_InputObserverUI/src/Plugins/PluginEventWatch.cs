using System;
using System.Windows;
using Input.Observer.Config.Core.Plugins;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI.Plugins;

/// <summary> Rafraîchit l'écran courant dès que la liste des événements du plugin change. </summary>
internal static class PluginEventWatch
{
    /// <summary>
    /// Appelle <paramref name="onChanged"/> à l'ouverture de l'écran et à chaque changement de la liste,
    /// puis relance le contrôle du plugin. La surveillance cesse à la fermeture de l'écran.
    /// </summary>
    public static void Attach(FrameworkElement page, Action onChanged)
    {
        var directory = ((App)Application.Current).Services.GetRequiredService<PluginEventDirectory>();
        var subscribed = false;
        void OnDirectoryChanged(object? sender, EventArgs e) => onChanged();

        page.Loaded += (_, _) =>
        {
            // Loaded can fire again without an Unloaded in between; the flag keeps the handler
            // from being added twice, which would call onChanged twice per change.
            if (!subscribed) { directory.Changed += OnDirectoryChanged; subscribed = true; }
            onChanged();
            // The task is not awaited; its result arrives through Changed.
            _ = directory.RefreshAsync();
        };
        // Removing the handler lets the directory release the page; Unloaded clears the flag so a
        // later Loaded subscribes again.
        page.Unloaded += (_, _) => { directory.Changed -= OnDirectoryChanged; subscribed = false; };
    }
}
