/*
 * Code-behind for the text expansion page. The constructor gives the view model its labels and
 * dialog callbacks, wires the list's delete command, subscribes to the view model's property
 * changes and refreshes the previews on Load. Template parts pass themselves in through
 * Initialized or Loaded handlers and are stored in nullable fields, so every later use checks for
 * null. Changes to Payload, Type or SelectedAction hide any clipboard message and redraw the RTF
 * or HTML preview. The HTML preview creates one WebView2 control on first use, and every later
 * refresh reuses it.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using System.Windows.Controls;
using System.Windows.Documents;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Web.WebView2.Wpf;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Lists;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.TextExpansion;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Actions;
using Input.Observer.UI.Controls;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Plugins;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.TextExpansion;

public partial class TextExpansionView : UserControl
{
	/// <summary>
	/// The default is an empty array, so TypeOptions is never null and the first SequenceEqual in
	/// RefreshTypeOptions has something to compare against.
	/// </summary>
	public static readonly DependencyProperty TypeOptionsProperty = DependencyProperty.Register(
		nameof(TypeOptions), typeof(IReadOnlyList<ChoiceOption>), typeof(TextExpansionView),
		new PropertyMetadata(Array.Empty<ChoiceOption>()));

	public TextExpansionView(
		TextExpansionPageViewModel viewModel,
		IKeyComboCaptureService captureService)
	{
		ViewModel = viewModel;
		CaptureService = captureService;
		ScriptCatalog = ((App)System.Windows.Application.Current).Services
			.GetRequiredService<IScriptCatalog>();
		viewModel.NewItemName = Strings.TextExpansionNewItemName;
		viewModel.AllGroupsLabel = Strings.GroupFilterAll;
		viewModel.CopyNameFormat = Strings.ActionEditorCopyNameFormat;
		viewModel.NoCategoryHeader = Strings.ActionListNoCategoryHeader;
		PageScope.SetPage(this, this);

		InitializeComponent();

		// Window.GetWindow runs when the callback fires, so each dialog is owned by whichever
		// window hosts the view at that moment.
		viewModel.ShowGroupRequired = () => MessageDialog.Show(Window.GetWindow(this),
			Strings.GroupFilterSelectGroupTitle,
			Strings.GroupFilterSelectGroupPrompt,
			MessageDialogKind.Information);
		viewModel.Steps.ConfirmConvertToScript = isRecording => MessageDialog.ConfirmConvertToScript(
			Window.GetWindow(this),
			Strings.ActionEditorConvertToScriptPrompt,
			isRecording);
		DataContext = viewModel;
		ItemList.DeleteCommand = new RelayCommand<ObjectListItem>(DeleteItem);
		// The handler keeps the type list and the previews in step with the view model, and it is
		// removed again on Unloaded.
		viewModel.PropertyChanged += OnViewModelPropertyChanged;
		Unloaded += (_, _) => viewModel.PropertyChanged -= OnViewModelPropertyChanged;
		Loaded += (_, _) => RefreshPreviews();
		RefreshTypeOptions();
		PluginCatalogWatch.Attach(this, () => ViewModel.Steps.OnCatalogChanged());
	}

	/// <summary>
	/// Parameterless form for XAML: it resolves both dependencies from the App's service provider
	/// and then chains to the main constructor.
	/// </summary>
	public TextExpansionView()
		: this(
			((App)System.Windows.Application.Current).Services
				.GetRequiredService<TextExpansionPageViewModel>(),
			((App)System.Windows.Application.Current).Services
				.GetRequiredService<IKeyComboCaptureService>())
	{
	}

	public TextExpansionPageViewModel ViewModel { get; }
	public AppShellState ShellState => ViewModel.ShellState;
	public IKeyComboCaptureService CaptureService { get; }
	public IScriptCatalog ScriptCatalog { get; }

	public IReadOnlyList<ChoiceOption> ExecutionModeOptions =>
		ActionEditorOptions.ExecutionModeChoices(includeAhk: true);

	public IReadOnlyList<ChoiceOption> TypeOptions
	{
		get => (IReadOnlyList<ChoiceOption>)GetValue(TypeOptionsProperty);
		private set => SetValue(TypeOptionsProperty, value);
	}

	private void RefreshTypeOptions()
	{
		var offered = TextExpansionOptions.TypesFor(ViewModel.OffersAutoHotkey);
		// Assigns only when the entries differ, so an unchanged list raises no property change and
		// does not reset the bound combo box.
		if (!offered.SequenceEqual(TypeOptions))
			TypeOptions = offered;
	}

	private TextBox? _plainPayloadBox;

	private void OnPlainPayloadBoxInitialized(object sender, EventArgs e) =>
		_plainPayloadBox = (TextBox)sender;

	private void OnInsertCursorClick(object sender, RoutedEventArgs e)
	{
		// Without a text box the marker goes at the end of the payload: for "abc" the index is 3.
		var caretIndex = _plainPayloadBox?.CaretIndex ?? ViewModel.Payload.Length;
		var newCaret = ViewModel.InsertCursorMarker(caretIndex);
		if (_plainPayloadBox is not null)
		{
			_plainPayloadBox.Focus();
			// Clamped to the box's current text length in case the returned index runs past it.
			_plainPayloadBox.CaretIndex = Math.Min(newCaret, _plainPayloadBox.Text.Length);
		}
	}

	/// <summary>
	/// The cached creation task: every refresh awaits the same task, and its result is null when
	/// WebView2 could not be set up.
	/// </summary>
	private System.Threading.Tasks.Task<WebView2CompositionControl?>? _htmlPreviewInit;
	private RichTextBox? _rtfPreview;
	private Border? _htmlPreviewHost;
	private TextBlock? _htmlPreviewNote;
	private TextBlock? _clipboardMessage;

	private void OnRtfPreviewLoaded(object sender, RoutedEventArgs e)
	{
		_rtfPreview = (RichTextBox)sender;
		RefreshRtfPreview();
	}

	private void OnHtmlPreviewHostInitialized(object sender, EventArgs e) =>
		_htmlPreviewHost = (Border)sender;

	private void OnHtmlPreviewNoteInitialized(object sender, EventArgs e) =>
		_htmlPreviewNote = (TextBlock)sender;

	private void OnClipboardMessageInitialized(object sender, EventArgs e) =>
		_clipboardMessage = (TextBlock)sender;

	private void OnViewModelPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		if (e.PropertyName == nameof(TextExpansionPageViewModel.OffersAutoHotkey))
			RefreshTypeOptions();

		if (e.PropertyName is nameof(TextExpansionPageViewModel.Payload)
			or nameof(TextExpansionPageViewModel.Type)
			or nameof(TextExpansionPageViewModel.SelectedAction))
		{
			// Any edit hides the message from an earlier failed paste.
			if (_clipboardMessage is not null)
				_clipboardMessage.Visibility = Visibility.Collapsed;
			RefreshPreviews();
		}
	}

	private void OnRowMenuDeleteClick(object sender, RoutedEventArgs e) =>
		DeleteItem(ViewModel.SelectedItem);

	private void DeleteItem(ObjectListItem? item)
	{
		if (item is null)
			return;
		// DeleteItemCommand runs with a null parameter, so the item is selected first; if the user
		// cancels, the item stays selected.
		ViewModel.SelectedItem = item;
		if (ViewModel.SelectedAction is { } action
			&& ConfirmDeleteDialog.Confirm(Window.GetWindow(this), action.Name,
				[Strings.TextExpansionDeleteImpact]))
			ViewModel.DeleteItemCommand.Execute(null);
	}

	private void OnPasteRtfClick(object sender, RoutedEventArgs e)
	{
		var rtf = ReadClipboardText(DataFormats.Rtf);
		if (string.IsNullOrEmpty(rtf))
		{
			ShowClipboardMessage(Strings.TextExpansionClipboardEmptyRtf);
			return;
		}
		ViewModel.Payload = rtf;
	}

	private void OnPasteHtmlClick(object sender, RoutedEventArgs e)
	{
		// An empty result covers both no HTML on the clipboard and an empty extracted fragment.
		var fragment = ClipboardHtml.ExtractFragment(ReadClipboardText(DataFormats.Html));
		if (string.IsNullOrEmpty(fragment))
		{
			ShowClipboardMessage(Strings.TextExpansionClipboardEmptyHtml);
			return;
		}
		ViewModel.Payload = fragment;
	}

	private void ShowClipboardMessage(string message)
	{
		if (_clipboardMessage is null)
			return;
		_clipboardMessage.Text = message;
		_clipboardMessage.Visibility = Visibility.Visible;
	}

	private static string? ReadClipboardText(string format)
	{
		try
		{
			// Clipboard data that is not a string also comes back as null.
			return Clipboard.ContainsData(format) ? Clipboard.GetData(format) as string : null;
		}
		catch (COMException)
		{
			// Callers treat null as an empty clipboard and show the empty-clipboard message.
			return null; // clipboard busy
		}
	}

	private void RefreshPreviews()
	{
		// Only the preview for the current type is redrawn; other types redraw nothing.
		if (ViewModel.IsRtfType)
			RefreshRtfPreview();
		else if (ViewModel.IsHtmlType)
			RefreshHtmlPreview();
	}

	private void RefreshRtfPreview()
	{
		if (_rtfPreview is null)
			return;
		var range = new TextRange(_rtfPreview.Document.ContentStart, _rtfPreview.Document.ContentEnd);
		var payload = ViewModel.Payload;
		// A payload that does not start with {\rtf after leading whitespace is shown literally;
		// for example, "hello" appears as plain text.
		if (!payload.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal))
		{
			range.Text = payload;
			return;
		}
		try
		{
			// Latin1 turns each character into one byte, and characters above U+00FF become '?'.
			using var stream = new MemoryStream(Encoding.Latin1.GetBytes(payload));
			range.Load(stream, DataFormats.Rtf);
		}
		catch (Exception)
		{
			range.Text = payload; // unparseable RTF shows its raw text
		}
	}

	/// <summary>
	/// Because the method is async void, any exception it does not catch here would reach the
	/// dispatcher, so this catch takes them all.
	/// </summary>
	private async void RefreshHtmlPreview()
	{
		try
		{
			// ??= makes overlapping refreshes share one creation task, so only one control is ever
			// built.
			_htmlPreviewInit ??= CreateHtmlPreviewAsync();
			// A null view means the runtime was unavailable, and navigation is skipped.
			if (await _htmlPreviewInit is { } view)
				view.NavigateToString(ViewModel.Payload);
		}
		catch (Exception)
		{
			// Nothing to show a user from a background refresh.
		}
	}

	private async Task<WebView2CompositionControl?> CreateHtmlPreviewAsync()
	{
		try
		{
			var userData = Path.Combine(
				Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
				"Input.Observer", "WebView2");
			var view = new WebView2CompositionControl
			{
				CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = userData }
			};
			// Relies on OnHtmlPreviewHostInitialized having already stored the host; the control
			// goes into it before its core is initialized.
			_htmlPreviewHost!.Child = view;
			await view.EnsureCoreWebView2Async();
			var settings = view.CoreWebView2.Settings;
			// The preview shows markup only: scripts, context menus and dev tools are switched
			// off.
			settings.IsScriptEnabled = false;
			settings.AreDefaultContextMenusEnabled = false;
			settings.AreDevToolsEnabled = false;
			// Only data: and about: navigations go ahead, so links or redirects inside the
			// previewed HTML cannot load other pages.
			view.CoreWebView2.NavigationStarting += (_, args) =>
			{
				if (!args.Uri.StartsWith("data:", StringComparison.OrdinalIgnoreCase)
					&& !args.Uri.StartsWith("about:", StringComparison.OrdinalIgnoreCase))
					args.Cancel = true;
			};
			return view;
		}
		catch (Exception excp) when (excp is Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException
			or InvalidOperationException or COMException)
		{
			// On failure the host is emptied and hidden and the note is shown instead; the cached
			// task then yields null, so later refreshes do nothing.
			_htmlPreviewHost!.Child = null;
			_htmlPreviewHost.Visibility = Visibility.Collapsed;
			_htmlPreviewNote!.Visibility = Visibility.Visible;
			return null;
		}
	}
}
