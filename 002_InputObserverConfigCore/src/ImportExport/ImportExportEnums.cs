namespace Input.Observer.Config.Core.ImportExport;

/// <summary>
/// Which slice of the configuration an import brings in.
/// </summary>
[Flags]
public enum ImportSections
{
    /// <summary>
    /// None is 0 and each section is one bit, so sections combine with |. General | TextExpansion
    /// is 5, and all eight are 255.
    /// </summary>
    None = 0,
    General = 1 << 0,

    GestureMatching = 1 << 1,

    TextExpansion = 1 << 2,

    HintWindow = 1 << 3,

    GestureTrail = 1 << 4,

    DisplayMessage = 1 << 5,

    GlobalBefore = 1 << 6,

    /// <summary>
    /// The highest bit is 128, so the set still fits in a byte if it is ever narrowed to one.
    /// </summary>
    GlobalAfter = 1 << 7,
}

/// <summary>
/// How an entity stands against the open project, by numeric ID first and name second.
/// </summary>
public enum ImportMatch
{
    /// <summary>No entity of this kind carries the name: nothing to collide with.</summary>
    New,

    /// <summary>Same ID and same name.</summary>
    SameId,

    /// <summary>Same ID, different name.</summary>
    SameIdRenamed,

    /// <summary>Same name, different ID.</summary>
    SameNameOtherId,

    /// <summary>A different entity already holds this name.</summary>
    NameTaken,

    /// <summary>An application group of this name already exists.</summary>
    ExistingGroup,

    /// <summary>A trigger slot of this value is already bound.</summary>
    ExistingSlot,
}

/// <summary>
/// What the user chose to do with one imported entity.
/// </summary>
public enum ImportDecision
{
    /// <summary>
    /// Add is zero and so the default decision.
    /// </summary>
    Add,
    Overwrite,
    Keep,
    ImportAsCopy,
}

/// <summary>
/// What kind of entity an import line is about.
/// </summary>
public enum ImportEntityKind
{
    Gesture,
    Profile,
    Snippet,
    AppGroup,
    Action,
    ExclusionZone,
    GlobalEvent,
    GlobalBefore,
    GlobalAfter,
    /// <summary>
    /// Section covers a whole configuration slice rather than a single entity; it pairs with
    /// ImportSections.
    /// </summary>
    Section,
}

/// <summary>
/// What happened to one entity during an import.
/// </summary>
public enum ImportOutcomeKind
{
    /// <summary>Added.</summary>
    Imported,

    /// <summary>Refused by the target's add checks.</summary>
    RefusedByChecks,

    /// <summary>Refused by the engine when the document was applied.</summary>
    RefusedByEngine,

    /// <summary>Imported, but the document validator was not running.</summary>
    ValidatorUnavailable,
}

/// <summary>
/// Which slot of the merged configuration a dangling reference lives in.
/// </summary>
public enum ImportReferenceKind
{
    /// <summary>A gesture reference.</summary>
    Gesture,

    /// <summary>A profile reference.</summary>
    Profile,
}

/// <summary>
/// What went wrong with the plan itself.
/// </summary>
public enum ImportPlanProblem
{
    /// <summary>The document brings two or more global groups.</summary>
    MultipleGlobalGroups,
}

/// <summary>
/// Why an import file could not be read.
/// </summary>
public enum ImportReadProblem
{
    /// <summary>No problem.</summary>
    None,

    /// <summary>The file is encrypted.</summary>
    Encrypted,

    /// <summary>The file did not parse as a configuration at all.</summary>
    NotToml,

    /// <summary>Written by a newer release than this one reads.</summary>
    NewerSchema,

    /// <summary>The file parsed, and held nothing to import.</summary>
    NothingToImport,
}

/// <summary>
/// What stands in the way of merging an import.
/// </summary>
public enum MergeProblem
{
    /// <summary>
    /// This shares its name with ImportPlanProblem's only member, but the types are separate, so
    /// compare within one enum.
    /// </summary>
    MultipleGlobalGroups,
    /// <summary>A gesture references an action the import cannot resolve.</summary>
    DanglingGestureReference,
    /// <summary>A reference to a profile the import cannot resolve.</summary>
    DanglingProfileReference,
    /// <summary>Two snippets would share one name after the merge.</summary>
    DuplicateSnippetName,
}

/// <summary>
/// What one line of an export is about.
/// </summary>
public enum ExportNodeKind
{
    /// <summary>
    /// Category is zero and so the default node kind.
    /// </summary>
    Category,
    Group,
    ActionCategory,
    SnippetCategory,
    GroupSettings,
    Action,
    Gesture,
    Profile,
    Snippet,
    ExclusionZone,
    GlobalEvent,
    GlobalBefore,
    GlobalAfter,

    /// <summary>A configuration section.</summary>
    Section,
}

/// <summary>
/// A category of the configuration an export can carry.
/// </summary>
public enum ExportCategory
{
    AppGroups,
    Gestures,
    Profiles,
    Snippets,
    ExclusionZones,
    GlobalEvents,
    Appearance,
    Settings,
}

/// <summary>
/// Validates a configuration document before it is imported.
/// </summary>
public interface IConfigImportValidator
{
    /// <summary>
    /// Takes the document as TOML text, and the token can cancel the validation.
    /// </summary>
    Task<ImportValidationResult> ValidateAsync(string configToml, CancellationToken cancellationToken = default);
}
