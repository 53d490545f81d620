/*
 * Observable gesture-match options with defaults of precision 36, match threshold 75 and
 * training-suggest threshold 80, while VariantScoring starts at its enum default.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.General;

public partial class GestureMatchSettings : ObservableObject
{
    [ObservableProperty]
    public partial uint Precision { get; set; } = 36;

    [ObservableProperty]
    public partial double MatchThreshold { get; set; } = 75f;

    [ObservableProperty]
    public partial VariantScoringMode VariantScoring { get; set; }

    [ObservableProperty]
    public partial double TrainingSuggestThreshold { get; set; } = 80.0;
}
