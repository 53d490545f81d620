using Input.Observer.Config.Core.Model;

namespace Input.Observer.Config.Core.General;

/// <summary>
/// How a gesture's variants are scored.
/// </summary>
public enum VariantScoringMode
{
    /// <summary>
    /// BestVariant is zero and so the default mode.
    /// </summary>
    BestVariant,
    AverageVariants,
}

/// <summary>
/// Loads the settings the General page shows.
/// </summary>
public interface IGeneralSettingsService
{
    Task<GeneralPageSettings> LoadAsync(CancellationToken cancellationToken = default);
}

/// <summary>
/// Whether the program starts with Windows.
/// </summary>
public interface IStartupRegistration
{
    bool IsEnabled { get; }

    /// <summary>
    /// The bool reports whether the change succeeded. IsEnabled gives the resulting state either
    /// way.
    /// </summary>
    bool TrySetEnabled(bool enabled);
}
