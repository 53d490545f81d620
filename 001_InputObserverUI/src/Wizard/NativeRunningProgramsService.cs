using System.Diagnostics;
using System.IO;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Wizard;
using Input.Observer.UI.Interop;

namespace Input.Observer.UI.Wizard;

/// <summary>The production program list: every distinct visible top-level window that has a title and a resolved executable, grouped to one entry per
/// executable. Each entry carries the first window found for that executable, so the wizard can attach by that window rather than resolving the name again.</summary>
public sealed class NativeRunningProgramsService : IRunningProgramsService
{
    /// <summary>Window classes that look owned (non-empty title, process resolved) but aren't programs in use: the desktop background (Progman/WorkerW)
    /// and the taskbar (Shell_TrayWnd/Shell_SecondaryTrayWnd).</summary>
    private static readonly HashSet<string> ShellClasses = new(StringComparer.Ordinal) { "Progman", "WorkerW", "Shell_TrayWnd", "Shell_SecondaryTrayWnd" };

    /// <summary>
    /// Runs on the thread pool because enumerating windows and reading version resources both
    /// block. The token only stops the work if it is cancelled before the work starts. Paths are
    /// grouped ignoring case, so differently cased paths to one executable give a single entry.
    /// </summary>
    public Task<IReadOnlyList<WizardProgram>> ListAsync(CancellationToken cancellationToken) => Task.Run<IReadOnlyList<WizardProgram>>(() =>
        WindowPickNativeMethods.EnumerateOpenWindows()
            .Where(w => w.Title.Length > 0 && w.ExecutablePath.Length > 0 && !ShellClasses.Contains(w.ClassName))
            .GroupBy(w => w.ExecutablePath, StringComparer.OrdinalIgnoreCase)
            .Select(g => new WizardProgram(DisplayNameFor(g.Key), g.First()))
            .ToList(), cancellationToken);

    /// <summary>The program one already-enumerated window identifies — the per-window half of ListAsync's mapping, exposed so a consumer
    /// that holds a window directly doesn't need to re-enumerate the whole desktop.</summary>
    public static WizardProgram ProgramFor(IdentifiedWindow window) => new(DisplayNameFor(window.ExecutablePath), window);

    /// <summary>The friendly name from an executable's version resource (its file description), falling back to the filename-without-extension when it
    /// offers none or can't be read.</summary>
    public static string DisplayNameFor(string executablePath)
    {
        // Only I/O, access and argument failures fall back to the file name. Any other exception
        // still propagates.
        try
        {
            // Trimming sends a description of only whitespace to the file-name fallback.
            var friendly = FileVersionInfo.GetVersionInfo(executablePath).FileDescription?.Trim();
            if (!string.IsNullOrEmpty(friendly)) return friendly;
        }
        catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException or ArgumentException) { }
        // For example, "C:\Apps\notepad.exe" gives "notepad".
        return Path.GetFileNameWithoutExtension(executablePath);
    }
}
