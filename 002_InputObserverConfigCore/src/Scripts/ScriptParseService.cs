using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Input.Observer.Config.Core.Triggers;

namespace Input.Observer.Config.Core.Scripts;

/// <summary>
/// A parse service backed by <see cref="ScriptSyntaxChecker.Check"/>.
/// </summary>
public sealed class FakeScriptParseService : IScriptParseService
{
    /// <summary>
    /// Runs the check synchronously and ignores the cancellation token.
    /// </summary>
    public Task<ScriptParseResult> ParseAsync(string scriptBody, CancellationToken cancellationToken = default)
    {
        return Task.FromResult(ScriptSyntaxChecker.Check(scriptBody));
    }
}

/// <summary>
/// The insertable script text for a key chord in each editor language:
/// AutoHotkey goes through AhkKeyCombo, plain is not translatable (null),
/// and otherwise the key-combo grammar is used when the chord has one, with
/// a by-virtual-key fallback.
/// </summary>
public static class InsertHotkeyText
{
    /// <summary>
    /// Virtual-key values of the modifier keys.
    /// </summary>
    private static readonly (ModifierKey Bit, int Vk)[] ModifierKeys = [
        (ModifierKey.Ctrl, 0x11),
        (ModifierKey.Shift, 0x10),
        (ModifierKey.Alt, 0x12),
        (ModifierKey.Win, 0x5B),
    ];

    public static string? For(ScriptEditorLanguage language, ModifierKey modifiers, int vk)
    {
        // Order matters: AutoHotkey and plain are decided before the key-combo grammar is tried.
        if (language == ScriptEditorLanguage.AutoHotkey)
            return AutoHotkey.AhkKeyCombo.SendStatement(modifiers, vk);
        if (language == ScriptEditorLanguage.Plain)
            return null;
        // Chords the grammar cannot express fall through to explicit down, press and up
        // statements.
        if (KeyComboGrammar.TryFormat(modifiers, vk, out string combo, false))
            return "KeyboardPressKeyCombo(\"" + combo + "\");";
        return ByVirtualKey(modifiers, vk);
    }

    /// <summary>
    /// By virtual key: the modifiers are held down around a single key press
    /// and released in reverse order. Modifier bits beyond the four known
    /// ones, or a virtual key outside 1..254, give no text.
    /// </summary>
    private static string? ByVirtualKey(ModifierKey modifiers, int vk) {
        // Any unknown modifier bit rejects the whole chord rather than being ignored.
        if ((modifiers & ~(ModifierKey.Ctrl | ModifierKey.Shift | ModifierKey.Alt | ModifierKey.Win)) != 0
            || vk < 1 || vk > 254) return null;

        var modifierKeys = new System.Collections.Generic.List<string>(4);
        // Keys go down in table order Ctrl, Shift, Alt, Win, whatever order the flags were set in.
        foreach (var (bit, modifierVk) in ModifierKeys) {
            if (modifiers.HasFlag(bit)) modifierKeys.Add(KeyArgument(modifierVk));
        }

        // Capacity is one down and one up per modifier plus the key press, e.g. Ctrl+Shift gives 5
        // statements.
        var statements = new System.Collections.Generic.List<string>(modifierKeys.Count * 2 + 1);
        foreach (var key in modifierKeys) {
            statements.Add("KeyboardKeyDown(" + key + ");");
        }
        statements.Add("KeyboardPressKey(" + KeyArgument(vk) + ");");
        // Release the last pressed modifier first.
        for (int i = modifierKeys.Count - 1; i >= 0; i--) {
            statements.Add("KeyboardKeyUp(" + modifierKeys[i] + ");");
        }
        // Everything is one line, e.g. Ctrl with a key gives "KeyboardKeyDown(...);
        // KeyboardPressKey(...); KeyboardKeyUp(...);".
        return string.Join(" ", statements);
    }

    // A named constant when one exists for the key, otherwise a hex literal.
    private static string KeyArgument(int vk) =>
        ScriptConstantNames.TryGetVirtualKeyName(vk, out var name)
            ? name
            : "0x" + vk.ToString("X2", System.Globalization.CultureInfo.InvariantCulture);
}
