/*
 * Collects an email address and a license key in a modal dialog, prefilled with earlier values. A
 * status line explains why a previous activation attempt failed. Show returns the trimmed pair
 * when the user activates, or null on cancel, and the dialog does no checking of its own.
 */
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Licensing;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Dialogs;

public partial class LicenseActivationDialog : Window
{
    private LicenseActivationDialog(string? prefillEmail, string? prefillKey, LicenseActivationResult? previousResult)
    {
        InitializeComponent();
        EmailBox.Text = prefillEmail ?? string.Empty;
        KeyBox.Text = prefillKey ?? string.Empty;
        // A result not listed here, including null, leaves no status message.
        StatusText.Message = previousResult switch
        {
            LicenseActivationResult.KeyInvalid => Strings.LicenseActivationInvalidKeyStatus,
            LicenseActivationResult.VersionNotAccepted => Strings.LicenseActivationVersionNotAcceptedStatus,
            LicenseActivationResult.NeedsPassword => Strings.LicenseActivationNeedsPasswordStatus,
            LicenseActivationResult.FileUnreadable => Strings.LicenseActivationFileUnreadableStatus,
            LicenseActivationResult.SaveFailed => Strings.LicenseActivationSaveFailedStatus,
            _ => null,
        };
    }

    /// null when the user cancels, otherwise the trimmed (email, key) pair.
    public static (string Email, string Key)? Show(Window? owner, string? prefillEmail, string? prefillKey, LicenseActivationResult? previousResult)
    {
        var dialog = new LicenseActivationDialog(prefillEmail, prefillKey, previousResult);
        if (owner is not null) dialog.Owner = owner;
        // Trimming happens only on return, and empty strings can still come back when the boxes
        // are blank.
        return dialog.ShowDialog() == true ? (dialog.EmailBox.Text.Trim(), dialog.KeyBox.Text.Trim()) : null;
    }

    private void OnActivateClick(object sender, RoutedEventArgs e) => DialogResult = true;
    private void OnCancelClick(object sender, RoutedEventArgs e) => DialogResult = false;
}
