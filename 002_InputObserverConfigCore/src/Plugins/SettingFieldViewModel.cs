using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Plugins;

/// <summary>One observable binding of a plugin setting to its control.</summary>
/// <remarks>Constructed on the caller's context: the control owning this model binds the same values, so values applied from worker code would be observed on the wrong context. Continuation awaited here stays on the caller's context (see doi/core-dispatch-contract).</remarks>
public sealed partial class SettingFieldViewModel : ObservableObject
{
    /// <summary>Coalesces a burst of numeric and color changes into one engine request each.</summary>
    private static readonly TimeSpan SettleDelay = TimeSpan.FromMilliseconds(250);

    private readonly Func<SettingFieldViewModel, SettingValue, Task<SettingValue>> _send;
    private bool _applying;
    private CancellationTokenSource? _pending;

    [ObservableProperty]
    private bool _boolValue;

    [ObservableProperty]
    private double _numberValue;

    [ObservableProperty]
    private uint _colorValue;

    [ObservableProperty]
    private SettingChoice? _selectedChoice;

    [ObservableProperty]
    private bool _isChanged;

    [ObservableProperty]
    private string _textValue = string.Empty;

    /// <summary>Creates the binding and shows the field's current value, if any.</summary>
    /// <param name="field">The described field.</param>
    /// <param name="send">Sends the displayed value to the plugin and returns the authoritative result.</param>
    /// <param name="isEditable">Whether the control may write back.</param>
    public SettingFieldViewModel(
        SettingField field,
        Func<SettingFieldViewModel, SettingValue, Task<SettingValue>> send,
        bool isEditable = true)
    {
        Field = field;
        _send = send;
        IsEditable = isEditable;
        var current = field.Value;
        if (current != null)
        {
            Apply(current);
        }
    }

    /// <summary>The described field.</summary>
    public SettingField Field { get; }

    /// <summary>Whether the control may write back.</summary>
    public bool IsEditable { get; }

    /// <summary>The CBOR kind forming the contract.</summary>
    public SettingKind Kind => Field.Kind;

    /// <summary>Stable identifier that is also the TOML key.</summary>
    public string Key => Field.Key;

    /// <summary>User-visible text: the raw value for notes, a fallback until localization arrives.</summary>
    public string Label => Field.Label;

    /// <summary>Numeric lower bound hint, ignored for other kinds.</summary>
    public double Min => Field.Min;

    /// <summary>Numeric upper bound hint, ignored for other kinds.</summary>
    public double Max => Field.Max;

    /// <summary>Displayed fraction digits for doubles, zero for every other kind.</summary>
    public int Decimals => Kind == SettingKind.Int ? 0 : Field.Decimals;

    /// <summary>Permitted values, in the plugin's order, only for non-empty choice fields.</summary>
    public IReadOnlyList<SettingChoice> Choices => Field.Choices;

    /// <summary>Whether this field is read-only text from the plugin.</summary>
    public bool IsNote => Kind == SettingKind.Note;

    /// <summary>Whether this field is a true/false checkbox.</summary>
    public bool IsBool => Kind == SettingKind.Bool;

    /// <summary>Whether this field is a Whole number or a Fraction.</summary>
    public bool IsNumber => Kind is SettingKind.Int or SettingKind.Double;

    /// <summary>Whether this field is an RGBA color.</summary>
    public bool IsColor => Kind == SettingKind.Color;

    /// <summary>Whether this field is free text.</summary>
    public bool IsText => Kind == SettingKind.Text;

    /// <summary>Whether this field value is a host file path.</summary>
    public bool IsFilePath => Kind == SettingKind.FilePath;

    /// <summary>Whether this field is one of a set of strings.</summary>
    public bool IsChoice => Kind == SettingKind.Choice;

