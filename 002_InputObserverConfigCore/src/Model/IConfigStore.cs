using Input.Observer.Config.Core.Persistence;

namespace Input.Observer.Config.Core.Model;

/// <summary>
/// Owns the shared configuration document for the whole process. Editors read and
/// edit this single document; every change made anywhere is seen everywhere until
/// the user saves.
/// </summary>
public interface IConfigStore
{
    /// <summary>The live configuration. All edits apply directly to this object.</summary>
    ConfigDocument Document { get; }

    /// <summary>
    /// How many edits have applied to this document since it was last saved or loaded.
    /// </summary>
    int UnsavedChangeCount { get; }

    /// <summary>
    /// Raised after a change is applied — a field edit, a collection
    /// add/remove/reorder, or a structural swap of one of the root objects
    /// (<see cref="ConfigChangedEventArgs.StructurallyChanged"/>).
    /// </summary>
    event EventHandler<ConfigChangedEventArgs> Changed;

    /// <summary>
    /// Validates the entire document, then writes it to config.toml.</summary>
    Task<ConfigSaveResult> SaveAsync(
        bool overwrite = false,
        bool leaveAutocorrectListUnsaved = false,
        CancellationToken cancellationToken = default);

    #region Remote mode, engine issues, reloading and save-close outcomes

    /// <summary>
    /// The parsed config document, or <see langword="null"/> if this store has no TOML
    /// backing at all.
    /// </summary>
    ConfigTomlSource? TomlSource => null;

    /// <summary>
    /// The connection state the status bar shows. A store with no engine at all is
    /// connected from the start.
    /// </summary>
    ConfigConnectionState ConnectionState => ConfigConnectionState.Connected;

    /// <summary>Raised when <see cref="ConnectionState"/> changes.</summary>
    event EventHandler ConnectionStateChanged { add { } remove { } }

    /// <summary>
    /// The engine's issues as of the last load or save.
    /// </summary>
    ConfigIssueReport EngineIssues => ConfigIssueReport.Empty;

    /// <summary>The engine's issues as of the last load, save, or reload.</summary>
    ConfigIssueReport CurrentEngineIssues => EngineIssues;

    /// <summary>Raised when <see cref="EngineIssues"/> changes.</summary>
    event EventHandler EngineIssuesChanged { add { } remove { } }

    /// <summary>
    /// Reloads the document from its source.
    /// </summary>
    Task<ConfigReloadResult> ReloadAsync(CancellationToken cancellationToken = default) =>
        Task.FromResult(ConfigReloadResult.Reloaded);

    /// <summary>
    /// Whether saved changes differ from what the running engine applied.
    /// </summary>
    bool HasAppliedChanges => false;

    /// <summary>Whether the selected theme has an unsaved edit.</summary>
    bool HasUnsavedTheme => false;

    /// <summary>
    /// Discards the session's unsaved changes; <paramref name="closing"/> tells whether the
    /// window is closing.
    /// </summary>
    Task<ConfigSaveResult> DiscardAsync(bool overwrite = false, bool closing = false,
        CancellationToken cancellationToken = default) => Task.FromResult(ConfigSaveResult.Saved);

    /// <summary>
    /// Final step at window close.
    /// </summary>
    Task CloseAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;

    #endregion
}
