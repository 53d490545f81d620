namespace Input.Observer.Config.Core.Sandbox;

/// <summary>
/// Сохраняемый макет песочницы — снимок симулируемого окружения.
/// </summary>
/// <param name="Name">Имя макета.</param>
/// <param name="PrimaryWidth">Ширина основного экрана в пикселях.</param>
/// <param name="PrimaryHeight">Высота основного экрана в пикселях.</param>
/// <param name="HasSecondScreen">Есть ли второй экран в снимке.</param>
/// <param name="SecondWidth">Ширина второго экрана в пикселях.</param>
/// <param name="SecondHeight">Высота второго экрана в пикселях.</param>
/// <param name="Windows">Окна, видимые скриптам через API «Окна».</param>
/// <param name="TriggerId">Id окна-триггера; null — без триггера.</param>
/// <param name="ClipboardText">Текст в мок-буфере; null — буфер пуст.</param>
/// <param name="MessageBoxAnswers">Скриптованные ответы окон сообщений; null — ответы по умолчанию.</param>
/// <param name="PrimaryName">Имя основного экрана.</param>
/// <param name="PrimaryScale">Масштабирование основного экрана в процентах.</param>
/// <param name="SecondName">Имя второго экрана.</param>
/// <param name="SecondScale">Масштабирование второго экрана в процентах.</param>
public sealed record SandboxLayoutData(
    string Name,
    int PrimaryWidth = 1920,
    int PrimaryHeight = 1080,
    bool HasSecondScreen = false,
    int SecondWidth = 1920,
    int SecondHeight = 1080,
    List<SandboxWindowData>? Windows = null,
    uint TriggerId = 0,
    string? ClipboardText = null,
    List<SandboxMessageBoxAnswer>? MessageBoxAnswers = null,
    string? PrimaryName = null,
    int PrimaryScale = 100,
    string? SecondName = null,
    int SecondScale = 100);

/// <summary>
/// Сохраняемый документ Песочницы — весь стенд разом.
/// DraftEngine null — ещё не решено.
/// </summary>
/// <param name="Layouts">Сохранённые макеты.</param>
/// <param name="SelectedLayout">Имя выбранного макета; null — ничего не выбрано.</param>
/// <param name="DraftStepsBody">Текст черновика файла шагов.</param>
/// <param name="DraftScriptBody">Текст черновика скрипта.</param>
/// <param name="DraftEngine">Выбранный движок скриптов; null — ещё не решено.</param>
public sealed record SandboxDocument(
    List<SandboxLayoutData>? Layouts = null,
    string? SelectedLayout = null,
    string? DraftStepsBody = null,
    string? DraftScriptBody = null,
    SandboxEngine? DraftEngine = null);
