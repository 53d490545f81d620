using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Sizes its single child by the filling state of its enclosing <see cref="ExpandableSection"/>:
/// at <see cref="InlineHeight"/> (or the child's own height when that is not set)
/// when the section is not filling; when it is, at least the height the panel
/// offers, or <see cref="MinFillHeight"/> when the offered height is unbounded.
/// A slot squeezed below its minimum fill height tells its
/// <see cref="ViewportFillPanel"/>.
/// </summary>
public sealed class FillSlot : Decorator
{
    public double InlineHeight
    {
        get => (double)GetValue(InlineHeightProperty);
        set => SetValue(InlineHeightProperty, value);
    }

    public double MinFillHeight
    {
        get => (double)GetValue(MinFillHeightProperty);
        set => SetValue(MinFillHeightProperty, value);
    }

    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
        base.OnPropertyChanged(e);

        // The filling state is read in measure, so a change in it must re-measure this slot.
        if (e.Property == ExpandableSection.IsFillingProperty)
            InvalidateMeasure();
    }

    protected override Size MeasureOverride(Size constraint)
    {
        // With no child the slot takes no room.
        if (Child is not { } child) return default;

        if (!ExpandableSection.GetIsFilling(this))
        {
            // NaN means no inline height is set, so the child measures at its own height.
            if (double.IsNaN(InlineHeight))
            {
                child.Measure(constraint);
                return child.DesiredSize;
            }

            child.Measure(new Size(constraint.Width, InlineHeight));
            return new(child.DesiredSize.Width, InlineHeight);
        }

        // An unbounded height while filling, as inside a scroll viewer, would let the child grow
        // without end, so it is held to the minimum fill height.
        if (double.IsPositiveInfinity(constraint.Height) && MinFillHeight > 0)
        {
            child.Measure(new Size(constraint.Width, MinFillHeight));
            return new(child.DesiredSize.Width, MinFillHeight);
        }

        // The one-pixel tolerance keeps rounding in the offered height from reporting a squeeze.
        if (constraint.Height < MinFillHeight - 1)
            VisualTreeSearch.FindAncestor<ViewportFillPanel>(this)?.OnSlotSqueezed();

        child.Measure(constraint);

        // When filling with a bounded height the slot claims at least all of it, even if the child
        // wants less.
        return double.IsPositiveInfinity(constraint.Height)
            ? child.DesiredSize
            : new(child.DesiredSize.Width, System.Math.Max(child.DesiredSize.Height, constraint.Height));
    }

    protected override Size ArrangeOverride(Size arrangeSize)
    {
        if (Child is { } child)
        {
            // Arrange mirrors measure: the inline height applies only outside filling and when
            // set; otherwise the child takes the whole slot.
            var height = !ExpandableSection.GetIsFilling(this) && !double.IsNaN(InlineHeight)
                ? InlineHeight
                : arrangeSize.Height;
            child.Arrange(new(0, 0, arrangeSize.Width, height));
        }

        return arrangeSize;
    }

    public static readonly DependencyProperty InlineHeightProperty =
        DependencyProperty.Register(
            nameof(InlineHeight), typeof(double), typeof(FillSlot),
            new FrameworkPropertyMetadata(
                double.NaN,
                FrameworkPropertyMetadataOptions.AffectsMeasure));

    public static readonly DependencyProperty MinFillHeightProperty =
        DependencyProperty.Register(
            nameof(MinFillHeight), typeof(double), typeof(FillSlot),
            new FrameworkPropertyMetadata(
                0d,
                FrameworkPropertyMetadataOptions.AffectsMeasure));
}
