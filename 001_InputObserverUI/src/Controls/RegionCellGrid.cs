/*
 * A WPF user control that shows a Rows×Cols grid of toggle buttons, one per RegionCell, and keeps
 * their checked state in step with the SelectedCells list. Changing the grid shape rebuilds every
 * button. A change to SelectedCells only updates the buttons through SyncSelection. A click runs
 * ToggleCell, which assigns a new list to SelectedCells, and that in turn re-syncs the buttons.
 * IsReadOnly and Basis only adjust the buttons' interactivity and the caption text.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Input.Observer.Config.Core.Regions;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

#pragma warning disable CS0419
/// <summary>
/// ペイントソフト風の N×M セル選択グリッド。
/// セルをクリックして領域のセルを指定する。
/// </summary>
public partial class RegionCellGrid : UserControl
{
    /// <summary>
    /// 行数。既定値は 1。セル生成時には 1 以上に正規化される。
    /// </summary>
    public static readonly DependencyProperty RowsProperty =
        DependencyProperty.Register(
            nameof(Rows),
            typeof(byte),
            typeof(RegionCellGrid),
            new FrameworkPropertyMetadata((byte)1, OnGridShapeChanged));

    /// <summary>列数。既定値は 1。セル生成時には 1 以上に正規化される。</summary>
    public static readonly DependencyProperty ColsProperty =
        DependencyProperty.Register(
            nameof(Cols),
            typeof(byte),
            typeof(RegionCellGrid),
            new FrameworkPropertyMetadata((byte)1, OnGridShapeChanged));

    /// <summary>
    /// 現在選ばれているセルのリスト。ユーザー操作を反映するため
    /// <see cref="FrameworkPropertyMetadataOptions.BindsTwoWayByDefault"/>
    /// を付け、<c>TwoWay</c> バインディングの宛先として使えるようにしている。
    /// 双方向で循環しないよう、<see cref="SyncSelection"/> はセル側の見た目同期
    /// （<c>IsChecked = ...</c>）しか行わない（<see cref="ToggleCell"/> でのみユーザー操作を反映）。
    /// </summary>
    public static readonly DependencyProperty SelectedCellsProperty =
        DependencyProperty.Register(
            nameof(SelectedCells),
            typeof(IReadOnlyList<RegionCell>),
            typeof(RegionCellGrid),
            new FrameworkPropertyMetadata(
                Array.Empty<RegionCell>(),
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnSelectedCellsChanged));

    /// <summary>
    /// 読み取り専用表示モード。<c>true</c> のとき、セル要素は非ヒットテスト・
    /// タブ移動対象外・フォーカス不可になり、クリック操作・キーボード操作を
    /// 無効化する。
    /// </summary>
    public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyProperty.Register(
            nameof(IsReadOnly),
            typeof(bool),
            typeof(RegionCellGrid),
            new FrameworkPropertyMetadata(false, OnIsReadOnlyChanged));

    /// <summary>
    /// セルの座標系（ウィンドウまたはモニタ）。
    /// 切り替え時にはラベル文言だけを更新する。
    /// </summary>
    public static readonly DependencyProperty BasisProperty =
        DependencyProperty.Register(
            nameof(Basis),
            typeof(RegionGridBasis),
            typeof(RegionCellGrid),
            new FrameworkPropertyMetadata(
                RegionGridBasis.Window,
                OnBasisChanged));

    /// <summary>
    /// Holds the cell for each child of CellsHost at the same index, so SyncSelection can pair
    /// them. Both collections must be cleared and filled together.
    /// </summary>
    private readonly List<RegionCell> _cellOrder = [];

    public RegionCellGrid()
    {
        // InitializeComponent must run first, because BuildCells and UpdateBasisCaption use the
        // named elements CellsHost and BasisCaption.
        InitializeComponent();
        BuildCells();
        UpdateBasisCaption();
    }

    public byte Rows
    {
        get => (byte)GetValue(RowsProperty);
        set => SetValue(RowsProperty, value);
    }

    public byte Cols
    {
        get => (byte)GetValue(ColsProperty);
        set => SetValue(ColsProperty, value);
    }

    public IReadOnlyList<RegionCell> SelectedCells
    {
        get => (IReadOnlyList<RegionCell>)GetValue(SelectedCellsProperty);
        set => SetValue(SelectedCellsProperty, value);
    }

    public bool IsReadOnly
    {
        get => (bool)GetValue(IsReadOnlyProperty);
        set => SetValue(IsReadOnlyProperty, value);
    }

    public RegionGridBasis Basis
    {
        get => (RegionGridBasis)GetValue(BasisProperty);
        set => SetValue(BasisProperty, value);
    }

    private static void OnGridShapeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((RegionCellGrid)d).BuildCells();
    }

    private static void OnSelectedCellsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((RegionCellGrid)d).SyncSelection();
    }

    private static void OnIsReadOnlyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((RegionCellGrid)d).ApplyReadOnly();
    }

    private static void OnBasisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ((RegionCellGrid)d).UpdateBasisCaption();
    }

    private void BuildCells()
    {
        // A zero value is clamped, so Rows=0 with Cols=3 gives a single row with cells (1,1),
        // (1,2) and (1,3).
        var rows = Math.Max((byte)1, Rows);
        var cols = Math.Max((byte)1, Cols);

        // Every shape change discards all old buttons. SelectedCells is not trimmed, so entries
        // outside the new shape stay in the list and just match no button.
        CellsHost.Children.Clear();
        _cellOrder.Clear();
        CellsHost.Rows = rows;
        CellsHost.Columns = cols;

        // FindResource throws if the style key cannot be resolved.
        var buttonStyle = (Style)FindResource("RegionCellButtonStyle");

        // Indices are 1-based and run in row-major order, so a 2×3 grid yields (1,1), (1,2),
        // (1,3), (2,1), (2,2), (2,3).
        for (var row = 1; row <= rows; row++)
        {
            for (var col = 1; col <= cols; col++)
            {
                var cell = new RegionCell((byte)row, (byte)col);
                var cellName = string.Format(
                    CultureInfo.CurrentCulture,
                    Strings.RegionCellGridCellNameFormat,
                    row,
                    col);

                var toggle = new ToggleButton
                {
                    Style = buttonStyle
                };
                AutomationProperties.SetName(toggle, cellName);

                // Each lambda captures its own cell. These events also fire when SyncSelection
                // sets IsChecked, not only on clicks.
                toggle.Checked += (_, _) => ToggleCell(cell, true);
                toggle.Unchecked += (_, _) => ToggleCell(cell, false);

                CellsHost.Children.Add(toggle);
                _cellOrder.Add(cell);
            }
        }

        // New buttons start unchecked and interactive, so the current selection and read-only
        // state must be applied again.
        SyncSelection();
        ApplyReadOnly();
    }

    private void ApplyReadOnly()
    {
        // The cast assumes that CellsHost holds only the ToggleButtons added by BuildCells.
        foreach (var child in CellsHost.Children.Cast<ToggleButton>())
        {
            child.IsHitTestVisible = !IsReadOnly;
            child.Focusable = !IsReadOnly;
            child.IsTabStop = !IsReadOnly;
        }
    }

    /// <summary>
    /// <see cref="SelectedCellsProperty"/> の値を、各セルの <c>IsChecked</c> へ反映する
    /// （値の読み取りのみ。ユーザー操作による変更は <see cref="ToggleCell"/> で
    /// 戻している。双方向バインディングのループを避けるため、ここでは
    /// <see cref="SelectedCells"/> への逆代入を行わない）。
    /// </summary>
    private void SyncSelection()
    {
        var selected = SelectedCells;
        // Zip stops at the shorter sequence, and it relies on the children and _cellOrder having
        // matching order.
        foreach (var (toggle, cell) in CellsHost.Children.Cast<ToggleButton>().Zip(_cellOrder))
        {
            // Membership is tested with RegionCell's own equality.
            toggle.IsChecked = selected.Contains(cell);
        }
    }

    private void ToggleCell(RegionCell cell, bool isSelected)
    {
        var current = SelectedCells;
        var selected = current.Contains(cell);
        // This guard absorbs the Checked and Unchecked events raised by SyncSelection, because
        // that cell's membership already matches the new state. Without it, each sync would append
        // duplicates.
        if (isSelected == selected)
        {
            return;
        }

        // A new list is assigned instead of changing the old one, so the property change fires and
        // any TwoWay binding receives the update. Removal drops every entry equal to the cell.
        SelectedCells = isSelected
            ? [.. current, cell]
            : [.. current.Where(existing => existing != cell)];
    }

    private void UpdateBasisCaption()
    {
        // Any other enum value falls back to the window label.
        BasisCaption.Text = Basis switch
        {
            RegionGridBasis.Window => Strings.RegionCellGridBasisWindowLabel,
            RegionGridBasis.Monitor => Strings.RegionCellGridBasisMonitorLabel,
            _ => Strings.RegionCellGridBasisWindowLabel
        };
    }
}
