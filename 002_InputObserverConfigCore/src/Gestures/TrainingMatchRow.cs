using System.Globalization;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Gestures;

/// <summary>
/// One ranking row of the config-window training pane.
/// </summary>
public sealed class TrainingMatchRow(GestureDefinitionModel gesture, double score, bool isMatch)
{
  /// <summary>
  /// The matched gesture definition.
  /// </summary>
  public GestureDefinitionModel Gesture { get; } = gesture;

  /// <summary>
  /// The gesture name.
  /// </summary>
  public string Name => Gesture.Name;

  /// <summary>
  /// The similarity score.
  /// </summary>
  public double Score { get; } = score;

  /// <summary>
  /// The score text, formatted to one decimal place.
  /// </summary>
  public string ScoreText => Score.ToString("0.0", CultureInfo.CurrentCulture);

  /// <summary>
  /// Whether the score is at or above the match threshold, so the row is highlighted as a
  /// match.
  /// </summary>
  public bool IsMatch { get; } = isMatch;

  /// <summary>
  /// The gesture's blended variant pattern, every variant averaged into one stroke.
  /// </summary>
  public IReadOnlyList<GesturePoint> AveragePattern { get; }
    = GestureSmoothing.AveragePattern(gesture.PointPatterns.ToList());
}
