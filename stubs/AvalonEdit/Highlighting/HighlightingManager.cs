// Stand-in for AvalonEdit: definitions, their loading and the resolver of cross-definition references.
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

namespace ICSharpCode.AvalonEdit.Highlighting;

/// <summary>A loaded syntax definition, ready to colour text.</summary>
public interface IHighlightingDefinition
{
}

/// <summary>Finds the definitions other definitions refer to by name.</summary>
public interface IHighlightingDefinitionReferenceResolver
{
}

/// <summary>
/// The shared resolver. The stand-in keeps no registered definitions, so only references within
/// the same definition resolve.
/// </summary>
public sealed class HighlightingManager : IHighlightingDefinitionReferenceResolver
{
    private HighlightingManager()
    {
    }

    public static HighlightingManager Instance { get; } = new();
}

/// <summary>Turns a syntax definition built in code into a definition that colours text.</summary>
public static class HighlightingLoader
{
    public static IHighlightingDefinition Load(XshdSyntaxDefinition syntaxDefinition, IHighlightingDefinitionReferenceResolver resolver)
    {
        ArgumentNullException.ThrowIfNull(syntaxDefinition);
        return new HighlightingDefinition(syntaxDefinition);
    }
}
