using System.Collections.Generic;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>Documentation for a single built-in API entry.</summary>
public sealed record BuiltinDoc(string Summary, string Returns, IReadOnlyList<string> Parameters);
