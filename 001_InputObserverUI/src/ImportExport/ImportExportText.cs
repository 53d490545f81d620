using System.Globalization;
using Input.Observer.Config.Core.GlobalEvents;
using Input.Observer.Config.Core.ImportExport;
using Input.Observer.Config.Core.Localization;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Profiles;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.ImportExport;

/// <summary>One decision an import row offers, with its text.</summary>
public sealed record ImportDecisionOption(ImportDecision Decision, string Text);

/// <summary>The localized texts of the export tree and the import preview.</summary>
public static class ImportExportText
{
    /// <summary>Formats in the current culture.</summary>
    public static string Format(string format, params object?[] args) =>
        string.Format(CultureInfo.CurrentCulture, format, args);

    /// <summary>One entry a line, joined with a bare line feed.</summary>
    public static string Lines(IEnumerable<string> lines) => string.Join('\n', lines);

    /// <summary>What kind of thing a preview row is.</summary>
    public static string EntityKindName(ImportEntityKind kind) => kind switch
    {
        ImportEntityKind.Gesture => Strings.ImportEntityGesture,
        ImportEntityKind.Profile => Strings.ImportEntityProfile,
        ImportEntityKind.Snippet => Strings.ImportEntitySnippet,
        ImportEntityKind.AppGroup => Strings.ImportEntityAppGroup,
        ImportEntityKind.Action => Strings.ImportEntityAction,
        ImportEntityKind.ExclusionZone => Strings.ImportEntityExclusionZone,
        ImportEntityKind.GlobalEvent => Strings.ImportEntityGlobalEvent,
        ImportEntityKind.GlobalBefore => Strings.ImportEntityGlobalBefore,
        ImportEntityKind.GlobalAfter => Strings.ImportEntityGlobalAfter,
        _ => Strings.ImportEntitySettings,
    };

    /// <summary>
    /// The name a row shows: the file's name, an event's or a section's title, and a tag when
    /// the item carries a script (AutoHotkey ones tagged as such).
    /// </summary>
    public static string ItemName(ImportItem item, IGlobalEventTextProvider eventText)
    {
        string name = item.Kind switch
        {
            ImportEntityKind.GlobalEvent when Enum.TryParse(item.Key, out GlobalEventKind kind) => eventText.Title(kind),
            ImportEntityKind.Section when Enum.TryParse(item.Key, out ImportSections section) => SectionName(section),
            ImportEntityKind.GlobalBefore or ImportEntityKind.GlobalAfter => EntityKindName(item.Kind),
            ImportEntityKind.ExclusionZone when item.Name.Length == 0 => Strings.ImportUnnamedExclusionZone,
            _ => Bidi.Name(item.Name),
        };
        return item.HasAhkScript ? name + " " + Strings.ImportPreviewAhkTag
            : item.HasScript ? name + " " + Strings.ImportPreviewScriptTag
            : name;
    }

    /// <summary>How a row stands against the open configuration.</summary>
    public static string MatchText(ImportItem item) => item.Match switch
    {
        ImportMatch.New => Strings.ImportMatchNew,
        ImportMatch.SameId => Strings.ImportMatchSameId,
        ImportMatch.SameIdRenamed => Format(Strings.ImportMatchSameIdRenamedFormat, Bidi.Name(item.LiveName)),
        ImportMatch.SameNameOtherId => Strings.ImportMatchSameNameOtherId,
        ImportMatch.NameTaken => Format(Strings.ImportMatchNameTakenFormat, Bidi.Name(item.LiveName.Length > 0 ? item.LiveName : item.NewName)),
        ImportMatch.ExistingGroup => Format(Strings.ImportMatchExistingGroupFormat, Bidi.Name(item.LiveName)),
        _ => Strings.ImportMatchExistingSlot,
    };

