using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// Макет для списка Песочницы с редактируемым именем.
/// </summary>
public sealed partial class SandboxLayoutItem : ObservableObject
{
    [ObservableProperty]
    private string _name;

    /// <summary>Создаёт элемент списка из данных макета.</summary>
    /// <param name="data">Данные макета.</param>
    public SandboxLayoutItem(SandboxLayoutData data)
    {
        // The name is copied out so it can be edited and raise change notifications, while the
        // screen settings stay in Data until ToData merges them.
        _name = data.Name;
        Data = data;
    }

    /// <summary>Данные макета; актуальное имя хранится в <see cref="Name"/>.</summary>
    public SandboxLayoutData Data { get; set; }

    /// <summary>
    /// Снимок макета с актуальным именем — параметры экранов хранятся в <see cref="Data"/>.
    /// </summary>
    public SandboxLayoutData ToData() => Data with { Name = Name };
}
