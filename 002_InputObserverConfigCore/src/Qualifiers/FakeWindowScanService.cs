namespace Input.Observer.Config.Core.Qualifiers;

/// <summary>
/// In-memory window scan: counts matches among a fixed list of sample windows instead of the
/// desktop's.
/// </summary>
public sealed class FakeWindowScanService : IWindowScanService
{
    /// <summary>The sample windows: a few common programs, one of them with two windows and one untitled.</summary>
    public static IReadOnlyList<IdentifiedWindow> DefaultWindows { get; } =
    [
        new("Untitled - Notepad", "Notepad", "notepad.exe", @"C:\Windows\System32\notepad.exe"),
        new("New Tab - Google Chrome", "Chrome_WidgetWin_1", "chrome.exe", @"C:\Program Files\Google\Chrome\Application\chrome.exe"),
        new("Inbox - Google Chrome", "Chrome_WidgetWin_1", "chrome.exe", @"C:\Program Files\Google\Chrome\Application\chrome.exe"),
        new("Documents", "CabinetWClass", "explorer.exe", @"C:\Windows\explorer.exe"),
        new("", "Shell_TrayWnd", "explorer.exe", @"C:\Windows\explorer.exe"),
        new("Book1 - Excel", "XLMAIN", "EXCEL.EXE", @"C:\Program Files\Microsoft Office\root\Office16\EXCEL.EXE"),
    ];

    public Task<WindowScanResult> CountMatchesAsync(QualifierRule rule, CancellationToken cancellationToken)
    {
        cancellationToken.ThrowIfCancellationRequested();
        return Task.FromResult(QualifierMatcher.Count(rule, DefaultWindows));
    }
}
