/*
 * Modal three-way prompt: Show opens the dialog over its owner, blocks until it closes, and
 * returns whichever choice the pressed button stored through CloseWith.
 */
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Dialogs;

public partial class ConfigConflictDialog : Window
{
    /// <summary>
    /// Starts as KeepEditing, so closing the window without pressing any button reports
    /// KeepEditing.
    /// </summary>
    private ConfigConflictChoice _choice = ConfigConflictChoice.KeepEditing;

    /// <summary>
    /// Private, so callers must go through Show to get a choice back.
    /// </summary>
    private ConfigConflictDialog()
    {
        InitializeComponent();
    }

    public static ConfigConflictChoice Show(Window owner)
    {
        ConfigConflictDialog dialog = new() { Owner = owner };
        dialog.ShowDialog();

        return dialog._choice;
    }

    private void OnKeepEditingClick(object sender, RoutedEventArgs e)
    {
        CloseWith(ConfigConflictChoice.KeepEditing);
    }

    private void OnReloadClick(object sender, RoutedEventArgs e)
    {
        CloseWith(ConfigConflictChoice.Reload);
    }

    private void OnOverwriteClick(object sender, RoutedEventArgs e)
    {
        CloseWith(ConfigConflictChoice.Overwrite);
    }

    private void CloseWith(ConfigConflictChoice choice)
    {
        _choice = choice;
        Close();
    }
}
