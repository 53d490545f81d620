/*
 * Describes a config export: ExportRequest says what to export and ExportResult carries the
 * produced text. The result also reports missing snippet names and whether scripts are included.
 */
using Acornima;
using Acornima.Ast;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Persistence;
using Tomlyn;
using Tomlyn.Model;

namespace Input.Observer.Config.Core.ImportExport;

public sealed record ExportResult(string Text, IReadOnlyList<string> MissingSnippetNames, bool ContainsScripts);

public sealed class ExportRequest
{
    /// <summary>
    /// EntireConfig and Sections are separate settings, and a caller may set either or both.
    /// </summary>
    public bool EntireConfig { get; init; }
    public ImportSections Sections { get; init; }

    /// <summary>
    /// Every list starts as an empty array, so a caller can set only the lists it needs. A list is
    /// null only if a caller sets it to null.
    /// </summary>
    public IReadOnlyList<ApplicationGroupModel> GroupSettings { get; init; } = Array.Empty<ApplicationGroupModel>();
    public IReadOnlyList<ActionModel> Actions { get; init; } = Array.Empty<ActionModel>();
    public IReadOnlyList<GestureDefinitionModel> Gestures { get; init; } = Array.Empty<GestureDefinitionModel>();
    public IReadOnlyList<GestureProfileModel> Profiles { get; init; } = Array.Empty<GestureProfileModel>();
    public IReadOnlyList<SnippetModel> Snippets { get; init; } = Array.Empty<SnippetModel>();
    public IReadOnlyList<ExclusionZoneModel> ExclusionZones { get; init; } = Array.Empty<ExclusionZoneModel>();
    public IReadOnlyList<GlobalEventKind> GlobalEvents { get; init; } = Array.Empty<GlobalEventKind>();
}
