/*
 * Registers the config core's services and page view models in a
 * Microsoft.Extensions.DependencyInjection container and returns the same collection so calls can
 * be chained. Every type whose name does not end in ViewModel is a singleton, so all consumers in
 * one container share a single instance. Every view model is transient, so each resolution builds
 * a fresh one on top of those shared singletons. EngineBuiltinCatalog is the only type exposed
 * under more than one service type; factories route its interfaces back to the one concrete
 * registration.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Input.Observer.Config.Core;

public static class ServiceCollectionExtensions
{
    public static IServiceCollection AddConfigCoreServices(this IServiceCollection services)
    {
        // As a singleton, this shell state is one object per container, so whatever is written to
        // it is visible to every consumer that resolves it.
        services.AddSingleton<Shell.AppShellState>();
        services.AddSingleton<Model.IConfigStore, Model.FakeConfigStore>();
        // One catalog, two faces: IBuiltinCatalog and IScriptCatalog.
        services.AddSingleton<Scripts.IBuiltinTextProvider, Scripts.FakeBuiltinTextProvider>();
        // Registered under its concrete type so the two factory registrations below can resolve
        // this exact instance, rather than each building its own.
        services.AddSingleton<Scripts.EngineBuiltinCatalog>();
        // Both faces delegate to the one instance above.
        services.AddSingleton<Steps.IBuiltinCatalog>(sp => sp.GetRequiredService<Scripts.EngineBuiltinCatalog>());
        services.AddSingleton<Scripts.IScriptCatalog>(sp => sp.GetRequiredService<Scripts.EngineBuiltinCatalog>());
        services.AddSingleton<General.IGeneralSettingsService, General.StoreGeneralSettingsService>();
        services.AddSingleton<General.IStartupRegistration, General.FakeStartupRegistration>();
        services.AddSingleton<General.StartupRegistrationDraft>();

        // Transient: every resolution returns a new view model, so page-level state is not carried
        // over between resolutions, while the singletons injected into it are.
        services.AddTransient<General.GeneralPageViewModel>();
        services.AddTransient<ScriptSettings.ScriptsPageViewModel>();
        services.AddTransient<DiagnosticConsole.ConsolePageViewModel>();
        services.AddTransient<Appearance.AppearancePageViewModel>();
        // AddSingleton returns the same IServiceCollection, so the chained call registers
        // EngineHeldHotkeys in this container exactly as a separate statement would.
        services.AddSingleton<Triggers.IHotkeyRegistrationChannel, Triggers.FakeHotkeyRegistrationChannel>()
            .AddSingleton<Triggers.EngineHeldHotkeys>();
        services.AddSingleton<Actions.ITriggerDescriber, Actions.FakeTriggerDescriber>();
        services.AddTransient<Actions.ActionEditorViewModel>();
        services.AddTransient<TextExpansion.TextExpansionPageViewModel>();
        services.AddTransient<Autocorrect.AutocorrectPageViewModel>();
        // Two sample monitors until the UI registers the real layout.
        services.AddSingleton<ExclusionZones.IMonitorLayoutService, ExclusionZones.FakeMonitorLayoutService>();
        services.AddTransient<AppGroups.AppGroupsPageViewModel>();
        services.AddTransient<IgnoreGroups.IgnoreGroupsPageViewModel>();
        services.AddTransient<ExclusionZones.ExclusionZonesPageViewModel>();
        services.AddSingleton<GlobalEvents.IGlobalEventTextProvider, GlobalEvents.FakeGlobalEventTextProvider>();
        services.AddTransient<GlobalEvents.GlobalEventsPageViewModel>();
        // Scripts-page check-before-save.
        services.AddSingleton<Scripts.IScriptParseService, Scripts.FakeScriptParseService>();
        services.AddTransient<Snippets.SnippetsPageViewModel>();
        services.AddSingleton<Gestures.IGestureScoringService, Gestures.LocalGestureScoringService>();
        services.AddTransient<Gestures.GesturesPageViewModel>();
        // Training flow.
        services.AddSingleton<Gestures.ITrainingService, Gestures.FakeTrainingService>();
        services.AddTransient<Gestures.TrainingViewModel>();
        // Qualifiers → window scan.
        services.AddSingleton<Qualifiers.IWindowScanService, Qualifiers.FakeWindowScanService>();
        services.AddSingleton<Profiles.IActiveProfileService, Profiles.FakeActiveProfileService>();
        services.AddTransient<Profiles.ProfilesPageViewModel>();
        services.AddTransient<Plugins.PluginsPageViewModel>();
        services.AddSingleton<Plugins.PluginCatalogRefresher>();
        // Script-plugin event manifests.
        services.AddSingleton<Plugins.IPluginService, Plugins.FakePluginService>();
        services.AddSingleton<Plugins.IPluginTextProvider, Plugins.InvariantPluginTextProvider>();
        services.AddSingleton<Plugins.PluginEventDirectory>();
        services.AddSingleton<Licensing.ILicenseInfoService, Licensing.FakeLicenseInfoService>();
        services.AddSingleton<About.IAppVersionProvider, About.AssemblyAppVersionProvider>();
        services.AddTransient<About.AboutPageViewModel>();
        services.AddSingleton<Recorder.IRecorderService, Recorder.FakeRecorderService>();
        services.AddTransient<Recorder.RecorderPageViewModel>();
        // Sandbox: dispatch channel + in-memory layout store.
        services.AddSingleton<Sandbox.ISandboxChannel, Sandbox.FakeSandboxChannel>();
        services.AddSingleton<Sandbox.ISandboxLayoutStore, Sandbox.InMemorySandboxLayoutStore>();
        services.AddTransient<Sandbox.SandboxPageViewModel>();
        services.AddSingleton<Security.ISecurityService, Security.FakeSecurityService>();
        services.AddSingleton<Security.ISecurityTextProvider, Security.InvariantSecurityTextProvider>();
        services.AddTransient<Security.SecurityPageViewModel>();
        services.AddSingleton<ImportExport.IConfigImportValidator, ImportExport.FakeConfigImportValidator>();
        services.AddSingleton<Triggers.IHotkeyAvailabilityService, Triggers.FakeHotkeyAvailabilityService>();
        // New-item wizard: running-programs seam plus its view model.
        services.AddSingleton<Wizard.IRunningProgramsService, Wizard.FakeRunningProgramsService>();
        services.AddTransient<Wizard.NewItemWizardViewModel>();
        // A concrete-type singleton: consumers must ask for ConfigImportService itself, since no
        // interface maps to it.
        services.AddSingleton<ImportExport.ConfigImportService>();
        services.AddTransient<ImportExport.ExportDialogViewModel>();

        // Returning the collection lets a host chain further registrations after this call.
        return services;
    }
}
