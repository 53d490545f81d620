/*
 * Classifies user-typed step arguments into ArgumentError codes. Validate handles script
 * parameters and ValidateLiteral handles basic-step literals. Both first accept $NAME variable
 * references and empty-parentheses value-source calls, then check known constants, and finally
 * parse the text by its declared kind. BlocksSave tells callers which of those codes must stop a
 * save. TryParseInteger is the integer grammar shared by both validators.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Input.Observer.Config.Core.Scripts;

namespace Input.Observer.Config.Core.Steps;

/// <summary>Shared validation for step argument text and typed controls.</summary>
public static partial class ArgumentValidator
{
    /// <summary>Matches one <c>$NAME</c> reference.</summary>
    [GeneratedRegex(@"^\$[A-Za-z_][A-Za-z0-9_]*$")]
    private static partial Regex VariableReference();

    /// <summary>Matches one call, simple or nested.</summary>
    [GeneratedRegex(@"^[A-Za-z_][A-Za-z0-9_]*\(.*\)$", RegexOptions.Singleline)]
    private static partial Regex Call();

    /// <summary>Matches a simple value source and exposes the function text.</summary>
    [GeneratedRegex(@"^([A-Za-z_][A-Za-z0-9_]*)\(\s*\)$")]
    private static partial Regex ValueSource();

    /// <summary>Metadata-free form validator.</summary>
    public static bool IsCall(string text) => text != null && Call().IsMatch(text.Trim());

    /// <summary>Extracts a simple value-source function name.</summary>
    public static bool TryGetValueSource(string text, out string function)
    {
        // Trimming first means " now( ) " still matches as a source, and null yields no match
        // instead of throwing.
        Match m = text == null ? null : ValueSource().Match(text.Trim());
        // Only the first capture group is kept, so "now( )" gives "now", while "f(1)" fails and
        // leaves an empty name.
        function = m != null && m.Success ? m.Groups[1].Value : string.Empty;
        return function.Length > 0;
    }

    /// <summary>A call that is not a simple value source.</summary>
    public static bool IsNestedCall(string text) => IsCall(text) && !TryGetValueSource(text, out _);

    /// <summary>Known value constant for either script-parameter domain.</summary>
    public static bool IsConstantFor(ParameterValueKind kind, string text)
        => kind is ParameterValueKind.Integer or ParameterValueKind.Any && ScriptConstantNames.IsKnown(text?.Trim());

    /// <summary>Known value constant for a typed literal kind.</summary>
    public static bool IsConstantFor(StepLiteralKind kind, string text)
        => kind == StepLiteralKind.Integer && ScriptConstantNames.IsKnown(text?.Trim());

    /// <summary>True when an inline error should block saving.</summary>
    public static bool BlocksSave(ArgumentError error)
        => error is not (ArgumentError.None or ArgumentError.UnknownConstant);

    /// <summary>Validates one typed script parameter.</summary>
    public static ArgumentError Validate(ParameterInfo parameter, string text)
    {
        // Null and whitespace-only text both collapse to empty, so they report Required.
        string trimmed = text?.Trim() ?? string.Empty;
        if (trimmed.Length == 0)
        {
            return ArgumentError.Required;
        }
        // References and simple sources are accepted for any kind, because their value is only
        // known at run time.
        if (VariableReference().IsMatch(trimmed) || TryGetValueSource(trimmed, out _))
        {
            return ArgumentError.None;
        }
        // Reached only after simple sources are ruled out, so any call matched here has arguments,
        // such as "f(g())".
        if (Call().IsMatch(trimmed))
        {
            return ArgumentError.NestedCall;
        }
        // Parameter-specific options are checked before the kind switch, so an option like "left"
        // passes even for an Integer parameter.
        if ((parameter.HasConstantOptions && parameter.ConstantOptions.Contains(trimmed))
            || IsConstantFor(parameter.Kind, trimmed))
        {
            return ArgumentError.None;
        }
        // Constant-shaped text that is not known gives UnknownConstant, which BlocksSave lets
        // through.
        return parameter.Kind switch
        {
            ParameterValueKind.Bool => (trimmed == "true" || trimmed == "false" ? ArgumentError.None : ArgumentError.NotBoolean),
            ParameterValueKind.Integer => ScriptConstantNames.IsShaped(trimmed) ? ArgumentError.UnknownConstant : (IsInteger(trimmed) ? ArgumentError.None : ArgumentError.NotInteger),
            ParameterValueKind.Real => ScriptConstantNames.IsShaped(trimmed) ? ArgumentError.UnknownConstant : (double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? ArgumentError.None : ArgumentError.NotNumber),
            _ => ArgumentError.None,
        };
    }

    /// <summary>Validates one typed basic-step literal.</summary>
    public static ArgumentError ValidateLiteral(StepLiteralKind kind, string text)
    {
        string trimmed = text?.Trim() ?? string.Empty;
        // Text literals accept anything, even empty, because this check runs before the Required
        // test.
        if (kind == StepLiteralKind.Text || VariableReference().IsMatch(trimmed) || TryGetValueSource(trimmed, out _))
        {
            return ArgumentError.None;
        }
        if (trimmed.Length == 0)
        {
            return ArgumentError.Required;
        }
        // Only Integer literals consult the known-constant list.
        if (IsConstantFor(kind, trimmed))
        {
            return ArgumentError.None;
        }
        // The fallback also rejects non-finite results, so "NaN" or "1e999", which parses to
        // infinity, gives NotNumber.
        return kind switch
        {
            StepLiteralKind.Bool => (trimmed == "true" || trimmed == "false" ? ArgumentError.None : ArgumentError.NotBoolean),
            StepLiteralKind.Integer => ScriptConstantNames.IsShaped(trimmed) ? ArgumentError.UnknownConstant : (IsInteger(trimmed) ? ArgumentError.None : ArgumentError.NotInteger),
            _ => double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) && double.IsFinite(number) ? ArgumentError.None : ArgumentError.NotNumber,
        };
    }

    private static bool IsInteger(string value)
        => TryParseInteger(value, out _);

    /// <summary>Parses C-style signed or hexadecimal integer text.</summary>
    public static bool TryParseInteger(string text, out long value)
    {
        string trimmed = text?.Trim() ?? string.Empty;
        // The hex path parses the digits after the prefix as raw bits, so "0x1F" gives 31 and
        // "0xFFFFFFFFFFFFFFFF" gives -1. "0x" alone, and signed hex such as "-0x1", both fail.
        return trimmed.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
            ? long.TryParse(trimmed.AsSpan(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value)
            : long.TryParse(trimmed, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value);
    }
}
