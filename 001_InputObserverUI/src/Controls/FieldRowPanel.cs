using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// A wrapping row that never outgrows its width. The spare width of each line
/// goes to the children that ask for it (Grow), pro rata, so two of them split
/// what is left between them. When no child asks for any, a line is only as
/// wide as it needs to be.
/// </summary>
public sealed class FieldRowPanel : Panel
{
    public static double GetGrow(DependencyObject element) => (double)element.GetValue(GrowProperty);

    public static void SetGrow(DependencyObject element, double value) => element.SetValue(GrowProperty, value);

    protected override Size MeasureOverride(Size constraint)
    {
        var width = constraint.Width;

        foreach (UIElement? child in InternalChildren)
        {
            if (child is null) continue;

            // Everything is measured unconstrained first, so that a child
            // squeezed by an earlier pass gets its own desired size back. A
            // child that does not grow is then held to the row's width.
            child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

            // A grow child keeps its unconstrained size here, because its real width is only known
            // once the line's spare is shared.
            if (GetGrow(child) <= 0 && child.DesiredSize.Width > width)
                child.Measure(new Size(width, double.PositiveInfinity));
        }

        // Packing uses the widths just measured, so grow children are re-measured afterwards at
        // the width their slot received; their height can change with that width.
        var slots = Layout(width);

        foreach (var slot in slots)
            if (GetGrow(slot.Child) > 0)
                slot.Child.Measure(new Size(slot.Width, double.PositiveInfinity));

        var panelWidth = 0d;
        var panelHeight = 0d;

        foreach (var line in Lines(slots))
        {
            panelWidth = System.Math.Max(panelWidth, line.Width);
            panelHeight += line.Height;
        }

        // Lines are never wider than the row: When the constraint is infinite
        // (a row that is not laid out yet) the widest line is the least the
        // panel can ask for; When it is given, it is the ceiling.
        var offered = double.IsPositiveInfinity(width) ? panelWidth : System.Math.Min(panelWidth, width);

        return new(offered, panelHeight);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        var slots = Layout(finalSize.Width);
        var top = 0d;

        foreach (var line in Lines(slots))
        {
            for (var index = line.First; index <= line.Last; index++)
                slots[index].Child.Arrange(new(slots[index].X, top, slots[index].Width, line.Height));

            top += line.Height;
        }

        // Collapsed children are left out of `slots`, not Arranged with a
        // width they did not earn; Give them back their one pass, as every
        // other panel already does.
        foreach (UIElement? child in InternalChildren)
            if (child is not null && child.Visibility == Visibility.Collapsed)
                child.Arrange(default);

        return finalSize;
    }

    private double BaseWidth(UIElement child, double available)
    {
        // A child that takes spare room asks only for its minimum width plus
        // its margins; the rest comes from the spare of its line.
        double needed;

        // MinWidth counts only when positive; otherwise the desired size from the unconstrained
        // measure is the base.
        if (GetGrow(child) > 0 && child is FrameworkElement { MinWidth: > 0 } framework)
            needed = framework.MinWidth + framework.Margin.Left + framework.Margin.Right;
        else
            needed = child.DesiredSize.Width;

        return System.Math.Min(needed, available);
    }

    private List<Slot> Layout(double available)
    {
        var slots = new List<Slot>();
        var line = 0;
        var first = 0;
        var top = 0d;

        foreach (UIElement? child in InternalChildren)
        {
            if (child is null || child.Visibility == Visibility.Collapsed) continue;

            var baseWidth = BaseWidth(child, available);

            // A child never wraps onto a line alone: the first child of a line stays even when
            // wider than the row, since its base width is already capped at the available width.
            if (slots.Count > first && top + baseWidth > available)
            {
                Grow(slots, first, available - top);
                line++;
                first = slots.Count;
                top = 0;
            }

            slots.Add(new(child, line, top, baseWidth));
            top += baseWidth;
        }

        Grow(slots, first, available - top);

        return slots;
    }

    private static void Grow(List<Slot> slots, int first, double spare)
    {
        // With an infinite width there is no spare to share, so grow children keep their packed
        // width.
        if (double.IsInfinity(spare) || spare <= 0) return;

        var total = 0d;
        for (var index = first; index < slots.Count; index++)
            total += GetGrow(slots[index].Child);

        if (total <= 0) return; // No child asks for any: The line stays the width it was packed at.

        var offset = 0d;
        for (var index = first; index < slots.Count; index++)
        {
            var extra = spare * GetGrow(slots[index].Child) / total;

            // Each later slot shifts right by the extra already given to the ones before it.
            // Example: spare 60, grows 1 and 2, slots get 20 and 40 more, the second moved 20
            // right.
            slots[index] = slots[index] with { X = slots[index].X + offset, Width = slots[index].Width + extra };
            offset += extra;
        }
    }

    private static IEnumerable<LineInfo> Lines(List<Slot> slots)
    {
        var index = 0;

        while (index < slots.Count)
        {
            var first = index;
            var last = index;
            var height = slots[index].Child.DesiredSize.Height;

            // Slots arrive in line order, so a line is the run of consecutive slots sharing one
            // Line value; its height is the tallest child on it.
            while (last + 1 < slots.Count && slots[last + 1].Line == slots[index].Line)
                height = System.Math.Max(height, slots[++last].Child.DesiredSize.Height);

            // The width of a line is the right edge of its last slot, since slots sit side by side
            // from zero.
            yield return new(first, last, slots[last].X + slots[last].Width, height);

            index = last + 1;
        }
    }

    public static readonly DependencyProperty GrowProperty =
        DependencyProperty.RegisterAttached(
            "Grow", typeof(double), typeof(FieldRowPanel),
            new FrameworkPropertyMetadata(
                0d,
                FrameworkPropertyMetadataOptions.AffectsParentMeasure));

    private readonly record struct Slot(UIElement Child, int Line, double X, double Width);

    private readonly record struct LineInfo(int First, int Last, double Width, double Height);
}
