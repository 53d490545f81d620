/*
 * Immutable records passed between recorder and callers: an engine state snapshot, engine paths
 * and flags, and a stop outcome with an optional saved summary.
 */
using System.IO.Pipes;
using System.Text.Json;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.Recorder;

public sealed record RecorderEngineState(RecorderEngineStateKind State, bool IsTemporary, uint ElapsedMs);

public sealed record EngineInfo(string ConfigPath, bool IsRedirected, bool IsEncrypted, string RecordingsPath);

public sealed record RecordingStopResult(RecorderStopOutcome Outcome, RecordingSummary? Saved);
