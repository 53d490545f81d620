/*
 * A two-segment toggle between simple and advanced modes, bound two-way through IsAdvanced. Each
 * button click sets the property, and the change callback marks exactly one segment button's Tag
 * as "Selected".
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Input.Observer.UI.Controls;

public partial class ModeSwitch : UserControl
{
	public static readonly DependencyProperty IsAdvancedProperty = DependencyProperty.Register(
		nameof(IsAdvanced),
		typeof(bool),
		typeof(ModeSwitch),
		new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsAdvancedChanged));

	public ModeSwitch()
	{
		InitializeComponent();
		UpdateSelectedSegment();
	}

	public bool IsAdvanced
	{
		get => (bool)GetValue(IsAdvancedProperty);
		set => SetValue(IsAdvancedProperty, value);
	}

	private static void OnIsAdvancedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ModeSwitch)d).UpdateSelectedSegment();

	/// <summary>
	/// The constructor also calls this, because WPF does not run the change callback for the
	/// default value false.
	/// </summary>
	private void UpdateSelectedSegment()
	{
		SimpleButton.Tag = IsAdvanced ? null : "Selected";
		AdvancedButton.Tag = IsAdvanced ? "Selected" : null;
	}

	private void SimpleButton_Click(object sender, RoutedEventArgs e) => IsAdvanced = false;

	private void AdvancedButton_Click(object sender, RoutedEventArgs e) => IsAdvanced = true;
}
