/*
 * Modal dialog that picks a gesture for a trigger, either from a searchable gallery or by drawing
 * a new one. SetCreateMode switches between the gallery panel and a create panel. The create panel
 * works on a NewGestureDraft from the trigger: canvas strokes become examples, and each change to
 * the draft calls RefreshCreate, which updates the save button, progress text and banners. A
 * gesture is chosen in three ways: clicking a gallery tile, accepting the similar-gesture banner,
 * or saving the draft. Each of these sets _chosenId and then closes with a true result, which is
 * the only case in which Choose returns the id.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.Input;
using Input.Observer.Config.Core.Actions;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Wizard;
using Input.Observer.UI.Controls;
using Strings = Input.Observer.UI.Resources.Strings;

namespace Input.Observer.UI.Dialogs;

public partial class GestureChooserDialog : Window
{
    /// <summary>
    /// WPF hands out one default view per collection, so this filter also applies anywhere else
    /// GestureOptions is shown through its default view.
    /// </summary>
    private readonly System.ComponentModel.ICollectionView _view;
    private readonly TriggerEditorViewModel _trigger;
    private readonly IGestureScoringService _scoring;
    /// <summary>
    /// Non-null only while the create panel is showing; RefreshCreate and the create handlers do
    /// nothing without it.
    /// </summary>
    private NewGestureDraft? _draft;
    /// <summary>
    /// Set immediately before DialogResult = true, and read by Choose only in that case.
    /// </summary>
    private string? _chosenId;

    private GestureChooserDialog(TriggerEditorViewModel trigger, IGestureScoringService scoring)
    {
        InitializeComponent();
        // The gallery scrolls, so the dialog's height is capped to the work area
        // rather than left to hug a list it can no longer show in full.
        MaxHeight = Math.Min(MaxHeight, SystemParameters.WorkArea.Height - 40);
        _trigger = trigger;
        _scoring = scoring;
        _view = System.Windows.Data.CollectionViewSource.GetDefaultView(trigger.GestureOptions);
        // The emptiness check uses the untrimmed text, but Contains uses the trimmed text. A
        // search of "  " trims to "", which every name contains, so all gestures are shown.
        _view.Filter = item => item is GestureDefinitionModel gesture
            && (SearchBox.Text.Length == 0
                || gesture.Name.Contains(SearchBox.Text.Trim(), StringComparison.CurrentCultureIgnoreCase));
        GestureList.ItemsSource = _view;
        SimilarBanner.ResolveCommand = new RelayCommand(UseSimilarGesture);
        Loaded += (_, _) => SearchBox.Focus();
    }

    private void OnSearchTextChanged(object sender, TextChangedEventArgs e)
    {
        // _view is only null before the constructor assigns it, so text-change events raised
        // earlier are skipped.
        if (_view is null)
        {
            return;
        }

        _view.Refresh();
        // IsEmpty is read after Refresh, so it reflects the new filter.
        NoMatchesText.Visibility = _view.IsEmpty ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>Shows the chooser and returns the chosen gesture id, or null on cancel.</summary>
    public static string? Choose(Window? owner, TriggerEditorViewModel trigger, IGestureScoringService scoring)
    {
        var dialog = new GestureChooserDialog(trigger, scoring);
        if (owner is not null)
        {
            dialog.Owner = owner;
        }

        return dialog.ShowDialog() == true ? dialog._chosenId : null;
    }

    private void OnGestureClick(object sender, RoutedEventArgs e)
    {
        // The clicked element's Tag carries the gesture model it represents; other senders are
        // ignored.
        if (sender is FrameworkElement { Tag: GestureDefinitionModel gesture })
        {
            _chosenId = gesture.Id;
            DialogResult = true;
        }
    }

    private void OnCancelClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
    }

    private void OnNewClick(object sender, RoutedEventArgs e)
    {
        _draft = _trigger.StartNewGesture(_scoring, Strings.GesturesNewGestureName);
        // Each New click creates a fresh draft with its own handler. RefreshCreate always reads
        // the current _draft, so a handler left on an abandoned draft only repaints from the
        // current one.
        _draft.PropertyChanged += (_, _) => RefreshCreate();
        ExampleList.ItemsSource = _draft.Examples;
        CreateCanvas.Stroke = [];
        CreateNameBox.Text = _draft.Name;
        SetCreateMode(true);
        // Called directly to show the initial progress and banners, since the new draft has not
        // raised any change yet.
        RefreshCreate();

        // Defer focus until after layout, so the name box is actually focusable.
        Dispatcher.BeginInvoke(
            () =>
            {
                CreateNameBox.Focus();
                CreateNameBox.SelectAll();
            },
            System.Windows.Threading.DispatcherPriority.Input);
    }

    private void OnBackToLibraryClick(object sender, RoutedEventArgs e)
    {
        // Dropping the draft discards its examples and makes RefreshCreate and the create handlers
        // no-ops.
        _draft = null;
        ExampleList.ItemsSource = null;
        SetCreateMode(false);
    }

    private void SetCreateMode(bool creating)
    {
        GalleryPanel.Visibility = creating ? Visibility.Collapsed : Visibility.Visible;
        CreatePanel.Visibility = creating ? Visibility.Visible : Visibility.Collapsed;
        NewButton.Visibility = creating ? Visibility.Collapsed : Visibility.Visible;
        CreateSaveButton.Visibility = creating ? Visibility.Visible : Visibility.Collapsed;
        // IsDefault lets Enter trigger save while creating.
        CreateSaveButton.IsDefault = creating;
        TitleText.Text = creating
            ? Strings.ActionEditorGestureChooserNewTile
            : Strings.ActionEditorGestureChooserTitle;
    }

    private void OnCreateNameChanged(object sender, TextChangedEventArgs e)
    {
        if (_draft is not null)
        {
            // Pushing the name into the draft can raise PropertyChanged, which re-runs
            // RefreshCreate.
            _draft.Name = CreateNameBox.Text;
        }
    }

    private void OnCreateStrokeCompleted(object sender, StrokeCompletedEventArgs e)
    {
        var stroke = e.Stroke;
        // Strokes that GestureStrokeCheck does not treat as a drawing are dropped and do not count
        // as examples.
        if (_draft is not null && GestureStrokeCheck.IsDrawing(stroke))
        {
            _draft.AddExample(stroke);
        }
    }

    private void OnStartOverClick(object sender, RoutedEventArgs e)
    {
        // Clears both the draft's examples and the ink on the canvas.
        _draft?.Clear();
        CreateCanvas.Stroke = [];
    }

    private void RefreshCreate()
    {
        if (_draft is null)
        {
            return;
        }

        CreateSaveButton.IsEnabled = _draft.IsComplete;
        // With 2 examples and RequiredExamples of 3, the format receives 2 and 3.
        ProgressText.Text = string.Format(
            System.Globalization.CultureInfo.CurrentCulture,
            Strings.WizardGestureProgressFormat,
            _draft.Examples.Count,
            _draft.RequiredExamples);

        var similar = _draft.SimilarGesture;
        if (similar is not null)
        {
            SimilarBanner.Title = string.Format(
                System.Globalization.CultureInfo.CurrentCulture,
                Strings.WizardGestureSimilarTitleFormat,
                similar.Gesture.Name);
            SimilarBanner.Visibility = Visibility.Visible;
        }
        else
        {
            SimilarBanner.Visibility = Visibility.Collapsed;
        }

        InconsistentBanner.Visibility = _draft.ExamplesInconsistent ? Visibility.Visible : Visibility.Collapsed;
    }

    private void UseSimilarGesture()
    {
        // Invoked from the banner's command; if the draft no longer reports a similar gesture, the
        // dialog stays open.
        var similar = _draft?.SimilarGesture;
        if (similar is not null)
        {
            _chosenId = similar.Gesture.Id;
            DialogResult = true;
        }
    }

    private void OnCreateSaveClick(object sender, RoutedEventArgs e)
    {
        var draft = _draft;
        // Save is ignored without a complete draft, matching the enabled state that RefreshCreate
        // sets.
        if (draft is null || !draft.IsComplete)
        {
            return;
        }
        // CreateGesture turns the draft into a gesture through the trigger, and the new gesture's
        // id becomes the dialog's result.
        _chosenId = _trigger.CreateGesture(draft).Id;
        DialogResult = true;
    }
}
