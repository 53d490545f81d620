using System.Windows.Media;

namespace Input.Observer.UI.Controls.ScriptEditing;

/// <summary>
/// The six syntax colours used to build the editor's highlighting.
/// </summary>
internal sealed record ScriptSyntaxPalette(
    Color Keyword,
    Color Builtin,
    Color Constant,
    Color Comment,
    Color String,
    Color Number);