    private void Changed(SettingValue value, bool settle)
    {
        if (IsNote)
        {
            return;
        }

        var authored = Field.Default;
        // IsChanged is recomputed even while applying or when read-only, so an engine-returned
        // value still marks the field against its default; a field without a default never counts
        // as changed.
        IsChanged = authored != null && !SameValue(value, authored);
        // While Apply is writing the properties, the change handlers must not send again, or every
        // authoritative result would echo back to the engine.
        if (_applying || !IsEditable)
        {
            return;
        }

        // Only the latest edit may land: cancelling the previous source stops its delay and
        // discards its result, so a slower earlier reply cannot overwrite a newer value.
        _pending?.Cancel();
        var cancellation = new CancellationTokenSource();
        _pending = cancellation;
        // Fire-and-forget: the send is not awaited so the property setter returns at once; settled
        // kinds wait SettleDelay, others go immediately.
        _ = SendAsync(value, settle ? SettleDelay : TimeSpan.Zero, cancellation.Token);
    }

    private async Task SendAsync(SettingValue value, TimeSpan delay, CancellationToken token)
    {
        try
        {
            if (delay > TimeSpan.Zero)
            {
                await Task.Delay(delay, token);
            }
        }
        catch (TaskCanceledException)
        {
            return;
        }

        // Once the delay has passed the send is not cancellable, so the engine may still receive a
        // superseded value; only applying its result is skipped.
        var result = await _send(this, value);
        // A null result leaves the displayed value as the user set it.
        if (!token.IsCancellationRequested && result != null)
        {
            Apply(result);
        }
    }

    /// <summary>
    /// Doubles compare within half a displayed unit, so with 2 decimals 0.304 and 0.300 differ by
    /// 0.004 &lt; 0.005 and count as equal to the default; other kinds compare with record
    /// equality.
    /// </summary>
    private bool SameValue(SettingValue a, SettingValue b) => Kind == SettingKind.Double
        ? Math.Abs(a.Double - b.Double) < (Math.Pow(10, -Math.Max(Decimals, 0)) / 2)
        : a == b;

    /// <summary>
    /// The running value, shown and compared against the authored default. Never writes through, so this call is not settled by a delay.
    /// </summary>
    public void Apply(SettingValue value)
    {
        // The flag must be set before any property write because each write raises its change
        // handler synchronously.
        _applying = true;
        try
        {
            switch (Kind)
            {
                case SettingKind.Bool:
                    BoolValue = value.Bool;
                    break;
                case SettingKind.Int:
                    NumberValue = value.Int;
                    break;
                case SettingKind.Double:
                    NumberValue = value.Double;
                    break;
                case SettingKind.Color:
                    ColorValue = value.Color;
                    break;
                case SettingKind.Text:
                case SettingKind.FilePath:
                    TextValue = value.Text;
                    break;
                case SettingKind.Choice:
                    // A value not among the choices leaves no selection, and the null selection is
                    // not sent back by OnSelectedChoiceChanged.
                    SelectedChoice = Choices.FirstOrDefault(c => c.Value == value.Text);
                    break;
            }
        }
        finally
        {
            // Cleared in finally so a throwing setter cannot leave every later edit silently
            // unsent.
            _applying = false;
        }

        var authored = Field.Default;
        IsChanged = authored != null && !SameValue(value, authored);
    }

    partial void OnBoolValueChanged(bool value) => Changed(SettingValue.Of(value), settle: false);

    /// <summary>
    /// Int fields share the double-bound NumberValue, so the value is rounded before sending; 2.5
    /// rounds to 2 under the default banker's rounding.
    /// </summary>
    partial void OnNumberValueChanged(double value) => Changed(
        Kind == SettingKind.Int ? SettingValue.OfInt((long)Math.Round(value)) : SettingValue.OfDouble(value),
        settle: true);

    partial void OnColorValueChanged(uint value) => Changed(SettingValue.OfColor(value), settle: true);

    /// <summary>A text box sends what was typed; a file path sends its own kind.</summary>
    partial void OnTextValueChanged(string value) => Changed(SettingValue.OfText(Kind, value ?? string.Empty), settle: false);

    /// <summary>
    /// Clearing the selection sends nothing, so the engine keeps its last choice.
    /// </summary>
    partial void OnSelectedChoiceChanged(SettingChoice? value)
    {
        if (value != null)
        {
            Changed(SettingValue.OfText(SettingKind.Choice, value.Value), settle: false);
        }
    }
}
