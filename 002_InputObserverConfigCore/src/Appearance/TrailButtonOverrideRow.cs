/*
 * Backs one table row that edits a single button's optional trail color and width overrides held
 * in the shared GestureTrailSettings lists. Turning HasColor or HasWidth on adds an entry for the
 * button, and turning it off removes it. Getters read that entry or fall back to the global
 * default, and setters change nothing while no entry exists. A removed value is remembered so that
 * turning the override back on restores it.
 */
using System;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.General;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>
/// Table row for editing per-button gesture trail color and width:
/// appearance.gestureTrail.colors.[[button]] and widths.[[button]].
/// Empty cells fall back to the global Color / Line width.
/// </summary>
public sealed class TrailButtonOverrideRow : ObservableObject
{
    private readonly GestureTrailSettings _trail;
    /// <summary>
    /// Holds the value from the last removal so re-enabling restores it; it is null until the first
    /// removal, so the first enable uses the global default.
    /// </summary>
    private uint? _lastColorArgb;
    private int?  _lastWidthPx;

    public TrailButtonOverrideRow(MouseButton button, GestureTrailSettings trail)
    {
        Button = button;
        _trail = trail;
    }

    public MouseButton Button { get; }

    #region Per-button Color

    public bool HasColor
    {
        get => ColorEntry != null;
        set
        {
            // Without this guard, a repeated true would add a second entry for the same button.
            if (value == HasColor) return;
            if (value)
                _trail.ColorsByButton.Add(new TrailButtonColor
                {
                    Button   = Button,
                    ColorArgb = _lastColorArgb ?? _trail.DefaultColorArgb,
                });
            else
            {
                _lastColorArgb = ColorEntry!.ColorArgb;
                // ToList snapshots the matches so the collection is not modified while Where is
                // enumerating it, and every duplicate for this button is removed, not just the
                // first.
                foreach (var c in _trail.ColorsByButton.Where(c => c.Button == Button).ToList())
                    _trail.ColorsByButton.Remove(c);
            }
            // ColorArgb and IsColorTransparencyKey change when an entry appears or vanishes, so
            // all bound properties are re-raised.
            Refresh();
        }
    }

    public uint ColorArgb
    {
        get => ColorEntry?.ColorArgb ?? _trail.DefaultColorArgb;
        set
        {
            var e = ColorEntry;
            if (e == null) return; // disabled: edits are ignored
            e.ColorArgb = value;
            OnPropertyChanged();   // ColorArgb
            OnPropertyChanged(nameof(IsColorTransparencyKey));
        }
    }

    public bool IsColorTransparencyKey => HasColor && GestureTrailSettings.IsTransparencyKey(ColorArgb);

    #endregion

    #region Per-button Width

    public bool HasWidth
    {
        get => WidthEntry != null;
        set
        {
            if (value == HasWidth) return;
            if (value)
                _trail.WidthsByButton.Add(new TrailButtonWidth
                {
                    Button  = Button,
                    WidthPx = _lastWidthPx ?? _trail.LineWidthPx,
                });
            else
            {
                _lastWidthPx = WidthEntry!.WidthPx;
                foreach (var w in _trail.WidthsByButton.Where(w => w.Button == Button).ToList())
                    _trail.WidthsByButton.Remove(w);
            }
            Refresh();
        }
    }

    public double WidthPx
    {
        get => WidthEntry?.WidthPx ?? _trail.LineWidthPx;
        set
        {
            var e = WidthEntry;
            if (e == null) return;
            // The value is truncated, then clamped, so 0.7 becomes 0 then 1, and -3 becomes 1.
            e.WidthPx = Math.Max(1, (int)value);
            OnPropertyChanged();   // WidthPx
        }
    }

    #endregion

    public void Refresh()
    {
        OnPropertyChanged(nameof(HasColor));
        OnPropertyChanged(nameof(ColorArgb));
        OnPropertyChanged(nameof(IsColorTransparencyKey));
        OnPropertyChanged(nameof(HasWidth));
        OnPropertyChanged(nameof(WidthPx));
    }

    /// <summary>
    /// The lookup reruns on each access, so the row sees outside edits to the lists, and only the
    /// first matching entry is read or edited.
    /// </summary>
    private TrailButtonColor? ColorEntry => _trail.ColorsByButton.FirstOrDefault(c => c.Button == Button);
    private TrailButtonWidth? WidthEntry => _trail.WidthsByButton.FirstOrDefault(w => w.Button == Button);
}
