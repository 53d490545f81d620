namespace Input.Observer.Config.Core.General;

/// <summary>
/// Static facts about <see cref="GeneralField"/> values, for per-field UI decisions the data
/// itself has no type to carry.
/// </summary>
public static class GeneralFields
{
  /// <summary>
  /// Gets the framework tunables that only show in advanced mode: knobs no gesture decision
  /// hinges on, where defaults are correct for nearly everyone.
  /// </summary>
  public static IReadOnlySet<GeneralField> AdvancedOnly { get; } = new HashSet<GeneralField>
  {
    GeneralField.DrawKey,
    GeneralField.MinGestureMovement,
    GeneralField.CombinationHandBack,
    GeneralField.WheelModifierWindow,
    GeneralField.ResetCancelTimeoutOnInput,
    GeneralField.MaxCaptureDuration,
    GeneralField.CompleteSwallowedKeyUps,
    GeneralField.CacheWindowExecutables,
    GeneralField.WheelThrottle,
    GeneralField.SplashDuration,
    GeneralField.EffectiveConfigFile,
  };
}
