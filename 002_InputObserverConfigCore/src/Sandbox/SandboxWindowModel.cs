using CommunityToolkit.Mvvm.ComponentModel;

namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// Окно своих данных — строка списка Песочницы и фейк в наборе окон API «Окна».
/// </summary>
public sealed partial class SandboxWindowModel : ObservableObject
{
    [ObservableProperty]
    private int _x;

    [ObservableProperty]
    private int _y;

    /// <summary>
    /// Rect is built from X, Y, Width and Height only; State and Topmost do not affect it, so a
    /// window at 10,20 sized 800×600 gives Rect(10, 20, 800, 600) whatever its state.
    /// </summary>
    [ObservableProperty]
    private SandboxWindowState _state;

    [ObservableProperty]
    private bool _topmost;

    [ObservableProperty]
    private string _title = string.Empty;

    [ObservableProperty]
    private string _className = string.Empty;

    [ObservableProperty]
    private string _exeName = string.Empty;

    /// <summary>
    /// The 800×600 default size is used only for windows created in the list; From overwrites it
    /// with the saved size.
    /// </summary>
    [ObservableProperty]
    private int _width = 800;

    [ObservableProperty]
    private int _height = 600;

    /// <summary>Создаёт окно с заранее выданным id.</summary>
    /// <param name="id">Программный id окна.</param>
    public SandboxWindowModel(uint id)
    {
        // The id is fixed for the model's lifetime, so a layout's TriggerId can keep pointing at
        // this window while other fields change.
        Id = id;
    }

    /// <summary>Программный id окна.</summary>
    public uint Id { get; }

    /// <summary>Внешний прямоугольник окна.</summary>
    public SandboxRect Rect => new(X, Y, Width, Height);

    /// <summary>Преобразует сохранённое описание окна в окно списка.</summary>
    /// <param name="data">Сохранённое описание окна.</param>
    public static SandboxWindowModel From(SandboxWindowData data) => new(data.Id)
    {
        Title = data.Title,
        ClassName = data.ClassName,
        ExeName = data.ExeName,
        X = data.X,
        Y = data.Y,
        Width = data.Width,
        Height = data.Height,
        State = data.State,
        Topmost = data.Topmost,
    };

    /// <summary>Преобразует окно списка в сохраняемое описание.</summary>
    public SandboxWindowData ToData() => new(
        Id, Title, ClassName, ExeName, X, Y, Width, Height, State, Topmost);
}
