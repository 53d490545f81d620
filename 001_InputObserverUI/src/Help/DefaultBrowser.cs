using System.Diagnostics;
using System.Text;

namespace Input.Observer.UI.Help;

/// <summary>Opens an address in the user's chosen browser rather than the first one the shell offers.</summary>
public static class DefaultBrowser
{
    /// <summary>
    /// The shlwapi ASSOCF_ISPROTOCOL flag and the ASSOCSTR_COMMAND string kind.
    /// </summary>
    const int AssocFIsProtocol = 0x1000;
    const int AssocStrCommand = 1;

    /// <summary>Opens the address in the default web browser, or through the shell if the browser's command cannot be used.</summary>
    public static void Open(Uri address)
    {
        if (TryOpenWithBrowserCommand(address))
        {
            return;
        }

        // Failures to start are swallowed, so Open never throws Win32Exception or
        // InvalidOperationException. A web address is started whole; a file by its path, which the
        // shell opens without the fragment.
        try
        {
            Process.Start(new ProcessStartInfo(address.IsFile ? address.LocalPath : address.AbsoluteUri) { UseShellExecute = true });
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
        }
    }

    /// <summary>Starts the default web browser's open command with the address, and returns whether it started.</summary>
    static bool TryOpenWithBrowserCommand(Uri address)
    {
        // Using the https handler's command sends the address to the browser the user picked, even
        // for a file address.
        var commandLine = ReadHttpsOpenCommand();
        if (commandLine is null || !TrySplitCommand(commandLine, out var exe, out var arguments))
        {
            return false;
        }

        var target = address.AbsoluteUri;
        // Every "%1" is replaced with the address. With no placeholder, the address is added after
        // a space, and Trim covers empty arguments. AbsoluteUri keeps the fragment.
        arguments = arguments.Contains("%1", StringComparison.Ordinal) ? arguments.Replace("%1", target, StringComparison.Ordinal) : (arguments + " " + target).Trim();
        try
        {
            // The program runs directly without the shell. The process object is disposed at once;
            // only whether it started matters.
            using var process = Process.Start(new ProcessStartInfo(exe, arguments) { UseShellExecute = false });
            return process is not null;
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
            return false;
        }
    }

    static string? ReadHttpsOpenCommand()
    {
        var length = 0u;
        // The first call passes no buffer to learn the needed length. AssocQueryString answers
        // S_FALSE (1) in that case, and only S_OK (0) after filling a buffer.
        if (AssocQueryStringW(AssocFIsProtocol, AssocStrCommand, "https", "open", null, ref length) != 1 || length == 0)
        {
            return null;
        }

        // The length counts the terminating null.
        var buffer = new StringBuilder((int)length);
        return AssocQueryStringW(AssocFIsProtocol, AssocStrCommand, "https", "open", buffer, ref length) == 0 ? buffer.ToString() : null;
    }

    /// <summary>Splits a program path from its arguments; a program path may itself be quoted, with spaces in it.</summary>
    static bool TrySplitCommand(string command, out string exe, out string arguments)
    {
        command = command.Trim();
        if (command.StartsWith('"'))
        {
            // close < 2 rejects a lone quote (IndexOf gives -1) and an empty quoted path. For "a
            // b.exe" -x, close is 8, exe is a b.exe and the arguments are -x.
            var close = command.IndexOf('"', 1);
            if (close < 2)
            {
                exe = arguments = string.Empty;
                return false;
            }

            exe = command.Substring(1, close - 1);
            arguments = command.Substring(close + 1).Trim();
        }
        else
        {
            // An unquoted command splits at the first space, so an unquoted path containing spaces
            // is cut there.
            var space = command.IndexOf(' ');
            exe = space < 0 ? command : command.Substring(0, space);
            arguments = space < 0 ? string.Empty : command.Substring(space + 1).Trim();
        }

        return exe.Length > 0;
    }

    [System.Runtime.InteropServices.DllImport("shlwapi.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    static extern int AssocQueryStringW(int flags, int str, string assoc, string? extra, StringBuilder? output, ref uint outputLength);
}
