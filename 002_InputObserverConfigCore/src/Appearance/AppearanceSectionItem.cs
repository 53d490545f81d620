using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Appearance;

/// <summary>Summary row for the Settings → Appearance overview.</summary>
public sealed partial class AppearanceSectionItem : ObservableObject
{
    /// <summary>Section tab this row opens.</summary>
    public AppearanceSection Section
    {
        // Set only by the constructor, so a row stays bound to one section tab for its lifetime.
        get;
    }

    /// <summary>
    /// Generated property raises change notifications so the overview can redraw its count.
    /// </summary>
    [ObservableProperty]
    private int _changedCount;

    [ObservableProperty]
    private string _title = string.Empty;

    [ObservableProperty]
    private string _summary = string.Empty;

    public AppearanceSectionItem(AppearanceSection section)
    {
        Section = section;
    }
}
