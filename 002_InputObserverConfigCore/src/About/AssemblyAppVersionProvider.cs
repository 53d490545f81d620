using System.Reflection;

namespace Input.Observer.Config.Core.About;

/// <summary>
/// The version the running program's assembly carries: its product name, informational version
/// (else assembly version, else 0.0.0) and copyright. The app registers its own provider in place
/// of this one, with the localized product name.
/// </summary>
public sealed class AssemblyAppVersionProvider : IAppVersionProvider
{
    public AppVersionInfo GetVersion()
    {
        var assembly = Assembly.GetEntryAssembly() ?? typeof(AssemblyAppVersionProvider).Assembly;
        var version = assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
        if (string.IsNullOrEmpty(version))
        {
            version = assembly.GetName().Version?.ToString() ?? "0.0.0";
        }
        var product = assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name ?? string.Empty;
        var copyright = assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty;
        return new AppVersionInfo(product, version, copyright);
    }
}
