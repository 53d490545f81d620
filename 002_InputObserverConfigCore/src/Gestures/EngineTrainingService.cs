using System;
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// Training backed by the running engine: switches training on and off through the training channel and
/// polls it for the last drawn stroke.
/// </summary>
public sealed class EngineTrainingService : ITrainingService, IDisposable
{
    /// <summary>How often the last stroke is fetched.</summary>
    private static readonly TimeSpan StrokePollInterval = TimeSpan.FromMilliseconds(150);

    /// <summary>Every how many stroke polls the engine's training state is checked and re-asserted.</summary>
    private const int StatePollEveryNthTick = 7;

    /// <summary>Raised when <see cref="IsActive"/> changes.</summary>
    public event EventHandler? StateChanged;

    /// <summary>Raised when the engine reports a new stroke while training, with its ranked matches.</summary>
    public event EventHandler<TrainingResult>? ResultAvailable;

    private readonly ITrainingChannel _channel;
    private readonly IConfigStore _store;
    private readonly IGestureScoringService _scoring;

    private CancellationTokenSource? _pollCts;
    private long _lastSequence;

    public EngineTrainingService(ITrainingChannel channel, IConfigStore store, IGestureScoringService scoring)
    {
        _channel = channel;
        _store = store;
        _scoring = scoring;
    }

    public bool IsActive { get; private set; }

    public bool DrawsInWindow => false;

    public async Task<bool> SetActiveAsync(bool active, CancellationToken cancellationToken = default)
    {
        StopPolling();
        // Training is switched even when the request fails; polling still starts below, and the
        // periodic state check may later switch it on and raise IsActive.
        bool confirmed = await SwitchAsync(active);
        if (active)
        {
            // Take the current stroke sequence as the baseline, so only strokes drawn after entry are reported.
            try
            {
                (long initialSequence, _) = await _channel.GetLastStrokeAsync();
                _lastSequence = initialSequence;
            }
            catch (ConfigChannelUnavailableException)
            {
            }

            _pollCts = new CancellationTokenSource();
            // Started without awaiting on purpose: the loop runs until StopPolling cancels its
            // token, and its only expected exception, cancellation, is handled inside it.
            PollAsync(_pollCts.Token);
        }

        // Inactive whenever the switch was not confirmed; turning off reports inactive even if the
        // engine refused.
        SetIsActive(active & confirmed);
        return confirmed;
    }

    /// <summary>No-op for this implementation: the engine captures and matches strokes itself and they are
    /// reported through <see cref="ResultAvailable"/>.</summary>
    public void SubmitStroke(System.Collections.Generic.IReadOnlyList<Input.Observer.Config.Core.Model.GesturePoint> stroke)
    {
    }

    public void Dispose() => StopPolling();

    private async Task<bool> SwitchAsync(bool active)
    {
        try
        {
            return await _channel.SetActiveAsync(active) == TrainingSwitchOutcome.Ok;
        }
        catch (ConfigChannelUnavailableException)
        {
            return false;
        }
    }

    private void StopPolling()
    {
        _pollCts?.Cancel();
        _pollCts?.Dispose();
        _pollCts = null;
    }

    private void SetIsActive(bool value)
    {
        if (IsActive == value) return;
        IsActive = value;

        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    private async Task PollAsync(CancellationToken cancellationToken)
    {
        using var timer = new PeriodicTimer(StrokePollInterval);
        try
        {
            int tick = 0;
            while (await timer.WaitForNextTickAsync(cancellationToken))
            {
                // With a 150 ms interval and every 7th tick, the state is checked about every 1.05
                // s.
                if (++tick % StatePollEveryNthTick == 0)
                    await KeepTrainingOnAsync();
                await CheckForStrokeAsync();
            }
        }
        catch (OperationCanceledException)
        {
            // Normal loop shutdown.
        }
    }

    /// <summary>Reads the engine's training state and switches training on again when the engine reports it off;
    /// an unavailable channel marks training inactive.</summary>
    private async Task KeepTrainingOnAsync()
    {
        bool engineActive;
        try
        {
            engineActive = await _channel.GetActiveAsync();
        }
        catch (ConfigChannelUnavailableException)
        {
            SetIsActive(false);
            return;
        }

        // The switch is only re-sent when the engine reports training off; a failed switch marks
        // training inactive, but polling continues so a later check can recover.
        bool confirmed = engineActive || await SwitchAsync(true);
        SetIsActive(confirmed);
    }

    private async Task CheckForStrokeAsync()
    {
        (long sequence, System.Collections.Generic.IReadOnlyList<GesturePoint> stroke) result;
        try
        {
            result = await _channel.GetLastStrokeAsync();
        }
        catch (ConfigChannelUnavailableException)
        {
            // A failed fetch is skipped quietly and retried on the next tick.
            return;
        }

        if (result.sequence == _lastSequence) return;
        // The sequence is recorded before the stroke is filtered, so an empty or single-point
        // stroke is skipped once and not re-examined on later ticks.
        _lastSequence = result.sequence;
        // Sequence 0 is taken as no stroke yet, and fewer than two points cannot be ranked.
        if (result.sequence == 0 || result.stroke.Count < 2) return;

        // Rank the new stroke against the current document.
        var matches = TrainingRanking.Rank(_store.Document, result.stroke, _scoring);
        ResultAvailable?.Invoke(this, new TrainingResult(result.sequence, result.stroke, matches));
    }
}
