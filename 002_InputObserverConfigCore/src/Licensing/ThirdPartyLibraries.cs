/*
 * Holds a fixed list of third-party components, each given as a ThirdPartyLibrary record with its
 * name, a license description and a project URL. The list is the same on every run and changes
 * only when the entries in the code change.
 */
namespace Input.Observer.Config.Core.Licensing;

public static class ThirdPartyLibraries
{
    /// <summary>
    /// The collection expression is evaluated once, when the class is first used. The getter-only
    /// property then returns that same list on every read, with entries in the order written here.
    /// </summary>
    public static IReadOnlyList<ThirdPartyLibrary> All { get; } =
    [
        new("PCRE2", "BSD-3-Clause WITH PCRE2-exception", "https://github.com/PCRE2Project/pcre2"),
        new("Scintilla", "Scintilla License (HPND-style)", "https://www.scintilla.org/"),
        new("Lexilla", "Scintilla License (HPND-style)", "https://www.scintilla.org/Lexilla.html"),
        new("WinToast", "MIT", "https://github.com/mohabouje/WinToast"),
        new("toml++", "MIT", "https://github.com/marzer/tomlplusplus"),
        new("AvalonEdit", "MIT", "https://github.com/icsharpcode/AvalonEdit"),
        new("CommunityToolkit.Mvvm", "MIT", "https://github.com/CommunityToolkit/dotnet"),
        new("Microsoft.Extensions.DependencyInjection", "MIT", "https://github.com/dotnet/runtime"),
        new("Tomlyn", "BSD-2-Clause", "https://github.com/xoofx/Tomlyn"),
        new("Acornima", "BSD-3-Clause", "https://github.com/adams85/acornima"),
        new("Microsoft.Web.WebView2", "BSD-3-Clause-style (Microsoft)",
            "https://developer.microsoft.com/microsoft-edge/webview2/"),
        new("Windows SDK for .NET / C#/WinRT", "Microsoft Windows SDK license", "https://aka.ms/WinSDKLicenseURL"),
        new("Manrope", "SIL Open Font License 1.1", "https://github.com/sharanda/manrope"),
        new("JetBrains Mono", "SIL Open Font License 1.1", "https://github.com/JetBrains/JetBrainsMono"),
    ];
}

/// <summary>
/// License is free text and not a strict identifier format. Some entries use license expressions
/// and others use descriptive names, so code that reads it should treat it as display text.
/// </summary>
public sealed record ThirdPartyLibrary(string Name, string License, string Url);
