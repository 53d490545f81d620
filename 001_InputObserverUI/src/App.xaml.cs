using System.Windows;
using Input.Observer.Config.Core;
using Input.Observer.Config.Core.About;
using Input.Observer.Config.Core.Appearance;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.ExclusionZones;
using Input.Observer.Config.Core.Gestures;
using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.ImportExport;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.Qualifiers;
using Input.Observer.Config.Core.Recorder;
using Input.Observer.Config.Core.Sandbox;
using Input.Observer.Config.Core.Scripts;
using Input.Observer.Config.Core.Security;
using Input.Observer.Config.Core.Shell;
using Input.Observer.Config.Core.Triggers;
using Input.Observer.Config.Core.Wizard;
using Input.Observer.UI.ConfigPipe;
using Input.Observer.UI.Dialogs;
using Input.Observer.UI.Help;
using Input.Observer.UI.Resources;
using Input.Observer.UI.Startup;
using Input.Observer.UI.Themes;
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.UI;

/// <summary>
/// The start: builds the services (the core's, then the app's real classes in place of the
/// core's fakes), loads the configuration from the engine behind the splash, and opens the shell.
/// Arguments: <c>--session &lt;guid&gt;</c> (the token the engine handed over, stamped on every
/// frame) and <c>--help &lt;topic&gt;</c> (opens the help at that topic).
/// </summary>
public partial class App : Application
{
    private static readonly TimeSpan HeartbeatInterval = TimeSpan.FromSeconds(5);

    private ChannelConfigStore? _store;

    public IServiceProvider Services { get; private set; } = null!;

    protected override async void OnStartup(StartupEventArgs e)
    {
        base.OnStartup(e);
        var helpTopic = ReadArguments(e.Args);
        if (ConfigUiWindowActivation.ActivateExistingInstance(activate: helpTopic is null))
        {
            // A topic goes to the help window already open, or is shown from this launch until its window closes.
            if (helpTopic is { } handedOn)
            {
                var helpState = new AppShellState { Theme = new UiSettingsStore().Load().LastTheme ?? AppThemeMode.System };
                ThemeManager.Attach(helpState);
                HelpLauncher.Open(HelpTopics.Hash(handedOn), helpState);
                if (HelpWindow.Current is { } help)
                {
                    help.Closed += (_, _) => Shutdown();
                    return;
                }
            }

            Shutdown();
            return;
        }

        Services = BuildServices();
        _store = Services.GetRequiredService<ChannelConfigStore>();

        var shellState = Services.GetRequiredService<AppShellState>();
        var uiSettings = new UiSettingsStore().Load();
        shellState.IsAdvancedMode = uiSettings.IsAdvancedMode;
        shellState.Theme = uiSettings.LastTheme ?? AppThemeMode.System;
        shellState.ArchivedStyles.Load(uiSettings.ArchivedStyles);
        shellState.CollapsedListSections.Load(uiSettings.CollapsedListSections);
        ThemeManager.Attach(shellState);
        DensityManager.Attach(shellState);
        UiLanguage.RegisterEditBoxLanguage();

        var splash = new SplashWindow(Services.GetRequiredService<IAppVersionProvider>().GetVersion().DisplayVersion);
        splash.ApplyTheme(ThemeManager.CurrentIsDark);
        splash.Show();
        if (!await LoadStoreAsync(splash))
        {
            splash.Close();
            Shutdown();
            return;
        }

        var document = _store.Document.General.General;
        var applied = CultureOverride.ResolveApplied(document.CultureOverride, shellState.SystemUICulture, UiLanguage.ShippedCultureNames);
        UiLanguage.Apply(applied);
        shellState.AppliedUICulture = applied;
        shellState.Theme = document.Theme;

        var shell = new ShellWindow(Services, uiSettings);
        MainWindow = shell;
        ShutdownMode = ShutdownMode.OnMainWindowClose;
        shell.Show();
        splash.Dismiss();
        _store.StartHeartbeat(HeartbeatInterval);
        if (helpTopic is { } topic)
        {
            HelpLauncher.Open(HelpTopics.Hash(topic), shellState);
        }
    }

    /// <summary>Takes the session token and the help topic from the command line.</summary>
    private static HelpTopic? ReadArguments(string[] args)
    {
        HelpTopic? topic = null;
        for (var i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--session" && Guid.TryParse(args[i + 1], out var token))
            {
                ConfigPipeClient.SessionToken = token;
            }
            else if (args[i] == "--help" && HelpTopics.TryParseArgument(args[i + 1], out var parsed))
            {
                topic = parsed;
            }
        }

        return topic;
    }

