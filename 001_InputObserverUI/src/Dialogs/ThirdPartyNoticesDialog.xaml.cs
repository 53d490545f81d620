using System.Windows;
using Input.Observer.UI.About;

namespace Input.Observer.UI.Dialogs;

/// <summary>A read-only view of the bundled third-party notices text, created on demand and shown modally.</summary>
public partial class ThirdPartyNoticesDialog : Window
{
    private ThirdPartyNoticesDialog()
    {
        InitializeComponent();
        // If the notices cannot be read, the view is left empty.
        NoticesText.Text = LegalText.Read("ThirdPartyNotices.txt") ?? string.Empty;
    }

    /// <summary>Show the notices as a modal dialog over <paramref name="owner"/> (the main window).</summary>
    public static void Show(Window? owner)
    {
        var dialog = new ThirdPartyNoticesDialog();
        if (owner != null) dialog.Owner = owner; else dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        // The result is ignored because the view is read-only and offers no choice.
        dialog.ShowDialog();
    }
}
