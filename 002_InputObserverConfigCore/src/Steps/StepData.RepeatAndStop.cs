namespace Input.Observer.Config.Core.Steps;

/// <summary>Structured loop marker with its integer source text and start condition.</summary>
public sealed record StepRepeatData(StepRepeatKind Kind, string TimesText, StepConditionData Condition) : StepData;

/// <summary>Marks the end of the innermost active loop.</summary>
public sealed record StepEndRepeatData : StepData;

/// <summary>Argument-free loop-exit command.</summary>
public sealed record StepExitRepeatData : StepData;

/// <summary>Argument-free whole-profile stop command.</summary>
public sealed record StepStopData : StepData;
