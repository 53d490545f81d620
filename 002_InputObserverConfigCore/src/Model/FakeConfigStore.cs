/*
 * Keeps a configuration document editable in memory, with TOML text snapshots standing in for
 * files. The constructor links the wheel throttle and starts a change tracker that forwards to
 * Changed. It also records the opened text, autocorrect list bytes and theme, which serve as both
 * the opened and the saved baseline. SaveAsync moves the saved baseline forward and clears
 * tracking. ReloadAsync returns to the saved snapshot and DiscardAsync to the opened one, both
 * through Restore, which swaps contents into the same Document instance.
 */
using Input.Observer.Config.Core.Persistence;
using Input.Observer.Config.Core.General;
using Input.Observer.Config.Core.Shell;

namespace Input.Observer.Config.Core.Model;

/// <summary>In-memory editing store; it reads and writes no files.</summary>
public sealed class FakeConfigStore : IConfigStore
{
	private readonly ConfigChangeTracker _tracker;
	/// <summary>
	/// Set only here, so DiscardAsync always returns to the construction state, while _saved moves
	/// with each save.
	/// </summary>
	private readonly string _opened;
	private readonly byte[] _openedList;
	private string _saved;
	private AppThemeMode _savedTheme;
	/// <summary>Uses the canonical fixture.</summary>
	public FakeConfigStore() : this(FixtureConfig.Build()) { }
	/// <summary>Uses a provided document.</summary>
	public FakeConfigStore(ConfigDocument document)
	{
		Document = document;
		document.LinkWheelThrottle();
		_tracker = new ConfigChangeTracker(document, changed => Changed?.Invoke(this, new ConfigChangedEventArgs(changed)));
		_saved = _opened = ConfigTomlCodec.WriteText(document);
		// Records the starting list bytes as the list's saved state, the same call SaveAsync makes
		// after a save.
		_openedList = document.AutocorrectList.ToFileBytes(); document.AutocorrectList.MarkSaved(_openedList, document.AutocorrectList.Revision, true);
		_savedTheme = document.General.General.Theme;
	}
	/// <summary>Document being edited.</summary>
	public ConfigDocument Document { get; }
	/// <summary>Changed object count.</summary>
	public int UnsavedChangeCount => _tracker.ChangedObjectCount;
	/// <summary>Whether any change has been persisted.</summary>
	public bool HasAppliedChanges { get; private set; }
	/// <summary>Whether the theme differs from the saved one.</summary>
	public bool HasUnsavedTheme => Document.General.General.Theme != _savedTheme;
	/// <summary>Emitted for property/collection changes.</summary>
	public event EventHandler<ConfigChangedEventArgs>? Changed;
	/// <summary>Serializes the document and clears the tracker.</summary>
	public Task<ConfigSaveResult> SaveAsync(bool overwrite = false, bool leaveAutocorrectListUnsaved = false, CancellationToken cancellationToken = default)
	{
		_saved = ConfigTomlCodec.WriteText(Document);
		var list = Document.AutocorrectList;
		// The list is kept unsaved only when the caller asks for it and BytesToSave is non-null.
		// In that case its saved state is left as it was and the list goes to ClearChangesUpTo
		// instead of null.
		bool keepListDirty = leaveAutocorrectListUnsaved && list.BytesToSave() is not null;
		if (!keepListDirty) list.MarkSaved(list.ToFileBytes(), list.Revision, true);
		_savedTheme = Document.General.General.Theme;
		HasAppliedChanges = true;
		// long.MaxValue places the clear bound above any recorded value.
		_tracker.ClearChangesUpTo(long.MaxValue, keepListDirty ? list : null);
		// Raised with the whole document, so listeners refresh after a save even if nothing was
		// tracked.
		Changed?.Invoke(this, new ConfigChangedEventArgs(Document));
		return Task.FromResult(ConfigSaveResult.Saved);
	}

	/// <summary>Replaces the document with its last saved TOML snapshot.</summary>
	public Task<ConfigReloadResult> ReloadAsync(CancellationToken cancellationToken = default)
	{
		Restore(_saved, Document.AutocorrectList.SavedBytes); return Task.FromResult(ConfigReloadResult.Reloaded);
	}
	/// <summary>Restores on cancel; only acknowledges close.</summary>
	public Task<ConfigSaveResult> DiscardAsync(bool overwrite = false, bool closing = false, CancellationToken cancellationToken = default)
	{
		// On close nothing is restored, and the overwrite and cancellation arguments go unused.
		if (closing) { HasAppliedChanges = false; return Task.FromResult(ConfigSaveResult.Saved); }
		// _saved is rewritten from the restored document, so a later reload returns to the opened
		// state rather than to the last save.
		Restore(_opened, _openedList); _saved = ConfigTomlCodec.WriteText(Document); _savedTheme = Document.General.General.Theme; HasAppliedChanges = false;
		return Task.FromResult(ConfigSaveResult.Saved);
	}

	private void Restore(string text, byte[] list)
	{
		// The parsed document takes the current theme before the swap, so a restore never changes
		// the theme.
		var document = ConfigTomlCodec.Read(text); document.General.General.Theme = Document.General.General.Theme;
		ConfigDocumentContent.ReplaceContents(Document, document);
		Document.AutocorrectList.Load(list);
		// Runs after both replacements, so whatever they recorded does not count as unsaved.
		_tracker.ClearChanges();
		Changed?.Invoke(this, new ConfigChangedEventArgs(Document));
	}
	/// <summary>Stops tracking.</summary>
	public void Dispose() => _tracker.Dispose();
}
