using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.Profiles;

/// <summary>
/// One profile card of the Profiles page: the profile's name and membership counts, whether it is
/// active or selected, and its inline rename with the problem the typed name has.
/// </summary>
public sealed partial class ProfileCardViewModel : ObservableObject
{
    private readonly Func<ProfileCardViewModel, string, ProfileNameProblem> _checkName;

    [ObservableProperty] private bool _isActive;
    [ObservableProperty] private bool _canActivate;
    [ObservableProperty] private int _groupCount;
    [ObservableProperty] private int _actionCount;
    [ObservableProperty] private int _hotkeyCount;
    [ObservableProperty] private bool _isSelected;
    [ObservableProperty] private bool _isRenaming;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(NameProblem))]
    private string _editName = string.Empty;

    /// <param name="profile">The profile the card shows.</param>
    /// <param name="checkName">Classifies a typed name against the card's siblings.</param>
    public ProfileCardViewModel(GestureProfileModel profile, Func<ProfileCardViewModel, string, ProfileNameProblem> checkName)
    {
        Profile = profile;
        _checkName = checkName;
        // The card reads the name and id from the model, so a rename anywhere shows here too.
        profile.PropertyChanged += OnProfileChanged;
    }

    public GestureProfileModel Profile { get; }

    public string Id => Profile.Id;

    public string Name => Profile.Name;

    /// <summary>What is wrong with the name being typed; None outside a rename.</summary>
    public ProfileNameProblem NameProblem => IsRenaming ? _checkName(this, EditName) : ProfileNameProblem.None;

    /// <summary>Opens the inline rename with the current name.</summary>
    public void BeginRename()
    {
        EditName = Name;
        IsRenaming = true;
    }

    partial void OnIsRenamingChanged(bool value) => OnPropertyChanged(nameof(NameProblem));

    private void OnProfileChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(GestureProfileModel.Name)) OnPropertyChanged(nameof(Name));
        else if (e.PropertyName == nameof(GestureProfileModel.Id)) OnPropertyChanged(nameof(Id));
    }
}
