using System.Collections.Generic;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>
/// What an SP.net import produced: the converted file, if any, and a report of
/// what happened along the way.
/// </summary>
public sealed record SpImportResult(ImportFile? File, IReadOnlyList<SpReportEntry> Report);
