namespace Input.Observer.Config.Core.ImportExport;

// A reference to something the resulting config will not contain: the id that is
// missing, and owner names the entity carrying it.
public sealed record UnresolvedReference(ImportReferenceKind Kind, string Id, string Owner);
