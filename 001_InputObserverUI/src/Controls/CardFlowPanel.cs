/*
 * A masonry panel that places each visible child at the bottom of the currently shortest column.
 * The column count comes from the available width divided by MinColumnWidth, capped by MaxColumns.
 * Measure and Arrange repeat the same greedy placement in child order, so the positions match the
 * measured height. Collapsed children take no space.
 */
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>
/// Panel, das seine Kinder in mehreren Spalten jeweils unter die kürzeste Spalte
/// setzt (Masonry-Layout); die Spaltenanzahl richtet sich nach der verfügbaren Breite.
/// Für unterschiedlich hohe Inline-Editor-Karten.
/// </summary>
public class CardFlowPanel : Panel {
    /// <summary>
    /// Changing either value triggers a new measure pass, because of AffectsMeasure.
    /// </summary>
    public static readonly DependencyProperty MinColumnWidthProperty =
        DependencyProperty.Register(nameof(MinColumnWidth), typeof(double), typeof(CardFlowPanel),
            new FrameworkPropertyMetadata(420.0, FrameworkPropertyMetadataOptions.AffectsMeasure));

    public static readonly DependencyProperty MaxColumnsProperty =
        DependencyProperty.Register(nameof(MaxColumns), typeof(int), typeof(CardFlowPanel),
            new FrameworkPropertyMetadata(2, FrameworkPropertyMetadataOptions.AffectsMeasure));

    /// <summary>Mindestbreite einer Spalte, bei der die Spaltenanzahl erhöht wird.</summary>
    public double MinColumnWidth {
        get => (double)GetValue(MinColumnWidthProperty);
        set => SetValue(MinColumnWidthProperty, value);
    }

    /// <summary>Höchstanzahl der Spalten.</summary>
    public int MaxColumns {
        get => (int)GetValue(MaxColumnsProperty);
        set => SetValue(MaxColumnsProperty, value);
    }

    protected override Size MeasureOverride(Size availableSize) {
        // With unbounded width the children are stacked in one column: the width is that of the
        // widest child and the height is the sum of all heights.
        if (double.IsInfinity(availableSize.Width)) {
            double width = 0;
            double height = 0;
            foreach (UIElement child in InternalChildren) {
                child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                width = Math.Max(width, child.DesiredSize.Width);
                height += child.DesiredSize.Height;
            }
            return new Size(width, height);
        }

        // Example: width 1000 with MinColumnWidth 420 gives 1000/420 = 2.38, so two columns of
        // 500; width 800 gives one column of 800.
        int columns = ColumnCount(availableSize.Width);
        double columnWidth = availableSize.Width / columns;
        double[] columnHeights = new double[columns];
        foreach (UIElement child in InternalChildren) {
            child.Measure(new Size(columnWidth, double.PositiveInfinity));
            if (child.Visibility != Visibility.Collapsed) {
                // The child is measured even when collapsed, but only a visible child adds height,
                // to the shortest column.
                columnHeights[ShortestColumn(columnHeights)] += child.DesiredSize.Height;
            }
        }
        // The panel takes the full width and is as tall as its tallest column.
        return new Size(availableSize.Width, Max(columnHeights));
    }

    protected override Size ArrangeOverride(Size finalSize) {
        int columns = ColumnCount(finalSize.Width);
        double columnWidth = finalSize.Width / columns;
        double[] columnHeights = new double[columns];
        foreach (UIElement child in InternalChildren) {
            if (child.Visibility == Visibility.Collapsed) {
                child.Arrange(new Rect());
                continue;
            }

            int column = ShortestColumn(columnHeights);
            // Example: the third card of equal height h in two columns goes to column 0 at x = 0,
            // y = h.
            child.Arrange(new Rect(column * columnWidth, columnHeights[column], columnWidth, child.DesiredSize.Height));
            columnHeights[column] += child.DesiredSize.Height;
        }
        return finalSize;
    }

    private int ColumnCount(double width) {
        if (double.IsInfinity(width) || MinColumnWidth <= 0) {
            return 1;
        }
        // MaxColumns of zero or less is treated as 1, and very wide space never exceeds
        // MaxColumns.
        return Math.Clamp((int)(width / MinColumnWidth), 1, Math.Max(1, MaxColumns));
    }

    private static int ShortestColumn(double[] heights) {
        // Ties go to the lowest index, so the first child lands in column 0 and equal heights fill
        // left to right.
        int column = 0;
        for (int i = 1; i < heights.Length; i++) {
            if (heights[i] < heights[column]) {
                column = i;
            }
        }
        return column;
    }

    private static double Max(double[] values) {
        // Starts at 0, so a panel with no visible children measures zero high.
        double max = 0;
        foreach (double value in values) {
            max = Math.Max(max, value);
        }
        return max;
    }
}
