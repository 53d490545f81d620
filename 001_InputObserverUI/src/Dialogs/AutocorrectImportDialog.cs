using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Autocorrect;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Dialogs;

/// <summary>
/// Shows what an autocorrect import would do:
/// how many entries are added, replaced, left unchanged or skipped,
/// and asks whether to merge them or replace the existing ones.
/// </summary>
public partial class AutocorrectImportDialog : Window
{
  /// <summary>
  /// The users choice once the dialog closes
  /// or null when they cancel.
  /// </summary>
  private AutocorrectImportMode? _mode;

  /// <summary>
  /// Creates the dialog and fills it in from the plan.
  /// </summary>
  /// <param name="plan">
  ///   The plan to show.
  /// </param>
  private AutocorrectImportDialog(AutocorrectImportPlan plan)
  {
    InitializeComponent();

    Title = Strings.AutocorrectImportDialogTitle;

    FormatText.Text = plan.Format == AutocorrectImportFormat.AutoHotkey
      ? Strings.AutocorrectImportFormatAutoHotkey
      : Strings.AutocorrectImportFormatTabSeparated;

    if (plan.Encoding == AutocorrectImportEncoding.SystemCodePage)
    {
      // The code page number is written with the invariant culture so it never gets a group
      // separator, for example 1252 rather than "1,252".
      CodePageText.Text = string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectImportCodePageFormat, plan.CodePage.ToString(CultureInfo.InvariantCulture));
      CodePageText.Visibility = Visibility.Visible;
    }

    // the counts always appear the rest only when there is something to report.
    AddCount(Strings.AutocorrectImportAddedFormat, plan.Added, always: true);
    AddCount(Strings.AutocorrectImportReplacedFormat, plan.Replaced, always: true);
    AddCount(Strings.AutocorrectImportUnchangedFormat, plan.Unchanged, always: true);
    AddCount(Strings.AutocorrectImportSkippedFormat, plan.Skipped, plan.Skipped > 0);

    if (plan.FirstSkippedLines.Count > 0)
    {
      // Line numbers use the current culture's grouping, so 1234 may show as "1,234", joined by
      // the localized list separator.
      var where = string.Join(Strings.ListSeparator, plan.FirstSkippedLines.Select(n => n.ToString("N0", CultureInfo.CurrentCulture)));
      AddLine(string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectImportSkippedLinesFormat, where), true);
    }

    if (plan.Format == AutocorrectImportFormat.AutoHotkey)
    {
      // Only an AutoHotkey import reports this count, and it shows even when it is zero.
      AddCount(Strings.AutocorrectImportNotHotstringFormat, plan.NotHotstring, true);
    }

    // Filled in even when the choice is hidden, so the note is always current if the panel shows.
    ReplaceNoteText.Text = string.Format(CultureInfo.CurrentCulture, Strings.AutocorrectImportReplaceNoteFormat, plan.RemovedByReplace);

    // with nothing to import the choice and the import button are hidden.
    if (!plan.HasEntries)
    {
      NothingText.Visibility = Visibility.Visible;
      // Hiding the Import button also takes away the Enter shortcut through IsDefault, so Cancel
      // is the only way out.
      ChoicePanel.Visibility = Visibility.Collapsed;
      ImportButton.Visibility = Visibility.Collapsed;
    }
  }

  /// <summary>
  /// Shows the dialog over the owner and returns the users choice.
  /// </summary>
  /// <param name="owner">
  ///   The window it is shown over, or null to center it on the screen.
  /// </param>
  /// <param name="plan">
  ///   The plan to show.
  /// </param>
  /// <returns>
  ///   The choice or null when the user cancels.
  /// </returns>
  public static AutocorrectImportMode? Show(Window? owner, AutocorrectImportPlan plan)
  {
    var dialog = new AutocorrectImportDialog(plan);

    if (owner is not null)
    {
      dialog.Owner = owner;
    }
    else
    {
      // Without an owner, the CenterOwner set in XAML has nothing to center on, so the dialog is
      // centered on the screen instead.
      dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
    }

    dialog.ShowDialog();

    // Stays null when the window closes through Cancel, Escape or the title bar, since only the
    // Import button sets it.
    return dialog._mode;
  }

  /// <summary>
  /// Adds a count line, but only when it should always appear.
  /// </summary>
  /// <param name="format">
  ///   The format to write the count with.
  /// </param>
  /// <param name="count">
  ///   The count to write.
  /// </param>
  /// <param name="always">
  ///   True then the line appears.
  /// </param>
  private void AddCount(string format, int count, bool always)
  {
    if (always)
    {
      AddLine(string.Format(CultureInfo.CurrentCulture, format, count), false);
    }
  }

  /// <summary>
  /// Adds a line in the dialog font.
  /// </summary>
  /// <param name="text">
  ///   The text to write.
  /// </param>
  /// <param name="indent">
  ///   True to indent the line.
  /// </param>
  private void AddLine(string text, bool indent)
  {
    var line = new TextBlock
    {
      Text = text,
      Style = (Style)FindResource("BodySmallTextStyle"),
      TextWrapping = TextWrapping.Wrap,
      MaxWidth = 400,
      HorizontalAlignment = HorizontalAlignment.Left,
      Margin = new Thickness(indent ? 16 : 0, 2, 0, 0),
    };
    // A resource reference rather than a one-time lookup, so the colour follows a later change to
    // the "Text" brush just as the XAML's DynamicResource does.
    line.SetResourceReference(TextBlock.ForegroundProperty, "Text");

    // Lines go into the panel in call order, so the counts come first, then the skipped line
    // numbers, then the hotstring count.
    this.CountsPanel.Children.Add(line);
  }

  /// <summary>
  /// Cancels the import.
  /// </summary>
  /// <param name="sender">
  ///   The source of the event.
  /// </param>
  /// <param name="e">
  ///   The routed event arguments.
  /// </param>
  private void OnCancelClick(object sender, RoutedEventArgs e)
  {
    this.Close();
  }

  /// <summary>
  /// Keeps the mode the user chose and closes the dialog.
  /// </summary>
  /// <param name="sender">
  ///   The source of the event.
  /// </param>
  /// <param name="e">
  ///   The routed event arguments.
  /// </param>
  private void OnImportClick(object sender, RoutedEventArgs e)
  {
    // Only an explicit true on Replace selects Replace; a null or false IsChecked falls back to
    // Merge, matching the radio that starts checked.
    _mode = ReplaceRadio.IsChecked == true ? AutocorrectImportMode.Replace : AutocorrectImportMode.Merge;
    this.Close();
  }
}
