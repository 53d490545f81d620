/*
 * Name and content helpers for recordings: cap membership by the "macro_" prefix, file-name
 * cleanup, and counting calls and total wait in a TOML steps body.
 */
using System.IO;
using System.Linq;

namespace Input.Observer.Config.Core.Recorder;

public static class RecordingNames
{
    public static bool CountsTowardCap(string name) => name.StartsWith("macro_", System.StringComparison.Ordinal);

    public static string Sanitize(string requestedName)
    {
        var invalid = Path.GetInvalidFileNameChars();
        // Removes characters invalid in file names, then whitespace and trailing dots: " a/b. "
        // becomes "ab". If nothing is left, the result is "recording".
        var cleaned = new string(requestedName.Where(c => System.Array.IndexOf(invalid, c) < 0).ToArray()).Trim().TrimEnd('.');
        return cleaned.Length == 0 ? "recording" : cleaned;
    }

    public static (int Calls, System.TimeSpan TotalWait) Measure(string stepsBody)
    {
        Tomlyn.Model.TomlTable table;
        // A body that fails to parse measures as zero calls and zero wait instead of throwing.
        try { table = Tomlyn.TomlSerializer.Deserialize<Tomlyn.Model.TomlTable>(stepsBody) ?? new Tomlyn.Model.TomlTable(); }
        catch (Tomlyn.TomlException) { return (0, System.TimeSpan.Zero); }
        catch (System.InvalidOperationException) { return (0, System.TimeSpan.Zero); }
        if (!table.TryGetValue("steps", out var stepsValue) || stepsValue is not Tomlyn.Model.TomlTableArray steps) return (0, System.TimeSpan.Zero);
        var calls = 0;
        long totalWaitMs = 0;
        foreach (var step in steps)
        {
            // Only entries whose op is "call" and whose fn is a string are measured.
            if (!step.TryGetValue("op", out var opValue) || opValue as string != "call") continue;
            if (!step.TryGetValue("fn", out var fnValue) || fnValue is not string fn) continue;
            if (fn == "UtilityWait")
            {
                // A wait adds only a positive integer first argument, and waits never count as
                // calls.
                if (step.TryGetValue("args", out var argsValue) && argsValue is Tomlyn.Model.TomlArray args && args.Count > 0 && args[0] is long waitMs && waitMs > 0) totalWaitMs += waitMs;
                continue;
            }
            // Calls whose names begin with "MacroExpect" are also left out of the count.
            if (fn.StartsWith("MacroExpect", System.StringComparison.Ordinal)) continue;
            calls++;
        }
        return (calls, System.TimeSpan.FromMilliseconds(totalWaitMs));
    }
}
