/*
 * Shows the help at a fragment by trying three places in order: a help window already open in this
 * process, then a help window in another process found by a window property, and only then a new
 * window on the page for the current UI culture. The cross-process path copies the fragment into
 * unmanaged memory and sends it with WM_COPYDATA, tagged with HelpWindow.CopyDataHashMarker. The
 * warning dialog appears only when no help page can be found.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using Input.Observer.Config.Core.Shell;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Interop;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Help;

/// <summary>Shows the help, handing a topic to a window that is already open.</summary>
public static class HelpLauncher
{
    const int WM_COPYDATA = 0x004A;
    /// <summary>
    /// With this flag the send returns early instead of waiting out the whole timeout when the
    /// receiving window is hung.
    /// </summary>
    const uint SMTO_ABORTIFHUNG = 0x0002;

    [DllImport("user32.dll", SetLastError = true)]
    static extern nint SendMessageTimeoutW(nint hWnd, int msg, nint wParam, nint lParam, uint flags, uint timeoutMilliseconds, out nint result);

    /// <summary>Shows the help at a given page, bringing the existing window forward if there is one.</summary>
    public static void Open(string hash, AppShellState shellState)
    {
        if (HelpWindow.Current is { } window)
        {
            window.Navigate(hash);
            window.BringToFront();
            return;
        }

        if (TrySendToOtherProcess(hash))
        {
            return;
        }

        var file = HelpFiles.Find(CultureInfo.CurrentUICulture);
        if (file is null)
        {
            MessageDialog.Show(null, Strings.HelpNotFoundTitle, Strings.HelpNotFoundMessage, MessageDialogKind.Warning);
            return;
        }

        var helpWindow = new HelpWindow(file, hash, shellState);
        helpWindow.Show();
        helpWindow.Activate();
    }

    /// <summary>Hands the page to the help window some other process is showing, and returns whether one was found.</summary>
    static bool TrySendToOtherProcess(string hash)
    {
        var target = nint.Zero;
        // Returning false from the callback ends EnumWindows, so the first top-level window
        // carrying the property is the one used.
        _ = NativeMethods.EnumWindows((hWnd, _) =>
        {
            if (NativeMethods.GetProp(hWnd, "InputObserver.ConfigUI.HelpWindow") != nint.Zero)
            {
                target = hWnd;
                return false;
            }
            return true;
        }, nint.Zero);
        if (target == nint.Zero)
        {
            return false;
        }

        var text = Marshal.StringToHGlobalUni(hash);
        var copyStruct = Marshal.AllocHGlobal(Marshal.SizeOf<HelpWindow.CopyDataStruct>());
        try
        {
            // cbData is the byte count of the UTF-16 text without its terminator: "script" is 6
            // characters, so 12 bytes.
            Marshal.StructureToPtr(new HelpWindow.CopyDataStruct { dwData = (nint)HelpWindow.CopyDataHashMarker, cbData = hash.Length * 2, lpData = text }, copyStruct, false);
            // A zero return means the send failed or took longer than 2000 ms, and a zero result
            // means the window did not report handling it; either way Open goes on to create a
            // window of its own.
            if (SendMessageTimeoutW(target, WM_COPYDATA, nint.Zero, copyStruct, SMTO_ABORTIFHUNG, 2000, out var handled) == nint.Zero || handled == nint.Zero)
            {
                return false;
            }
        }
        finally
        {
            // Both blocks are freed only after the synchronous send has returned, and also when it
            // fails.
            Marshal.FreeHGlobal(copyStruct);
            Marshal.FreeHGlobal(text);
        }

        // A minimized window is restored first, so that bringing it forward actually shows it.
        if (NativeMethods.IsIconic(target))
        {
            _ = NativeMethods.ShowWindow(target, NativeMethods.SW_RESTORE);
        }
        _ = NativeMethods.SetForegroundWindow(target);
        return true;
    }
}
