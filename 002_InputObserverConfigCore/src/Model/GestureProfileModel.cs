/*
 * Holds a gesture profile's id and name as change-notifying properties that the toolkit generates
 * from the fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Model;

/// <summary>Top-level model for a gesture profile.</summary>
public partial class GestureProfileModel : ObservableObject
{
    public const int MaxCount = 64;

    /// <summary>
    /// Each new profile gets a fresh GUID in hyphenated "D" form.
    /// </summary>
    [ObservableProperty] private string _id = Guid.NewGuid().ToString("D");

    [ObservableProperty] private string _name = string.Empty;
}
