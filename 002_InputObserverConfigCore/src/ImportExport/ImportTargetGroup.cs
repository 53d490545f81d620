/*
 * Immutable record pairing a group's Id with its Name, compared by value.
 */
namespace Input.Observer.Config.Core.ImportExport;

public sealed record ImportTargetGroup(string Id, string Name);
