using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls
{
    // Content-field disclosure (notes and the like). The expansion follows whether Text is empty.
    public partial class NotesDisclosure : UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Two-way by default, so a binding on Text writes edits back without naming a Mode.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text),
            typeof(string),
            typeof(NotesDisclosure),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        // The field this disclosure edits. When it changes, which it does when the values
        // object is replaced rather than edited, the expansion decision is remade.
        public static readonly DependencyProperty ItemProperty = DependencyProperty.Register(
            nameof(Item),
            typeof(object),
            typeof(NotesDisclosure),
            new PropertyMetadata(null, OnItemChanged));

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register(
            nameof(IsExpanded),
            typeof(bool),
            typeof(NotesDisclosure),
            new PropertyMetadata(false));

        public NotesDisclosure() => InitializeComponent();

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public object Item { get => GetValue(ItemProperty); set => SetValue(ItemProperty, value); }

        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var self = (NotesDisclosure)d;

            // While the box holds the keyboard focus, typing updates Text on every keystroke;
            // the expansion is left as it is so the box does not close under the user.
            if (self.NotesBox is { IsKeyboardFocusWithin: true })
            {
                // Emptying the text while typing keeps the box open; it closes only on a later
                // Text or Item change.
                return;
            }

            self.MatchContent();
        }

        /// <summary>
        /// This path has no focus check, so replacing the item recomputes even while the box is
        /// focused.
        /// </summary>
        private static void OnItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((NotesDisclosure)d).MatchContent();

        /// <summary>
        /// Null and empty collapse, but whitespace-only text expands. This overrides whatever the
        /// user chose with the toggle.
        /// </summary>
        private void MatchContent() => IsExpanded = !string.IsNullOrEmpty(Text);

        // Opening the disclosure moves the keyboard focus into the box.
        private void OnToggleClick(object sender, RoutedEventArgs e)
        {
            // Click is raised after the toggle flips IsChecked and the two-way binding updates
            // IsExpanded, so true here means it was just opened.
            if (IsExpanded)
            {
                NotesBox.Focus();
            }
        }
    }
}
