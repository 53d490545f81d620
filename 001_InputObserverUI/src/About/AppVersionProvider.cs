using System.Reflection;
using Input.Observer.Config.Core.About;

namespace Input.Observer.UI.About;

public sealed class AppVersionProvider : IAppVersionProvider
{
    public AppVersionInfo GetVersion()
    {
        var assembly = Assembly.GetEntryAssembly();

        var version = assembly
            ?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()
            ?.InformationalVersion;
        if (string.IsNullOrEmpty(version))
        {
            // The entry assembly can be null, so each step is null-conditional, and "0.0.0" is the
            // last fallback.
            version = assembly?.GetName().Version?.ToString() ?? "0.0.0";
        }

        var copyright = assembly?.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty;

        return new AppVersionInfo(Resources.Strings.AboutProductName, version, copyright);
    }
}
