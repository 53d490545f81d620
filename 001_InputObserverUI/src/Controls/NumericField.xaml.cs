using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A compact numeric entry whose value is held to the range <see cref="Min"/> to <see cref="Max"/>.
/// </summary>
public partial class NumericField
{
    /// <summary>
    /// Coercion keeps the value the binding supplied as the base value and exposes the clamped one.
    /// For example, with Min 0 and Max 100, typing 250 reads back as 100. If Max is later raised to
    /// 300, the 250 comes back.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(
            nameof(Value), typeof(double), typeof(NumericField),
            new FrameworkPropertyMetadata(
                0d,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                propertyChangedCallback: null,
                coerceValueCallback: CoerceValue));

    /// <summary>
    /// Defaults span the whole double range, so the field is unbounded until a limit is set.
    /// Changing either limit re-runs the coercion on Value.
    /// </summary>
    public static readonly DependencyProperty MinProperty =
        DependencyProperty.Register(
            nameof(Min), typeof(double), typeof(NumericField),
            new PropertyMetadata(double.MinValue, OnMinOrMaxChanged));

    public static readonly DependencyProperty MaxProperty =
        DependencyProperty.Register(
            nameof(Max), typeof(double), typeof(NumericField),
            new PropertyMetadata(double.MaxValue, OnMinOrMaxChanged));

    public static readonly DependencyProperty UnitProperty =
        DependencyProperty.Register(nameof(Unit), typeof(string), typeof(NumericField));

    public static readonly DependencyProperty DecimalPlacesProperty =
        DependencyProperty.Register(nameof(DecimalPlaces), typeof(int), typeof(NumericField),
                                    new PropertyMetadata(0));

    public static readonly DependencyProperty BoxWidthProperty =
        DependencyProperty.Register(
            nameof(BoxWidth), typeof(double), typeof(NumericField),
            new PropertyMetadata(double.NaN));

    public NumericField()
    {
        InitializeComponent();
    }

    /// <summary>The numeric value.</summary>
    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>The range minimum.</summary>
    public double Min
    {
        get => (double)GetValue(MinProperty);
        set => SetValue(MinProperty, value);
    }

    /// <summary>The range maximum.</summary>
    public double Max
    {
        get => (double)GetValue(MaxProperty);
        set => SetValue(MaxProperty, value);
    }

    /// <summary>The value's unit (e.g. <c>px</c>).</summary>
    public string Unit
    {
        get => (string)GetValue(UnitProperty);
        set => SetValue(UnitProperty, value);
    }

    /// <summary>
    /// The number of decimal places the value renders with; <c>0</c> is a whole number.
    /// </summary>
    public int DecimalPlaces
    {
        get => (int)GetValue(DecimalPlacesProperty);
        set => SetValue(DecimalPlacesProperty, value);
    }

    /// <summary>
    /// The box width — <c>NaN</c>, the default, is the field's own size.
    /// </summary>
    public double BoxWidth
    {
        get => (double)GetValue(BoxWidthProperty);
        set => SetValue(BoxWidthProperty, value);
    }

    /// <summary>Re-coerce the value into a moved range.</summary>
    private static void OnMinOrMaxChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        d.CoerceValue(ValueProperty);

    /// <summary>
    /// The value held to the range.
    /// </summary>
    private static object CoerceValue(DependencyObject d, object baseValue)
    {
        var field = (NumericField)d;
        // double.Clamp throws when Min is greater than Max, so the two limits must be set so that
        // Min never exceeds Max, even briefly.
        return double.Clamp((double)baseValue, field.Min, field.Max);
    }
}
