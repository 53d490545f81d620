/*
 * Reads a text file embedded in this assembly, or returns null when it is absent.
 */
using System.IO;
using System.Reflection;

namespace Input.Observer.UI.About;

internal static class LegalText
{
    public static string? Read(string fileName)
    {
        // The "Legal." prefix is added here, so "License.en-US.txt" is looked up as
        // "Legal.License.en-US.txt".
        using var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Legal." + fileName);
        if (stream is null)
        {
            return null;
        }

        using var reader = new StreamReader(stream, detectEncodingFromByteOrderMarks: true);
        return reader.ReadToEnd();
    }
}
