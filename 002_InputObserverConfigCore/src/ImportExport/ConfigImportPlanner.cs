/*
 * Matches every entity in an export file against the live configuration by id and produces one
 * ImportItem per entity, each with its allowed decisions and, for plain additions, a preset Add
 * decision. Application groups that receive actions also become ImportContainer entries. The name
 * lists for profiles and snippets grow during the pass, so a copy name chosen earlier is not
 * handed out again later. After the items, the planner works out unresolved gesture and profile
 * references and missing snippet calls, once for a merge and once for a replacement. The helpers
 * build items through Copy and never mutate an item in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Input.Observer.Config.Core.Model;
using Input.Observer.Config.Core.Snippets;

namespace Input.Observer.Config.Core.ImportExport;

/// <summary>
/// Builds an <see cref="ImportPlan"/> by comparing an export file against the live
/// configuration, by Guid. It never changes the live configuration.
/// </summary>
public static class ConfigImportPlanner
{
  /// <summary>
  /// These decision sets are shared by reference across many items. Only New and the
  /// renamed-snippet case pair AddOnly with a preset Add decision; the other sets leave Decision
  /// unset.
  /// </summary>
  private static readonly IReadOnlyList<ImportDecision> AddOnly = new[]
    { ImportDecision.Add };
  private static readonly IReadOnlyList<ImportDecision> OverwriteOrKeep = new[]
    { ImportDecision.Overwrite, ImportDecision.Keep };
  private static readonly IReadOnlyList<ImportDecision> OverwriteKeepOrCopy = new[]
    { ImportDecision.Overwrite, ImportDecision.Keep, ImportDecision.ImportAsCopy };
  private static readonly IReadOnlyList<ImportDecision> KeepOverwriteOrAdd = new[]
    { ImportDecision.Keep, ImportDecision.Overwrite, ImportDecision.Add };

  /// <summary>
  /// Plain settings sections become Slot items. GlobalBefore and GlobalAfter are handled separately
  /// because they carry scripts.
  /// </summary>
  private static readonly ImportSections[] SettingsSections = new[]
  {
    ImportSections.General, ImportSections.GestureMatching, ImportSections.TextExpansion,
    ImportSections.HintWindow, ImportSections.GestureTrail, ImportSections.DisplayMessage
  };

  public static ImportPlan Plan(ConfigDocument live, ImportFile file)
  {
    var content = file.Content;
    var items = new List<ImportItem>();
    var containers = new List<ImportContainer>();
    var problems = new List<ImportPlanProblem>();

    // Gestures, by Id; a Name match under a different Id is
    // reported, never silently merged.
    foreach (var gesture in content.Gestures)
    {
      // A name lookup only happens when no id matches. An id match goes to Collision, which
      // decides between SameId and NameTaken by comparing names.
      var sameId = live.Gestures.FirstOrDefault(g => g.Id == gesture.Id);
      var sameName = sameId == null
        ? live.Gestures.FirstOrDefault(g => g.Name == gesture.Name)
        : null;
      // Example: a file gesture with Id "a" and Name "Swipe", and a live gesture with Id "b" and
      // Name "Swipe", gives SameNameOtherId with LiveId "b" and Keep, Overwrite or Add to choose
      // from.
      items.Add(sameId == null
        ? sameName == null
          ? New(ImportEntityKind.Gesture, gesture.Id, gesture.Name)
          : new ImportItem
          {
            Kind = ImportEntityKind.Gesture, Key = gesture.Id, Name = gesture.Name,
            LiveId = sameName.Id,
            Match = ImportMatch.SameNameOtherId, AllowedDecisions = KeepOverwriteOrAdd
          }
        : Collision(ImportEntityKind.Gesture, gesture.Id, gesture.Name, sameId.Name,
            OverwriteOrKeep));
    }

    // Profiles, by Id; names are unique, clashing names are renamed for the copy.
    var profileNames = live.GestureProfiles.Select(p => p.Name).ToList();
    foreach (var profile in content.GestureProfiles)
    {
      var existing = live.GestureProfiles.FirstOrDefault(p => p.Id == profile.Id);
      if (existing == null)
      {
        items.Add(New(ImportEntityKind.Profile, profile.Id, profile.Name));
        // The name of a newly added profile is reserved, so a later file profile whose id collides
        // and that has this name gets a distinct copy name.
        profileNames.Add(profile.Name);
      }
      else
      {
        // The copy name is computed and reserved up front for ImportAsCopy, even though the user
        // may still choose Overwrite or Keep.
        var copyName = SnippetNames.MakeUnique(profile.Name, profileNames);
        profileNames.Add(copyName);
        items.Add(Collision(ImportEntityKind.Profile, profile.Id, profile.Name, existing.Name,
          OverwriteKeepOrCopy, copyName));
      }
    }

    // Snippets, by Id; a same-named snippet that is not the same id is renamed.
    var snippetNames = live.Snippets.Select(s => s.Name).ToList();
    foreach (var snippet in content.Snippets)
    {
      var existing = live.Snippets.FirstOrDefault(s => s.Id == snippet.Id);
      // A free name is reserved for every file snippet, whether or not its id matches. A result
      // equal to the snippet's own name is read as meaning that name was available.
      var freeName = SnippetNames.MakeUnique(snippet.Name, snippetNames);
      snippetNames.Add(freeName);
      // There are three outcomes. An unknown id with a free name is a plain addition. An unknown
      // id with a taken name can only be added, under NewName. A known id is a collision offering
      // freeName as the copy name.
      var item = existing == null
        ? freeName == snippet.Name
          ? New(ImportEntityKind.Snippet, snippet.Id, snippet.Name)
          : new ImportItem
          {
            Kind = ImportEntityKind.Snippet, Key = snippet.Id, Name = snippet.Name,
            NewName = freeName, Match = ImportMatch.NameTaken,
            AllowedDecisions = AddOnly, Decision = ImportDecision.Add
          }
        : Collision(ImportEntityKind.Snippet, snippet.Id, snippet.Name, existing.Name,
            OverwriteKeepOrCopy, freeName);
      // WithScript sets HasScript and HasAhkScript from the snippet's script.
      items.Add(WithScript(item, snippet.Script));
    }

    // Application groups others are assigned to; the live global group is the
    // group a global-scope entry maps to, whatever its id.
    var liveGlobal = live.ApplicationGroups.FirstOrDefault(g => g.IsGlobal);
    // Only non-container groups count here, so several global groups used purely as containers
    // raise no problem.
    if (content.ApplicationGroups.Where(g => !file.ContainerGroupIds.Contains(g.Id))
      .Count(g => g.IsGlobal) > 1)
      problems.Add(ImportPlanProblem.MultipleGlobalGroups);

    foreach (var group in content.ApplicationGroups)
    {
      var isContainer = file.ContainerGroupIds.Contains(group.Id);
      // A global file group maps to the live global group whatever its id. Every other group is
      // matched by id alone.
      var target = group.IsGlobal && liveGlobal != null
        ? liveGlobal
        : live.ApplicationGroups.FirstOrDefault(g => g.Id == group.Id);
      // A brand-new group is added whole. Its flags reflect every script it holds: its actions,
      // Before and After.
      if (!isContainer && target == null)
      {
        items.Add(WithScripts(New(ImportEntityKind.AppGroup, group.Id, group.Name),
          GroupScripts(group)));
      }
      else
      {
        // TargetGroupId stays null for a container group that has no live counterpart.
        containers.Add(new ImportContainer
        {
          Key = group.Id, FileGroupName = group.Name, IsGlobal = group.IsGlobal,
          TargetGroupId = target?.Id
        });
        // Here target is non-null: isContainer is false, so the earlier branch would have been
        // taken had target been null.
        if (!isContainer)
        {
          // Only Before and After feed this item's script flags, because each action gets its own
          // item below.
          items.Add(WithScripts(new ImportItem
          {
            Kind = ImportEntityKind.AppGroup, Key = group.Id, Name = group.Name,
            LiveName = target.Name, LiveId = target.Id,
            Match = ImportMatch.ExistingGroup, AllowedDecisions = OverwriteOrKeep
          }, new[] { group.Before.Script, group.After.Script }));
        }

        // Actions get their own items only for containers and for groups that already exist. Each
        // action is matched by id across all live groups, not just the target.
        foreach (var action in group.Actions)
        {
          var same = live.ApplicationGroups.SelectMany(g => g.Actions)
            .FirstOrDefault(a => a.Id == action.Id);
          var item = same == null
            ? New(ImportEntityKind.Action, action.Id, action.Name)
            : Collision(ImportEntityKind.Action, action.Id, action.Name, same.Name,
                OverwriteKeepOrCopy);
          // WithContainer runs first, and Copy keeps that container key when WithScript copies the
          // item again.
          items.Add(WithScript(WithContainer(item, group.Id), action.Script));
        }
      }
    }

    // Exclusion zones are keyed by their position in the file.
    for (var i = 0; i < content.ExclusionZones.Count; i++)
      items.Add(New(ImportEntityKind.ExclusionZone, i.ToString(System.Globalization.CultureInfo.InvariantCulture),
        content.ExclusionZones[i].Description));

    // Events are visited in the order of GlobalEventKinds.All, filtered to the kinds the file
    // includes. Each one becomes an existing slot named by IdOf(kind).
    foreach (var kind in GlobalEventKinds.All
      .Where(kind => file.GlobalEventKinds.Contains(kind)))
    {
      items.Add(WithScript(
        Slot(ImportEntityKind.GlobalEvent, kind.ToString(), GlobalEventKinds.IdOf(kind)),
        content.GlobalEvent(kind).Script));
    }

    // If the live GlobalBefore is Explicit, it is offered as a slot to overwrite or keep.
    // Otherwise it is a plain addition with Add preset.
    if (file.Sections.HasFlag(ImportSections.GlobalBefore))
      items.Add(WithScript(live.GlobalBefore.Mode == BeforeAfterMode.Explicit
        ? Slot(ImportEntityKind.GlobalBefore, nameof(ConfigDocument.GlobalBefore), string.Empty)
        : New(ImportEntityKind.GlobalBefore, nameof(ConfigDocument.GlobalBefore),
          string.Empty), content.GlobalBefore.Script));
    // GlobalAfter follows the same Explicit-versus-new rule as GlobalBefore.
    if (file.Sections.HasFlag(ImportSections.GlobalAfter))
      items.Add(WithScript(live.GlobalAfter.Mode == BeforeAfterMode.Explicit
        ? Slot(ImportEntityKind.GlobalAfter, nameof(ConfigDocument.GlobalAfter), string.Empty)
        : New(ImportEntityKind.GlobalAfter, nameof(ConfigDocument.GlobalAfter),
          string.Empty), content.GlobalAfter.Script));

    // Flags are tested in SettingsSections order. Key and name are both the enum's string form.
    foreach (var section in SettingsSections.Where(s => file.Sections.HasFlag(s)))
      items.Add(Slot(ImportEntityKind.Section, section.ToString(), section.ToString()));

    // Action scripts appear twice, once directly and once through GroupScripts. This is harmless
    // because MissingSnippets de-duplicates the names.
    var scripts = content.ApplicationGroups.SelectMany(g => g.Actions).Select(a => a.Script)
      .Concat(content.ApplicationGroups.SelectMany(GroupScripts))
      .Concat(content.Snippets.Select(s => s.Script))
      .Concat(content.GlobalEvents.Where(e => file.GlobalEventKinds.Contains(e.Kind))
        .Select(e => e.Script))
      .Concat(new[] { content.GlobalBefore.Script, content.GlobalAfter.Script })
      .ToList();

    // Unresolved references and missing snippets are computed for both import modes, so the caller
    // can compare merging with replacing.
    var plan = new ImportPlan
    {
      File = file,
      Items = items,
      Containers = containers,
      Problems = problems,
      UnresolvedWhenMerging = Unresolved(content, live),
      UnresolvedWhenReplacing = Unresolved(content, live: null),
      MissingSnippetsWhenMerging = MissingSnippets(scripts, content, live),
      MissingSnippetsWhenReplacing = MissingSnippets(scripts, content, live: null),
      LiveProfileCount = live.GestureProfiles.Count,
      FileProfileCount = content.GestureProfiles.Count
    };
    plan.WatchForChanges();
    return plan;
  }

  /// <summary>
  /// Angle references onto gestures and profiles that neither the file nor the
  /// live configuration supplies. <paramref name="live"/> is null when planning a
  /// whole-configuration replacement, which discards the live gestures and
  /// profiles and so leaves only the file's own to resolve against.
  /// </summary>
  private static IReadOnlyList<UnresolvedReference> Unresolved(ConfigDocument content,
    ConfigDocument? live)
  {
    // The file's and the live ids are pooled, and both are compared ordinally. Replacing passes
    // live as null, which leaves only the file's ids.
    var gestureIds = content.Gestures.Select(g => g.Id)
      .Concat(live?.Gestures.Select(g => g.Id) ?? Enumerable.Empty<string>())
      .ToHashSet(StringComparer.Ordinal);
    var profileIds = content.GestureProfiles.Select(p => p.Id)
      .Concat(live?.GestureProfiles.Select(p => p.Id) ?? Enumerable.Empty<string>())
      .ToHashSet(StringComparer.Ordinal);

    var result = new List<UnresolvedReference>();
    foreach (var group in content.ApplicationGroups)
    {
      // Group profile references are checked before each action's gesture triggers and profile
      // references. Only triggers with ReferencesGesture set are tested.
      result.AddRange(group.ProfileIds.Where(id => !profileIds.Contains(id))
        .Select(id => new UnresolvedReference(ImportReferenceKind.Profile, id, group.Name)));
      foreach (var action in group.Actions)
      {
        result.AddRange(action.Triggers
          .Where(t => t.ReferencesGesture && !gestureIds.Contains(t.GestureId))
          .Select(t => new UnresolvedReference(ImportReferenceKind.Gesture, t.GestureId,
            action.Name)));
        result.AddRange(action.ProfileIds.Where(id => !profileIds.Contains(id))
          .Select(id => new UnresolvedReference(ImportReferenceKind.Profile, id, action.Name)));
      }
    }
    // Distinct relies on UnresolvedReference's own equality to drop repeats of the same reference.
    return result.Distinct().ToList();
  }

  private static IReadOnlyList<string> MissingSnippets(
    IEnumerable<ActionScriptModel> scripts, ConfigDocument content, ConfigDocument? live)
  {
    var names = content.Snippets.Select(s => s.Name)
      .Concat(live?.Snippets.Select(s => s.Name) ?? Enumerable.Empty<string>())
      .ToHashSet(StringComparer.Ordinal);
    // Called names are matched ordinally and case-sensitively against the file's and live snippet
    // names. Each missing name is listed once, in first-seen order.
    return scripts.SelectMany(SnippetCallSites.NamesCalledBy)
      .Where(name => !names.Contains(name)).Distinct(StringComparer.Ordinal).ToList();
  }

  /// <summary>
  /// Yields the action scripts first, then Before, then After.
  /// </summary>
  private static IEnumerable<ActionScriptModel> GroupScripts(ApplicationGroupModel group) =>
    group.Actions.Select(a => a.Script).Append(group.Before.Script).Append(group.After.Script);

  private static ImportItem New(ImportEntityKind kind, string key, string name) => new()
  {
    Kind = kind, Key = key, Name = name, Match = ImportMatch.New,
    AllowedDecisions = AddOnly, Decision = ImportDecision.Add
  };

  /// <summary>
  /// Example: a live name "Main" against a file name "Main" gives SameId with an empty LiveName. A
  /// live name "Old" gives NameTaken with LiveName "Old". No decision is preset.
  /// </summary>
  private static ImportItem Collision(ImportEntityKind kind, string key, string name,
    string liveName, IReadOnlyList<ImportDecision> allowed, string newName = "") => new()
  {
    Kind = kind, Key = key, Name = name,
    LiveName = string.Equals(liveName, name, StringComparison.Ordinal) ? string.Empty : liveName,
    Match = string.Equals(liveName, name, StringComparison.Ordinal)
      ? ImportMatch.SameId : ImportMatch.NameTaken,
    AllowedDecisions = allowed, NewName = newName
  };

  /// <summary>
  /// Slots target places that already exist, so only Overwrite or Keep are offered and no decision
  /// is preset.
  /// </summary>
  private static ImportItem Slot(ImportEntityKind kind, string key, string name) => new()
  {
    Kind = kind, Key = key, Name = name, Match = ImportMatch.ExistingSlot,
    AllowedDecisions = OverwriteOrKeep
  };

  private static ImportItem WithContainer(ImportItem item, string containerKey) =>
    Copy(item, containerKey);

  private static ImportItem WithScript(ImportItem item, ActionScriptModel script) =>
    WithScripts(item, new[] { script });

  private static ImportItem WithScripts(ImportItem item,
    IEnumerable<ActionScriptModel> scripts)
  {
    // Only scripts that ConfigExporter.HasScript accepts count. The engine test is an ordinal,
    // case-sensitive match against "ahk".
    var filled = scripts.Where(ConfigExporter.HasScript).ToList();
    return Copy(item, hasScript: filled.Count > 0, hasAhk: filled.Any(s => s.Engine == "ahk"));
  }

  /// <summary>
  /// Null arguments keep the item's existing values. Any ImportItem property not listed here would
  /// be lost on every WithContainer or WithScript call.
  /// </summary>
  private static ImportItem Copy(ImportItem item, string? containerKey = null,
    bool? hasScript = null, bool? hasAhk = null) => new()
  {
    Kind = item.Kind, Key = item.Key, Name = item.Name, LiveName = item.LiveName,
    LiveId = item.LiveId, Match = item.Match, AllowedDecisions = item.AllowedDecisions,
    NewName = item.NewName,
    ContainerKey = containerKey ?? item.ContainerKey,
    HasScript = hasScript ?? item.HasScript, HasAhkScript = hasAhk ?? item.HasAhkScript,
    Decision = item.Decision
  };
}
