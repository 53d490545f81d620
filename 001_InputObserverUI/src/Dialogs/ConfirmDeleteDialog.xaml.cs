/*
 * Modal confirmation for a destructive action. The static entry points build the dialog from a
 * title, a confirm-button label and a list of impact lines, then report true only when the confirm
 * button closed it. Confirm is the delete-specific shortcut: it formats the title around an item
 * name and delegates to ConfirmAction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Localization;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Dialogs;

/// <summary>
/// Confirmation dialog for destructive edits, listing their impact.
/// </summary>
public partial class ConfirmDeleteDialog : Window
{
    private ConfirmDeleteDialog(string title, string confirmLabel,
        IReadOnlyList<string> impact)
    {
        InitializeComponent();

        Title = Bidi.Isolate(title);
        BidiText.Set(TitleText, title);
        DeleteButton.Content = confirmLabel;

        // An empty impact list hides the heading and shows the no-impact text instead; a non-empty
        // one does the reverse.
        bool hasImpact = impact.Count > 0;
        ImpactHeading.Visibility = hasImpact ? Visibility.Visible : Visibility.Collapsed;
        ImpactList.ItemsSource = impact;
        NoImpactText.Visibility = hasImpact ? Visibility.Collapsed : Visibility.Visible;
    }

    /// <summary>
    /// Asks to delete the named item, using the standard delete title
    /// format and confirm label.
    /// </summary>
    public static bool Confirm(Window owner, string itemName,
        IEnumerable<string>? impact = null)
    {
        return ConfirmAction(
            owner,
            string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                Strings.ConfirmDeleteTitleFormat,
                Bidi.Name(itemName)),
            Strings.ConfirmDeleteConfirm,
            impact);
    }

    public static bool ConfirmAction(Window? owner, string title, string confirmLabel,
        IEnumerable<string>? impact = null)
    {
        // A null impact sequence becomes an empty list and takes the no-impact path; the sequence
        // is read once, here.
        ConfirmDeleteDialog dialog = new(title, confirmLabel, (impact ?? []).ToList());
        // Owner is optional here, unlike in Confirm.
        if (owner is not null)
        {
            dialog.Owner = owner;
        }

        // ShowDialog yields null or false for cancel or a window close, so only an explicit true
        // counts as confirmation.
        return dialog.ShowDialog() == true;
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult on a modal window also closes it, with ShowDialog returning this
        // value.
        DialogResult = false;
    }

    private void OnDeleteClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
    }
}