    private static IServiceProvider BuildServices()
    {
        var services = new ServiceCollection().AddConfigCoreServices();
        services.AddSingleton(_ => new ChannelConfigStore(new ChannelConfigSession(), new ConfigPasswordPrompt()));
        services.AddSingleton<IConfigStore>(sp => sp.GetRequiredService<ChannelConfigStore>());
        services.AddSingleton<ITrainingChannel, ChannelTrainingChannel>();
        services.AddSingleton<ITrainingService, EngineTrainingService>();
        services.AddSingleton<IRecorderChannel, ChannelRecorderChannel>();
        services.AddSingleton<IRecorderService, EngineRecorderService>();
        services.AddSingleton<IHotkeyRegistrationChannel, ChannelHotkeyRegistrationChannel>();
        services.AddSingleton<IHotkeyAvailabilityService, Actions.NativeHotkeyAvailabilityService>();
        services.AddSingleton<IScriptParseService, ChannelScriptParseService>();
        services.AddSingleton<ISandboxChannel, ChannelSandboxChannel>();
        services.AddSingleton<ISandboxLayoutStore, SandboxLayoutStore>();
        services.AddSingleton<ISecurityService, Security.ChannelSecurityService>();
        services.AddSingleton<ISecurityTextProvider, Security.SecurityTextProvider>();
        services.AddSingleton<IConfigImportValidator, ChannelConfigImportValidator>();
        services.AddSingleton<IWindowScanService, Qualifiers.NativeWindowScanService>();
        services.AddSingleton<IWindowIdentifyService, Qualifiers.NativeWindowIdentifyService>();
        services.AddSingleton<IRunningProgramsService, Wizard.NativeRunningProgramsService>();
        services.AddSingleton<IMonitorLayoutService, ExclusionZones.NativeMonitorLayoutService>();
        services.AddSingleton<IUserRegion, Appearance.WindowsUserRegion>();
        services.AddSingleton<IStartupRegistration, General.StartupRegistration>();
        services.AddSingleton<IBuiltinTextProvider, BuiltinTextProvider>();
        services.AddSingleton<Config.Core.Actions.ITriggerDescriber, Actions.TriggerDescriber>();
        services.AddSingleton<IGlobalEventTextProvider, GlobalEvents.GlobalEventTextProvider>();
        services.AddSingleton<IConfigIssueText, ConfigIssueText>();
        services.AddSingleton<IKeyComboCaptureService, Controls.KeyboardKeyComboCaptureService>();
        services.AddSingleton<IWizardTextProvider, Wizard.WizardTextProvider>();
        services.AddSingleton<IAppVersionProvider, About.AppVersionProvider>();
        services.AddSingleton<Config.Core.Licensing.ILicenseInfoService, About.ChannelLicenseInfoService>();
        services.AddSingleton<Config.Core.Plugins.IPluginService, Plugins.ChannelPluginService>();
        services.AddSingleton<Config.Core.Plugins.IPluginTextProvider, Plugins.PluginTextProvider>();
        services.AddSingleton<Config.Core.Profiles.IActiveProfileChannel, ChannelActiveProfileChannel>();
        services.AddSingleton<Config.Core.Profiles.IActiveProfileService, Config.Core.Profiles.EngineActiveProfileService>();
        return services.BuildServiceProvider();
    }

    /// <summary>
    /// Opens the configuration session behind the splash. An engine that can't be reached or a
    /// configuration that can't be opened is told, with Retry and Exit; returns whether it loaded.
    /// </summary>
    private async Task<bool> LoadStoreAsync(SplashWindow splash)
    {
        while (true)
        {
            splash.Status = Strings.SplashStatusConnecting;
            var result = await _store!.LoadAsync();
            if (result.Outcome == ConfigStoreLoadOutcome.Loaded)
            {
                splash.Status = Strings.SplashStatusLoading;
                return true;
            }

            if (result.Outcome == ConfigStoreLoadOutcome.PasswordCancelled)
            {
                return false;
            }

            var (title, message) = result.Outcome == ConfigStoreLoadOutcome.Unreachable
                ? (Strings.StartupUnreachableTitle, Strings.StartupUnreachableMessage)
                : (Strings.StartupOpenFailedTitle, result.OpenOutcome switch
                {
                    SessionOpenOutcome.ConfigMissing => Strings.StartupOpenFailedConfigMissing,
                    SessionOpenOutcome.TooLarge => Strings.StartupOpenFailedTooLarge,
                    SessionOpenOutcome.ConfigUnreadable => Strings.StartupOpenFailedUnreadable,
                    SessionOpenOutcome.BackupCopyFailed => string.Format(Strings.StartupOpenFailedBackupFormat, result.Detail),
                    _ => string.Format(Strings.StartupOpenFailedOtherFormat, result.Detail),
                });
            if (!MessageDialog.Confirm(null, title, message, Strings.StartupRetryButton, cancelLabel: Strings.StartupExitButton))
            {
                return false;
            }
        }
    }
}
