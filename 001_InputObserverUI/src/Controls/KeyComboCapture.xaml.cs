/*
 * A focusable control that records a keyboard shortcut into the two-way bound Combo string.
 * Gaining keyboard focus arms the capture service and subscribes to its KeyCaptured event; losing
 * focus unsubscribes and disarms it. Each captured result is handled on the UI thread. A cancel
 * moves focus away, a rejection from the service or from local checks sets RejectReason, and an
 * accepted combo is written to Combo. Each change to Combo redraws the text using localized
 * modifier and key names.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

public partial class KeyComboCapture : UserControl
{
	public static readonly DependencyProperty ComboProperty = DependencyProperty.Register(
		nameof(Combo),
		typeof(string),
		typeof(KeyComboCapture),
		new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnComboChanged));

	public static readonly DependencyProperty IsArmingProperty = DependencyProperty.Register(
		nameof(IsArming),
		typeof(bool),
		typeof(KeyComboCapture),
		new PropertyMetadata(false));

	public static readonly DependencyProperty RejectReasonProperty = DependencyProperty.Register(
		nameof(RejectReason),
		typeof(string),
		typeof(KeyComboCapture),
		new PropertyMetadata(null, OnRejectReasonChanged));

	/// <summary>
	/// When this is null, focusing still shows the armed visuals, but no key is captured.
	/// </summary>
	public static readonly DependencyProperty CaptureServiceProperty = DependencyProperty.Register(
		nameof(CaptureService),
		typeof(IKeyComboCaptureService),
		typeof(KeyComboCapture),
		new PropertyMetadata(null));

	/// <summary>
	/// This and RequireCommandModifier are checked in Refusal, after the service has produced a
	/// combo without rejecting it.
	/// </summary>
	public static readonly DependencyProperty AllowAnyKeyProperty = DependencyProperty.Register(
		nameof(AllowAnyKey),
		typeof(bool),
		typeof(KeyComboCapture),
		new PropertyMetadata(false));

	public static readonly DependencyProperty RequireCommandModifierProperty = DependencyProperty.Register(
		nameof(RequireCommandModifier),
		typeof(bool),
		typeof(KeyComboCapture),
		new PropertyMetadata(false));

	public KeyComboCapture()
	{
		InitializeComponent();
		UpdateComboDisplay();
	}

	public string Combo
	{
		get => (string)GetValue(ComboProperty);
		set => SetValue(ComboProperty, value);
	}

	public bool IsArming
	{
		get => (bool)GetValue(IsArmingProperty);
		set => SetValue(IsArmingProperty, value);
	}

	public string? RejectReason
	{
		get => (string?)GetValue(RejectReasonProperty);
		set => SetValue(RejectReasonProperty, value);
	}

	public IKeyComboCaptureService? CaptureService
	{
		get => (IKeyComboCaptureService?)GetValue(CaptureServiceProperty);
		set => SetValue(CaptureServiceProperty, value);
	}

	public bool AllowAnyKey
	{
		get => (bool)GetValue(AllowAnyKeyProperty);
		set => SetValue(AllowAnyKeyProperty, value);
	}

	public bool RequireCommandModifier
	{
		get => (bool)GetValue(RequireCommandModifierProperty);
		set => SetValue(RequireCommandModifierProperty, value);
	}

	private static void OnComboChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((KeyComboCapture)d).UpdateComboDisplay();

	/// <summary>
	/// Copies the new reason into the message element, so setting null clears the shown message.
	/// </summary>
	private static void OnRejectReasonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((KeyComboCapture)d).RejectReasonText.Message = ((KeyComboCapture)d).RejectReason;

	public void FocusCapture() => Keyboard.Focus(CaptureBorder);

	/// <summary>
	/// Marks the click handled after focusing, so that the border keeps focus and its GotFocus
	/// handler arms capture.
	/// </summary>
	private void CaptureBorder_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
	{
		Keyboard.Focus(CaptureBorder);
		e.Handled = true;
	}

	private async void CaptureBorder_GotFocus(object sender, RoutedEventArgs e)
	{
		IsArming = true;
		RejectReason = null;
		SetArmedVisualState(true);
		UpdateComboDisplay();

		// The service is read into a local, so the same instance is both subscribed and armed
		// across the await.
		var captureService = CaptureService;
		if (captureService is null)
		{
			return;
		}

		captureService.KeyCaptured += OnKeyCaptured;
		await captureService.ArmAsync();
	}

	private async void CaptureBorder_LostFocus(object sender, RoutedEventArgs e)
	{
		IsArming = false;
		SetArmedVisualState(false);
		UpdateComboDisplay();

		var captureService = CaptureService;
		if (captureService is null)
		{
			return;
		}

		captureService.KeyCaptured -= OnKeyCaptured;
		await captureService.DisarmAsync();
	}

	private void OnKeyCaptured(object? sender, KeyComboCaptureResult result)
	{
		// Dispatcher.Invoke runs the update on the control's own thread, as dependency property
		// access requires.
		Dispatcher.Invoke(() =>
		{
			if (result.IsCancelled)
			{
				RejectReason = null;
				// Moving focus to the next element raises LostFocus, which disarms the service and
				// unsubscribes this handler.
				CaptureBorder.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
				return;
			}

			if (result.RejectReason is { } rejectReason)
			{
				RejectReason = rejectReason;
				return;
			}

			var refusal = Refusal(result.Combo);
			if (refusal is not null)
			{
				RejectReason = refusal;
				return;
			}

			RejectReason = null;
			Combo = result.Combo;
		});
	}

	/// <summary>
	/// Returns a message when a combo parses but breaks this control's settings. An empty or
	/// unparseable combo returns null and is accepted. Example: with RequireCommandModifier set, a
	/// combo whose only modifier is Shift masks to zero against Ctrl, Alt and Win, so the
	/// needs-command-modifier text is returned.
	/// </summary>
	private string? Refusal(string combo)
	{
		if (string.IsNullOrEmpty(combo) || !KeyComboGrammar.TryParse(combo, out var modifiers, out var vk, allowAnyKey: true))
		{
			return null;
		}

		// The lenient parse above has already succeeded, so a failing strict parse means the key
		// itself is outside the restricted set. The message names that key.
		if (!AllowAnyKey && !KeyComboGrammar.TryParse(combo, out _, out _, allowAnyKey: false))
		{
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.KeyComboCaptureUnsupportedKeyFormat, KeyDisplayNames.GetLocalizedKeyName(vk));
		}

		if (RequireCommandModifier && (modifiers & (ModifierKey.Ctrl | ModifierKey.Alt | ModifierKey.Win)) == 0)
		{
			return Strings.KeyComboCaptureNeedsCommandModifier;
		}

		return null;
	}

	private void SetArmedVisualState(bool isArming)
	{
		// The storyboard is started as controllable (second argument true), so the later Stop call
		// can halt it.
		CaptureBorder.Tag = isArming ? "Armed" : null;
		ArmedDot.Visibility = isArming ? Visibility.Visible : Visibility.Collapsed;
		var storyboard = (System.Windows.Media.Animation.Storyboard)FindResource("PulseArmedDotStoryboard");
		if (isArming)
		{
			storyboard.Begin(this, true);
		}
		else
		{
			storyboard.Stop(this);
		}
	}

	/// <summary>
	/// An empty Combo shows the armed hint while capturing and the placeholder otherwise. A combo
	/// that fails to parse is shown as its raw text.
	/// </summary>
	private void UpdateComboDisplay()
	{
		if (string.IsNullOrEmpty(Combo))
		{
			BidiText.Set(ComboText, IsArming ? Strings.KeyComboCaptureArmedHint : Strings.KeyComboCapturePlaceholder);
			return;
		}

		var display = KeyComboGrammar.TryParse(Combo, out var modifiers, out var vk)
			? BuildDisplayText(modifiers, vk)
			: Combo;
		BidiText.Set(ComboText, Bidi.Name(display));
	}

	/// <summary>
	/// Modifiers always appear in the fixed order Ctrl, Shift, Alt, Win, followed by the key.
	/// Example: Ctrl and Alt with a key give "Ctrl label+Alt label+key name". The capacity of 5
	/// covers four modifiers plus the key.
	/// </summary>
	internal static string BuildDisplayText(ModifierKey modifiers, int vk)
	{
		var components = new List<string>(5);
		if ((modifiers & ModifierKey.Ctrl) != 0)
		{
			components.Add(Strings.ModifierPickerCtrlLabel);
		}
		if ((modifiers & ModifierKey.Shift) != 0)
		{
			components.Add(Strings.ModifierPickerShiftLabel);
		}
		if ((modifiers & ModifierKey.Alt) != 0)
		{
			components.Add(Strings.ModifierPickerAltLabel);
		}
		if ((modifiers & ModifierKey.Win) != 0)
		{
			components.Add(Strings.ModifierPickerWinLabel);
		}
		components.Add(KeyDisplayNames.GetLocalizedKeyName(vk));
		return string.Join("+", components);
	}
}