    /// <summary>A decision's text; adding next to a same-named entity reads as adding alongside it.</summary>
    public static string DecisionName(ImportDecision decision, ImportItem item) => decision switch
    {
        ImportDecision.Add when item.Match == ImportMatch.SameNameOtherId => Strings.ImportDecisionAddAlongside,
        ImportDecision.Add => Strings.ImportDecisionAdd,
        ImportDecision.Overwrite => Strings.ImportDecisionOverwrite,
        ImportDecision.Keep => Strings.ImportDecisionKeep,
        _ => Strings.ImportDecisionImportAsCopy,
    };

    public static string PlanProblem(ImportPlanProblem problem) => Strings.ImportPlanProblemMultipleGlobalGroups;

    /// <summary>A reference the import would leave dangling: the missing id and who holds it.</summary>
    public static string Unresolved(UnresolvedReference reference) => Format(
        reference.Kind == ImportReferenceKind.Gesture ? Strings.ImportUnresolvedGestureFormat : Strings.ImportUnresolvedProfileFormat,
        reference.Id,
        Bidi.Name(reference.Owner));

    /// <summary>The profile count the import would reach, against the cap of 64.</summary>
    public static string ProfileCap(ImportPlan plan) => Format(Strings.ImportProfileCapFormat, plan.ProfileCountAfterImport, ProfilesPageViewModel.MaxProfiles);

    public static string MergeProblemText(MergeProblem problem) => problem switch
    {
        MergeProblem.MultipleGlobalGroups => Strings.ImportMergeProblemMultipleGlobalGroups,
        MergeProblem.DanglingGestureReference => Strings.ImportMergeProblemDanglingGesture,
        MergeProblem.DanglingProfileReference => Strings.ImportMergeProblemDanglingProfile,
        _ => Strings.ImportMergeProblemDuplicateSnippetName,
    };

    /// <summary>The text of a row of the export tree.</summary>
    public static string NodeLabel(ExportNode node, IGlobalEventTextProvider eventText) => node.Kind switch
    {
        ExportNodeKind.Category => node.Model switch
        {
            ExportCategory.AppGroups => Strings.ExportCategoryAppGroups,
            ExportCategory.Gestures => Strings.ExportCategoryGestures,
            ExportCategory.Profiles => Strings.ExportCategoryProfiles,
            ExportCategory.Snippets => Strings.ExportCategorySnippets,
            ExportCategory.ExclusionZones => Strings.ExportCategoryExclusionZones,
            ExportCategory.GlobalEvents => Strings.ExportCategoryGlobalEvents,
            ExportCategory.Appearance => Strings.ExportCategoryAppearance,
            _ => Strings.ExportCategorySettings,
        },
        ExportNodeKind.GroupSettings => Strings.ExportNodeGroupSettings,
        ExportNodeKind.GlobalEvent => eventText.Title((GlobalEventKind)node.Model),
        ExportNodeKind.GlobalBefore => Strings.ImportEntityGlobalBefore,
        ExportNodeKind.GlobalAfter => Strings.ImportEntityGlobalAfter,
        ExportNodeKind.Section => SectionName((ImportSections)node.Model),
        ExportNodeKind.ExclusionZone when node.Name.Length == 0 => Strings.ImportUnnamedExclusionZone,
        _ => Bidi.Name(node.Name),
    };

    private static string SectionName(ImportSections section) => section switch
    {
        ImportSections.General => Strings.ImportSectionGeneral,
        ImportSections.GestureMatching => Strings.ImportSectionGestureMatching,
        ImportSections.TextExpansion => Strings.ImportSectionTextExpansion,
        ImportSections.HintWindow => Strings.ImportSectionHintWindow,
        ImportSections.GestureTrail => Strings.ImportSectionGestureTrail,
        ImportSections.DisplayMessage => Strings.ImportSectionDisplayMessage,
        ImportSections.GlobalBefore => Strings.ImportEntityGlobalBefore,
        _ => Strings.ImportEntityGlobalAfter,
    };
}
