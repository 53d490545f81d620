/*
 * Translates Stroke-Plus script syntax trees, parsed with Acornima, into Input Observer script
 * text one statement at a time. The nested Emitter keeps the state that all statements share: the
 * kind of each emitted variable, composite values split into per-part variables, the index of the
 * next source comment to place, and a Failed flag. Expressions become Ex records that carry code,
 * an inferred kind, a purity flag, optional per-part code and optional leading statements, and the
 * statement handlers write indented lines from them. Any unsupported construct throws
 * UntranslatableException, which Statement catches; it then restores the state saved before the
 * statement and writes that statement's source as comment lines. Source comments are placed by
 * position through FlushComments and TrailingComment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Acornima;
using Acornima.Ast;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>
/// Converts parsed Stroke-Plus JavaScript into Input Observer scripts.
/// <para>
/// Method names, their arguments, object constructor keys and
/// response properties are the documented Stroke Plus API and are
/// matched literally. A statement outside the supported subset is left
/// in its source position as a comment, and the rest of the script is
/// translated.
/// </para>
/// </summary>
public sealed partial class SpScriptTranslator
{
    /// <summary>
    /// Member names assigned anywhere in the source, as (object, member) pairs.
    /// </summary>
    private static HashSet<(string, string)> AssignedMembers(string source) => Regex.Matches(
        source, @"([A-Za-z_$][\w$]*)\s*\.\s*([A-Za-z_]\w*)\s*=(?!=)")
        .Select(m => (m.Groups[1].Value, m.Groups[2].Value)).ToHashSet();

    /// <summary>
    /// Builds a composite point whose Code is empty; its value lives in the X and Y parts, which
    /// consumers read one at a time. The pure flag defaults to true; window-derived points pass the
    /// window's purity through.
    /// </summary>
    private static Ex Point(string x, string y, bool pure = true) => new(string.Empty, K.Point, pure,
        new Dictionary<string, string> { ["X"] = x, ["Y"] = y });
    /// <summary>
    /// Builds a composite rectangle from X, Y, Width and Height parts; Part derives Right and
    /// Bottom from these, so all four must be present for those members.
    /// </summary>
    private static Ex Rect(string x, string y, string width, string height, bool pure = true) =>
        new(string.Empty, K.Rect, pure, new Dictionary<string, string>
        { ["X"] = x, ["Y"] = y, ["Width"] = width, ["Height"] = height });
    /// <summary>
    /// Every unsupported construct throws this, and Statement turns the throw into a commented-out
    /// copy of the whole statement.
    /// </summary>
    private static UntranslatableException No() => new();
    private sealed class UntranslatableException : Exception;

    /// <summary>
    /// Code is the emitted expression text. Kind is the inferred type. Pure is false where
    /// evaluation acts, as with Do, DoAll and GetSelectedText. Parts maps part names to code for
    /// composites. Pre holds whole statements that ExpressionStatement writes before Code.
    /// </summary>
    private sealed record Ex(string Code, K Kind, bool Pure, IReadOnlyDictionary<string, string>? Parts = null, IReadOnlyList<string>? Pre = null)
    {
        public bool IsNumber => Kind is K.Int or K.Real;
    }

    /// <summary>
    /// Truthy marks a logical operator over operands that are not both Bool. Void marks calls that
    /// yield no value, which Value allows only in statement position. Info marks display-text
    /// settings whose parts are variables.
    /// </summary>
    private enum K { Unknown, Bool, Int, Real, Text, Window, Point, Rect, Font, Info, Truthy, Null, Void }

    private sealed partial class Emitter
    {
        /// <summary>
        /// Slices of this text feed fallback comments, trailing-comment checks, SameSource and the
        /// computed display-location check.
        /// </summary>
        private readonly string _source;
        /// <summary>
        /// Walked forward through _comment. Both comment methods stop at the first entry past the
        /// position, so they rely on the entries being in source order.
        /// </summary>
        private readonly List<(int Start, int End, string Text)> _comments;
        /// <summary>
        /// Pairs that AssignedMembers finds with a regex: an identifier, a dot, a member name and
        /// '=' not followed by '='. For example "info.Title = t" gives ("info", "Title"), while
        /// "a.b == c" is skipped. InitDisplayTextInfo declares only parts listed here.
        /// </summary>
        private readonly HashSet<(string, string)> _assigned;
        /// <summary>
        /// Index of the next comment not yet written; it only moves forward, except when Statement
        /// rolls it back after a failure.
        /// </summary>
        private int _comment;
        private int _temp;
        /// <summary>
        /// Maps emitted variable names to their kinds. Statement and TryCondition swap in saved
        /// copies on failure, so this field is reassigned rather than cleared.
        /// </summary>
        private Dictionary<string, K> _vars;
        /// <summary>
        /// Maps source names to composite values whose Parts name the emitted part variables;
        /// Identifier checks this map before _vars.
        /// </summary>
        private Dictionary<string, Ex> _composites;
        /// <summary>
        /// Storage key that holds the handle of the display message now shown, so later update and
        /// close calls can find it.
        /// </summary>
        private const string DisplayTextKey = "SP.net DisplayText";

        /// <summary>
        /// The order of rows is the argument order of the generated UIShowDisplayMessage and
        /// UIUpdateDisplayMessage calls. Suffix is both the part variable suffix and the Parts key,
        /// and Default fills any undeclared part. Each font property spans four rows, for 19
        /// arguments in all.
        /// </summary>
        private static readonly (string Property, string Suffix, K Kind, string Default)[] DisplayTextProperties =
        [
            ("Title", "Title", K.Text, "\"\""),
            ("Message", "Message", K.Text, "\"\""),
            ("Duration", "Duration", K.Int, "0"),
            ("Opacity", "Opacity", K.Real, "0.75"),
            ("Location", "Location", K.Unknown, "Location.MiddleCenter"),
            ("TitleFont", "TitleFont_Family", K.Text, "\"Segoe UI\""),
            ("TitleFont", "TitleFont_Size", K.Int, "12"),
            ("TitleFont", "TitleFont_Bold", K.Bool, "false"),
            ("TitleFont", "TitleFont_Italic", K.Bool, "false"),
            ("MessageFont", "MessageFont_Family", K.Text, "\"Segoe UI\""),
            ("MessageFont", "MessageFont_Size", K.Int, "12"),
            ("MessageFont", "MessageFont_Bold", K.Bool, "false"),
            ("MessageFont", "MessageFont_Italic", K.Bool, "false"),
            ("ForeColor", "ForeColor", K.Text, "\"white\""),
            ("BackColor", "BackColor", K.Text, "\"#202020\""),
            ("Padding", "Padding", K.Int, "0"),
            ("UsePrimaryScreen", "UsePrimaryScreen", K.Bool, "false"),
            ("TitleAlignment", "TitleAlignment", K.Int, "TextAlign.Center"),
            ("MessageAlignment", "MessageAlignment", K.Int, "TextAlign.Center"),
        ];

        /// <summary>
        /// Names that VariableName rejects even though they match the identifier pattern.
        /// </summary>
        private static readonly HashSet<string> Reserved = new(StringComparer.Ordinal) { "if", "else", "for", "true", "false" };

        public Emitter(string source, List<(int Start, int End, string Text)> comments, HashSet<(string, string)> assignedMembers)
        {
            _source = source;
            _comments = comments;
            _assigned = assignedMembers;
            _vars = new(StringComparer.Ordinal);
            _composites = new(StringComparer.Ordinal);
        }

        /// <summary>
        /// Set when any statement falls back to commented source; nothing resets it.
        /// </summary>
        public bool Failed { get; private set; }

        public void FlushComments(StringBuilder output, int position, int depth)
        {
            while (_comment < _comments.Count && _comments[_comment].End <= position)
            {
                string text = _comments[_comment].Text;
                if (text.StartsWith("//", StringComparison.Ordinal))
                {
                    Line(output, depth, text.TrimEnd());
                }
                else
                {
                    foreach (string line in text[2..^2].Split('\n'))
                    {
                        string trimmed = line.TrimEnd();
                        Line(output, depth, "//" + (trimmed.Length == 0 || trimmed.StartsWith(' ') ? trimmed : " " + trimmed));
                    }
                }
                _comment++;
            }
        }

        /// <summary>
        /// Saves copies of _vars and _composites and the comment index before translating, because
        /// translation changes them partway through. A statement that fails after declaring a
        /// variable thus leaves no kind behind.
        /// </summary>
        public void Statement(Statement statement, StringBuilder output, int depth)
        {
            FlushComments(output, statement.Start, depth);
            Dictionary<string, K> variables = new(_vars, StringComparer.Ordinal);
            Dictionary<string, Ex> composites = new(_composites, StringComparer.Ordinal);
            int comment = _comment;
            StringBuilder translated = new();
            try
            {
                // Translation goes to a scratch builder, so a statement that throws after writing
                // some lines adds nothing to the output.
                Translate(statement, translated, depth);
                output.Append(translated);
                TrailingComment(output, statement.End);
            }
            catch (UntranslatableException)
            {
                _vars = variables;
                _composites = composites;
                _comment = comment;
                Failed = true;
                // Each source line of the failed statement becomes its own "// SP.net: " line at
                // the current depth.
                foreach (string line in _source[statement.Start..statement.End].Split('\n'))
                    Line(output, depth, "// SP.net: " + line.TrimEnd());
                // Comments inside the failed statement are already in the copied source text;
                // skipping them here keeps them from being written a second time.
                while (_comment < _comments.Count && _comments[_comment].Start < statement.End)
                    _comment++;
            }
        }

        /// <summary>
        /// Moves a line comment that starts on the same source line after the statement onto the
        /// end of the last emitted line. For example "x = 1; // one" gives "x = 1; // one" rather
        /// than a separate line. It does nothing for block comments, for comments after a newline,
        /// or when the output does not end with a newline.
        /// </summary>
        private void TrailingComment(StringBuilder output, int statementEnd)
        {
            if (_comment >= _comments.Count || output.Length == 0 || output[output.Length - 1] != '\n') return;
            (int start, _, string text) = _comments[_comment];
            if (start < statementEnd || !text.StartsWith("//", StringComparison.Ordinal)
                || _source[statementEnd..start].Contains('\n')) return;
            // Removes the newline that Line wrote, appends the comment, and puts the newline back.
            output.Length -= 1;
            output.Append(' ').Append(text.TrimEnd()).Append('\n');
            _comment++;
        }

        /// <summary>
        /// Indents by four spaces per depth level and ends every line with '\n'; the else-chaining
        /// code relies on that last character.
        /// </summary>
        private static void Line(StringBuilder output, int depth, string text) =>
            output.Append(' ', depth * 4).Append(text).Append('\n');

        /// <summary>
        /// The try block and the finally block both go to Body at the same depth, so the output has
        /// no try construct. The catch clause is copied only as "// SP.net:" comment lines, and
        /// comments inside it are skipped because they are part of that copied text.
        /// </summary>
        private void Try(TryStatement statement, StringBuilder output, int depth)
        {
            Body(statement.Block, output, depth);
            if (statement.Handler is { } handler)
            {
                FlushComments(output, handler.Start, depth);
                foreach (string line in _source[handler.Start..handler.End].Split('\n'))
                    Line(output, depth, "// SP.net: " + line.TrimEnd());
                while (_comment < _comments.Count && _comments[_comment].Start < handler.End)
                    _comment++;
            }
            if (statement.Finalizer is { } finalizer)
                Body(finalizer, output, depth);
        }

        /// <summary>
        /// An if without else goes to AndIf. With an else, the chain is built by removing the
        /// newline after the "}" just written and appending "else if (...) {" or "else {" to it.
        /// For example "if (a) x(); else if (b) y();" gives "if (a) {", the body, "} else if (b)
        /// {", the body and "}".
        /// </summary>
        private void If(IfStatement statement, StringBuilder output, int depth, bool elseIf)
        {
            if (!elseIf && statement.Alternate is null)
            {
                AndIf(statement.Test, statement.Consequent, output, depth);
                return;
            }
            string condition = Condition(statement.Test);
            if (elseIf)
            {
                // Relies on the previous line being the "}" written for the preceding branch,
                // which ends in '\n'.
                output.Length -= 1;
                output.Append($" else if ({condition}) {{\n");
            }
            else
            {
                Line(output, depth, "if (" + condition + ") {");
            }
            Body(statement.Consequent, output, depth + 1);
            Line(output, depth, "}");
            switch (statement.Alternate)
            {
                case null:
                    return;
                case IfStatement next:
                    If(next, output, depth, true);
                    return;
                default:
                    output.Length -= 1;
                    output.Append(" else {\n");
                    Body(statement.Alternate, output, depth + 1);
                    Line(output, depth, "}");
                    return;
            }
        }

        /// <summary>
        /// When an &amp;&amp; test cannot be translated as one condition, it is split into nested
        /// ifs. For example "if (a &amp;&amp; GetSelectedText() == s)" fails as a whole because
        /// Logical rejects an impure right side, but it becomes "if (a) {" around "if
        /// (GetSelectedText() == s) {". TryCondition restores _vars when the whole test fails.
        /// </summary>
        private void AndIf(Expression test, Statement consequent, StringBuilder output, int depth)
        {
            if (test is LogicalExpression { Operator: Operator.LogicalAnd } logical && !TryCondition(logical, out _))
            {
                Line(output, depth, "if (" + Condition(logical.Left) + ") {");
                AndIf(logical.Right, consequent, output, depth + 1);
                Line(output, depth, "}");
                return;
            }
            Line(output, depth, "if (" + Condition(test) + ") {");
            Body(consequent, output, depth + 1);
            Line(output, depth, "}");
        }

        /// <summary>
        /// Accepts only a counting loop: one variable set to a numeric start, a test, and an update
        /// of that same variable. For example "for (var i = 0; i &lt; 3; i++)" gives "for (i = 0; i
        /// &lt; 3; i = i + 1) {". A loop with no test or with several declarations falls back to
        /// commented source.
        /// </summary>
        private void For(ForStatement statement, StringBuilder output, int depth)
        {
            (string name, Expression init) = statement.Init switch
            {
                VariableDeclaration { Declarations.Count: 1 } declaration
                    when declaration.Declarations[0] is { Id: Identifier id, Init: { } value } => (id.Name, value),
                AssignmentExpression { Operator: Operator.Assignment, Left: Identifier target, Right: var right } => (target.Name, right),
                _ => throw No(),
            };
            Ex start = Value(init);
            if (!start.IsNumber) throw No();
            string variable = VariableName(name);
            // The kind is recorded before the test is translated, so the test and body can
            // reference the variable through Known.
            _vars[variable] = start.Kind;
            string test = statement.Test is { } condition ? Condition(condition) : throw No();
            string step = statement.Update switch
            {
                UpdateExpression { Argument: Identifier target } update when target.Name == name
                    => $"{variable} = {variable} {(update.Operator == Operator.Increment ? "+" : "-")} 1",
                AssignmentExpression { Left: Identifier target } assignment when target.Name == name
                    => StepAssignment(variable, assignment),
                _ => throw No(),
            };
            Line(output, depth, $"for ({variable} = {start.Code}; {test}; {step}) {{");
            Body(statement.Body, output, depth + 1);
            Line(output, depth, "}");
        }

        /// <summary>
        /// Handles =, += and -= with a numeric step. Wrap puts parentheses around a step that is
        /// not a bare token, so "i -= -1" gives "i = i - (-1)".
        /// </summary>
        private string StepAssignment(string variable, AssignmentExpression assignment)
        {
            Ex step = Value(assignment.Right);
            if (!step.IsNumber) throw No();
            return assignment.Operator switch
            {
                Operator.Assignment => variable + " = " + step.Code,
                Operator.AdditionAssignment => $"{variable} = {variable} + {Wrap(step)}",
                Operator.SubtractionAssignment => $"{variable} = {variable} - {Wrap(step)}",
                _ => throw No(),
            };
        }

        /// <summary>
        /// Only assignments, ++/--, calls, new expressions and parenthesised expressions are valid
        /// statements here; anything else falls back.
        /// </summary>
        private void ExpressionStatement(Expression expression, StringBuilder output, int depth)
        {
            switch (expression)
            {
                case AssignmentExpression { Left: Identifier target } assignment:
                    CompoundAssign(target.Name, assignment, output, depth);
                    return;
                case AssignmentExpression { Left: MemberExpression member } assignment:
                    // Compound assignment to a member, such as w.Alpha += 10, is rejected.
                    if (assignment.Operator != Operator.Assignment) throw No();
                    // Finds the "x.TopMost = !x.TopMost" toggle by comparing the source text of
                    // both objects with whitespace removed, and emits one toggle call instead of a
                    // read and a write.
                    if (member.Property is Identifier { Name: "TopMost" }
                        && assignment.Right is UnaryExpression
                        {
                            Operator: Operator.LogicalNot,
                            Argument: MemberExpression { Property: Identifier { Name: "TopMost" } } toggled,
                        }
                        && SameSource(toggled.Object, member.Object))
                    {
                        Line(output, depth, "WindowToggleTopmost(" + ToWindow(Value(member.Object)) + ");");
                        return;
                    }
                    // An assignment to a member of a display-text settings variable sets that part
                    // variable rather than a window property.
                    if (member is { Computed: false, Object: Identifier owner, Property: Identifier property }
                        && _composites.TryGetValue(owner.Name, out Ex? info) && info.Kind == K.Info)
                    {
                        foreach (string line in SetDisplayTextProperty(info, property.Name, assignment.Right))
                            Line(output, depth, line);
                        return;
                    }
                    foreach (string line in SetMember(member, Value(assignment.Right)))
                        Line(output, depth, line);
                    return;
                case UpdateExpression { Argument: Identifier counter } update:
                    // ++ and -- need a variable already known as Int or Real.
                    string name = Known(counter.Name, K.Int, K.Real);
                    Line(output, depth, $"{name} = {name} {(update.Operator == Operator.Increment ? "+" : "-")} 1;");
                    return;
                case CallExpression or NewExpression or ParenthesizedExpression:
                    // With statementPosition set, Void calls are allowed. Pre lines come first,
                    // and DoAll results have empty Code, so no stray ";" line is written.
                    Ex value = Value(expression, true);
                    foreach (string line in value.Pre ?? [])
                        Line(output, depth, line);
                    if (value.Code.Length > 0)
                        Line(output, depth, value.Code + ";");
                    return;
                default:
                    throw No();
            }
        }

        /// <summary>
        /// A purely textual test: "action.Window" and "action . Window" count as equal, and nothing
        /// is evaluated.
        /// </summary>
        private bool SameSource(Node first, Node second)
        {
            string Compact(Node node) => string.Concat(_source[node.Start..node.End].Where(c => !char.IsWhiteSpace(c)));
            return Compact(first) == Compact(second);
        }

        /// <summary>
        /// A plain "=" goes to Assign. A compound operator becomes the matching binary operation on
        /// the existing variable, which must already have a kind. For example, with x an Int, "x /=
        /// 2" gives "x = (x * 1.0) / 2;" and x becomes Real.
        /// </summary>
        private void CompoundAssign(string name, AssignmentExpression assignment, StringBuilder output, int depth)
        {
            if (assignment.Operator == Operator.Assignment)
            {
                Assign(name, assignment.Right, output, depth);
                return;
            }
            Operator op = assignment.Operator switch
            {
                Operator.AdditionAssignment => Operator.Addition,
                Operator.SubtractionAssignment => Operator.Subtraction,
                Operator.MultiplicationAssignment => Operator.Multiplication,
                Operator.DivisionAssignment => Operator.Division,
                _ => throw No(),
            };
            string variable = VariableName(name);
            if (!_vars.TryGetValue(variable, out K kind)) throw No();
            Ex result = Binary(op, new Ex(variable, kind, true), Value(assignment.Right));
            Line(output, depth, variable + " = " + result.Code + ";");
            _vars[variable] = result.Kind;
        }

        /// <summary>
        /// Stores scalars in one variable and composites in per-part variables. The kind recorded
        /// here is what later references through Identifier and Known rely on.
        /// </summary>
        private void Assign(string name, Expression value, StringBuilder output, int depth)
        {
            string variable = VariableName(name);
            // A ?: value is written as an if/else that assigns each branch. Both branches must be
            // scalar, and the resulting kind is their Merge, so Int and Real give Real.
            if (value is ConditionalExpression conditional)
            {
                string test = Condition(conditional.Test);
                Ex whenTrue = Value(conditional.Consequent);
                Ex whenFalse = Value(conditional.Alternate);
                if (!Scalar(whenTrue.Kind) || !Scalar(whenFalse.Kind)) throw No();
                Line(output, depth, "if (" + test + ") {");
                Line(output, depth + 1, variable + " = " + whenTrue.Code + ";");
                Line(output, depth, "} else {");
                Line(output, depth + 1, variable + " = " + whenFalse.Code + ";");
                Line(output, depth, "}");
                _vars[variable] = Merge(whenTrue.Kind, whenFalse.Kind);
                return;
            }
            Ex result = Value(value);
            // A display-text settings value emits no code of its own; only the parts the source
            // assigns later are declared, with table defaults.
            if (result.Kind == K.Info)
            {
                _composites[variable] = result with { Parts = InitDisplayTextInfo(variable, output, depth), Pure = true };
                return;
            }
            // Points, rectangles and fonts are split into variables named after the source name.
            // For example "p = action.Start" gives "p_X = ContextGetPointX(0);" and "p_Y =
            // ContextGetPointY(0);". The stored composite is marked pure because later reads only
            // touch these variables.
            if (result.Kind is K.Point or K.Rect or K.Font)
            {
                Dictionary<string, string> parts = [];
                foreach ((string part, string code) in result.Parts!)
                {
                    string partVariable = variable + "_" + part;
                    Line(output, depth, partVariable + " = " + code + ";");
                    _vars[partVariable] = PartKind(part);
                    parts[part] = partVariable;
                }
                _composites[variable] = result with { Parts = parts, Pure = true };
                return;
            }
            if (!Scalar(result.Kind)) throw No();
            Line(output, depth, variable + " = " + result.Code + ";");
            // Reassigning keeps a combined kind, so Int then Real gives Real and Text then Int
            // gives Unknown. The composite entry is removed so Identifier no longer resolves this
            // name to an earlier point or rectangle.
            _vars[variable] = _vars.TryGetValue(variable, out K previous) ? Merge(previous, result.Kind) : result.Kind;
            _composites.Remove(variable);
        }

        /// <summary>
        /// For example Merge(Int, Int) is Int, Merge(Int, Real) is Real, and Merge(Text, Bool) is
        /// Unknown.
        /// </summary>
        private static K Merge(K first, K second) =>
            first == second ? first
            : (first is K.Int or K.Real) && (second is K.Int or K.Real) ? K.Real
            : K.Unknown;

        private static bool Scalar(K kind) => kind is K.Unknown or K.Bool or K.Int or K.Real or K.Text or K.Window;

        /// <summary>
        /// Family is text and Bold and Italic are booleans; every other part name, such as X, Y,
        /// Width, Height or Size, is an integer.
        /// </summary>
        private static K PartKind(string part) => part switch
        {
            "Family" => K.Text,
            "Bold" or "Italic" => K.Bool,
            _ => K.Int,
        };

        /// <summary>
        /// Statements of declared parts. Only members assigned somewhere in the
        /// source are initialized: a property never assigned supplies no
        /// statement at all, and the setter rejects a part that was not
        /// initialized.
        /// </summary>
        private Dictionary<string, string> InitDisplayTextInfo(string name, StringBuilder output, int depth)
        {
            // Each declared part starts at its table default; for example a source that assigns
            // "info.Opacity" gets "info_Opacity = 0.75;" at the point of construction.
            Dictionary<string, string> parts = [];
            foreach (var (property, suffix, kind, expression) in DisplayTextProperties)
            {
                if (!_assigned.Contains((name, property))) continue;
                string variable = name + '_' + suffix;
                Line(output, depth, variable + " = " + expression + ";");
                _vars[variable] = kind;
                parts[suffix] = variable;
            }

            return parts;
        }

        /// <summary>
        /// Converts the assigned value to the part's type and assigns the part variable. Part
        /// throws when the part was never declared, that is, when the assignment regex did not find
        /// that object and member, and the statement then falls back. A font assignment writes all
        /// four font parts from a Font value.
        /// </summary>
        private IEnumerable<string> SetDisplayTextProperty(Ex info, string property, Expression raw)
        {
            string Part(string suffix) => info.Parts!.TryGetValue(suffix, out string? part) ? part : throw No();
            switch (property)
            {
                // Not supported by the indicator; ignored.
                case "ClipToWorkingArea" or "FadeSteps":
                    return [];
                case "Title" or "Message":
                    return [Part(property) + " = " + ToText(Value(raw)) + ";"];
                case "Padding" or "Duration":
                    return [Part(property) + " = " + ToInt(Value(raw)) + ";"];
                case "Opacity":
                    return [Part(property) + " = " + ToReal(Value(raw)) + ";"];
                case "UsePrimaryScreen":
                    return [Part(property) + " = " + ToBool(Value(raw)) + ";"];
                case "Location":
                    return [Part(property) + " = " + DisplayTextLocation(raw) + ";"];
                case "ForeColor" or "BackColor":
                    return [Part(property) + " = " + DisplayTextColor(raw) + ";"];
                case "MessageAlignment" or "TitleAlignment":
                    return [Part(property) + " = " + DisplayTextAlignment(raw) + ";"];
                case "TitleFont" or "MessageFont":
                    Ex font = Value(raw);
                    if (font.Kind != K.Font) throw No();
                    return new[] { "Family", "Size", "Bold", "Italic" }.Select(p =>
                        Part(property + '_' + p) + " = " + font.Parts![p] + ";").ToList();
                default:
                    throw No();
            }
        }

        /// <summary>
        /// A literal "x,y" coordinate pair stays text with its spaces removed, so "10, 20" gives
        /// "\"10,20\"". Named positions match case-insensitively, and any other literal maps to
        /// Location.MiddleCenter. A computed location must be Text and its source must contain a
        /// quoted comma literal.
        /// </summary>
        private string DisplayTextLocation(Expression raw)
        {
            if (raw is StringLiteral { Value: var text })
            {
                string trimmed = text.Trim();
                if (Regex.IsMatch(trimmed, @"^-?\d+\s*,\s*-?\d+$"))
                    return TextLiteral(trimmed.Replace(" ", string.Empty));
                return trimmed.ToLowerInvariant() switch
                {
                    "topleft" => "Location.TopLeft",
                    "top" => "Location.TopCenter",
                    "topright" => "Location.TopRight",
                    "right" => "Location.MiddleRight",
                    "bottomright" => "Location.BottomRight",
                    "bottom" => "Location.BottomCenter",
                    "bottomleft" => "Location.BottomLeft",
                    "left" => "Location.MiddleLeft",
                    _ => "Location.MiddleCenter",
                };
            }
            // A computed location is accepted only as text joined with a comma literal.
            Ex location = Value(raw);
            string source = _source[raw.Start..raw.End];
            // Since && binds tighter than ||, this throws when the value is not Text or when the
            // source holds neither a single-quoted nor a double-quoted comma literal.
            if (location.Kind != K.Text || !source.Contains("','") && !source.Contains("\",\""))
                throw No();
            return location.Code;
        }

        /// <summary>
        /// Accepts only literals. "#RRGGBB" and "#AARRGGBB" are kept as written. An "r,g,b" triple
        /// needs three unsigned integers of at most 255 and is rejoined without spaces, so "255, 0,
        /// 0" gives "\"255,0,0\"". Otherwise a known System.Drawing color name becomes "#RRGGBB",
        /// for example "Red" gives "#FF0000".
        /// </summary>
        private static string DisplayTextColor(Expression raw)
        {
            if (raw is not StringLiteral { Value: var value }) throw No();
            string trimmed = value.Trim();
            if (Regex.IsMatch(trimmed, "^#([0-9A-Fa-f]{6}|[0-9A-Fa-f]{8})$"))
                return TextLiteral(trimmed);
            if (trimmed.Contains(','))
            {
                string[] parts = [.. trimmed.Split(',').Select(p => p.Trim())];
                if (parts.Length != 3 || !parts.All(p => int.TryParse(p, NumberStyles.None,
                        CultureInfo.InvariantCulture, out int n) && n <= 255))
                    throw No();
                return TextLiteral(string.Join(",", parts));
            }
            System.Drawing.Color color = System.Drawing.Color.FromName(trimmed);
            if (!color.IsKnownColor) throw No();
            return TextLiteral("#" + color.R.ToString("X2", CultureInfo.InvariantCulture)
                + color.G.ToString("X2", CultureInfo.InvariantCulture)
                + color.B.ToString("X2", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Only "left" and "right" are recognised, ignoring case and surrounding spaces; every
        /// other literal centres the text.
        /// </summary>
        private static string DisplayTextAlignment(Expression raw)
        {
            if (raw is not StringLiteral { Value: var value }) throw No();
            return value.Trim().ToLowerInvariant() switch
            {
                "left" => "TextAlign.Left",
                "right" => "TextAlign.Right",
                _ => "TextAlign.Center",
            };
        }

        /// <summary>
        /// Builds the comma-separated arguments in table order, using a declared part variable
        /// where there is one and the table default otherwise.
        /// </summary>
        private static string DisplayTextArguments(Ex info) =>
            string.Join(", ", DisplayTextProperties.Select(p => info.Parts!.TryGetValue(p.Suffix, out string? part)
                ? part : p.Default));

        /// <summary>
        /// A shown message's handle is kept in storage under DisplayTextKey. DisplayText closes the
        /// stored message, then stores the handle of a newly shown one. DisplayTextUpdate updates
        /// through the stored handle, and DisplayTextClose closes it. The one-argument forms need
        /// an identifier that names a settings composite.
        /// </summary>
        private Ex DisplayTextCall(string method, List<Expression> args)
        {
            string key = TextLiteral(DisplayTextKey);
            string close = "UICloseDisplayMessage(StorageGetValue(" + key + "))";
            switch (method, args.Count)
            {
                case ("DisplayTextClose", 0):
                    return Do(close);
                case ("DisplayText" or "DisplayTextUpdate", 1):
                    if (args[0] is not Identifier { Name: var name }
                        || !_composites.TryGetValue(name, out Ex? info) || info.Kind != K.Info)
                        throw No();
                    return method == "DisplayTextUpdate"
                        ? Do($"UIUpdateDisplayMessage(StorageGetValue({key}), {DisplayTextArguments(info)})")
                        : DoAll(close, $"StorageSetValue({key}, UIShowDisplayMessage({DisplayTextArguments(info)}))");
                // The seven-argument form reads the point, title, message, duration, back color
                // and fore color from the first six arguments. The seventh counts only as a
                // numeric string literal, else 1; for example "0.8" gives Real 0.8 and "1" gives
                // Int 1. The location is built at run time as "x,y" text, and all other settings
                // use defaults.
                case ("DisplayText", 7):
                    (string x, string y) = ToPoint(Value(args[0]));
                    double opacity = args[6] is StringLiteral { Value: var zoom }
                        && double.TryParse(zoom, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed)
                        ? parsed : 1d;
                    Ex shown = new(string.Empty, K.Info, true, new Dictionary<string, string>
                    {
                        ["Title"] = ToText(Value(args[1])),
                        ["Message"] = ToText(Value(args[2])),
                        ["Duration"] = ToInt(Value(args[3])),
                        ["Opacity"] = NumberLiteral(opacity).Code,
                        ["Location"] = $"StringFormat(\"{{0}},{{1}}\", {x}, {y})",
                        ["BackColor"] = DisplayTextColor(args[4]),
                        ["ForeColor"] = DisplayTextColor(args[5]),
                    });
                    return DoAll(close, $"StorageSetValue({key}, UIShowDisplayMessage({DisplayTextArguments(shown)}))");
                default:
                    throw No();
            }
        }

        /// <summary>
        /// Walks string literals joined with +, ignoring case and surrounding spaces, so "Bold" +
        /// "Italic" gives (true, true). "oblique" counts as italic. Empty, "normal", "regular" and
        /// "style" add nothing, and any other word or a non-literal throws.
        /// </summary>
        private static (bool Bold, bool Italic) FontStyle(Expression style)
        {
            bool bold = false, italic = false;
            void Flags(Expression node)
            {
                if (node is BinaryExpression { Operator: Operator.Addition } combined) { Flags(combined.Left); Flags(combined.Right); return; }
                switch (node is StringLiteral { Value: var name } ? name.Trim().ToLowerInvariant() : throw No())
                {
                    case "bold": bold = true; return;
                    case "italic":
                    case "oblique": italic = true; return;
                    case "":
                    case "normal":
                    case "regular":
                    case "style": return;
                    default: throw No();
                }
            }
            Flags(style);
            return (bold, italic);
        }

        /// <summary>
        /// The counter is shared by the whole emitter and grows before use, so successive calls
        /// with "t" give "t_1", then "t_2".
        /// </summary>
        private string Temp(string stem) => stem + '_' + (++_temp).ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// Names must start with an ASCII letter or underscore and continue with ASCII letters,
        /// digits or underscores, and must not be reserved. "$x", "é" or "if" throw, so the
        /// statement falls back.
        /// </summary>
        private static string VariableName(string name)
        {
            if (name.Length == 0 || Reserved.Contains(name) || !(char.IsAsciiLetter(name[0]) || name[0] == '_')
                || !name.All(c => char.IsAsciiLetterOrDigit(c) || c == '_')) throw No();
            return name;
        }
        /// <summary>
        /// The name must already have a recorded kind; with no kinds given any kind passes,
        /// otherwise the kind must be one of those listed.
        /// </summary>
        private string Known(string name, params K[] kinds)
        {
            string variable = VariableName(name);
            return _vars.TryGetValue(variable, out K kind) && (kinds.Length == 0 || kinds.Contains(kind))
                ? variable : throw No();
        }

        /// <summary>
        /// Any value except points, rectangles, null and Void can serve as a condition; Truthy,
        /// Text and Unknown pass as they are.
        /// </summary>
        private string Condition(Expression expression)
        {
            Ex value = Value(expression);
            return value.Kind is K.Point or K.Rect or K.Null or K.Void ? throw No() : value.Code;
        }

        /// <summary>
        /// Restores only _vars on failure and swallows the exception; _composites and the temp
        /// counter are left as they are.
        /// </summary>
        private bool TryCondition(Expression expression, out string code)
        {
            Dictionary<string, K> variables = new(_vars, StringComparer.Ordinal);
            try { code = Condition(expression); return true; }
            catch (UntranslatableException)
            {
                _vars = variables;
                code = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Central dispatch from syntax node to Ex. Parentheses pass statementPosition through, so
        /// "(f());" still accepts a Void call. Any node type not listed throws.
        /// </summary>
        private Ex Value(Expression expression, bool statementPosition = false)
        {
            Ex value = expression switch
            {
                ParenthesizedExpression inner => Value(inner.Expression, statementPosition),
                StringLiteral { Value: var text } => new(TextLiteral(text), K.Text, true),
                NumericLiteral { Value: var number } => NumberLiteral(number),
                BooleanLiteral { Value: var flag } => new(flag ? "true" : "false", K.Bool, true),
                NullLiteral => new("null", K.Null, true),
                TemplateLiteral template => Template(template),
                Identifier id => Identifier(id),
                MemberExpression member => Member(member),
                CallExpression call => Call(call),
                NewExpression creation => New(creation),
                LogicalExpression logical => Logical(logical),
                BinaryExpression binary => Binary(binary.Operator, Value(binary.Left), Value(binary.Right)),
                UnaryExpression { Operator: Operator.LogicalNot } unary => Not(Value(unary.Argument)),
                UnaryExpression { Operator: Operator.UnaryNegation } unary => Negate(Value(unary.Argument)),
                _ => throw No(),
            };
            return value.Kind == K.Void && !statementPosition ? throw No() : value;
        }

        /// <summary>
        /// A composite with this name takes precedence over a scalar variable; otherwise the name
        /// must already be known.
        /// </summary>
        private Ex Identifier(Identifier id)
        {
            if (_composites.TryGetValue(id.Name, out Ex? composite)) return composite;
            string variable = Known(id.Name);
            return new Ex(variable, _vars[variable], true);
        }

        /// <summary>
        /// The right operand must be pure, and points, rectangles and null are refused on either
        /// side. The result is Bool only when both sides are Bool, otherwise Truthy, which
        /// Comparable later refuses in equality tests. Purity comes from the left side.
        /// </summary>
        private Ex Logical(LogicalExpression logical)
        {
            if (logical.Operator is not (Operator.LogicalOr or Operator.LogicalAnd)) throw No();
            Ex left = Value(logical.Left);
            Ex right = Value(logical.Right);
            if (!right.Pure || left.Kind is K.Point or K.Rect or K.Null || right.Kind is K.Point or K.Rect or K.Null)
                throw No();
            string op = logical.Operator == Operator.LogicalAnd ? "&&" : "||";
            K kind = left.Kind == K.Bool && right.Kind == K.Bool ? K.Bool : K.Truthy;
            return new Ex($"{Wrap(left)} {op} {Wrap(right)}", kind, left.Pure);
        }

        private static Ex Not(Ex value) =>
            value.Kind is K.Point or K.Rect or K.Null or K.Void
                ? throw No()
                : new Ex("!" + Wrap(value), K.Bool, value.Pure);

        private static Ex Negate(Ex value) =>
            value.IsNumber ? new Ex("-" + Wrap(value), value.Kind, value.Pure) : throw No();

        /// <summary>
        /// Addition with a Text operand formats the other side, so "n: " + 5 gives "\"n: \" +
        /// StringFormat(\"{0}\", 5, \"\")". Division is always Real, and an Int left side is
        /// multiplied by 1.0, so 7 / 2 gives "(7 * 1.0) / 2". A comparison with null becomes
        /// negation: "w == null" gives "!w" and "w != null" gives "!!w".
        /// </summary>
        private static Ex Binary(Operator op, Ex left, Ex right)
        {
            bool pure = left.Pure && right.Pure;
            switch (op)
            {
                case Operator.Addition when left.Kind == K.Text || right.Kind == K.Text:
                    return new Ex(ToText(left) + " + " + ToText(right), K.Text, pure);
                case Operator.Addition or Operator.Subtraction or Operator.Multiplication:
                    K kind = Arithmetic(left, right);
                    string symbol = op switch { Operator.Addition => "+", Operator.Subtraction => "-", _ => "*" };
                    return new Ex($"{Wrap(left)} {symbol} {Wrap(right)}", kind, pure);
                case Operator.Division:
                    Arithmetic(left, right);
                    return new Ex((left.Kind == K.Int ? "(" + Wrap(left) + " * 1.0)" : Wrap(left)) + " / " + Wrap(right), K.Real, pure);
                case Operator.Remainder:
                    return new Ex($"MathMod({left.Code}, {right.Code})", Arithmetic(left, right), pure);
                case Operator.Equality or Operator.Inequality or Operator.StrictEquality or Operator.StrictInequality:
                    bool equal = op is Operator.Equality or Operator.StrictEquality;
                    if (left.Kind == K.Null || right.Kind == K.Null)
                    {
                        Ex other = left.Kind == K.Null ? right : left;
                        if (other.Kind is not (K.Unknown or K.Window)) throw No();
                        return new Ex(equal ? "!" + Wrap(other) : "!!" + Wrap(other), K.Bool, other.Pure);
                    }
                    Comparable(left, right);
                    return new Ex($"{Wrap(left)} {(equal ? "==" : "!=")} {Wrap(right)}", K.Bool, pure);
                case Operator.LessThan or Operator.LessThanOrEqual or Operator.GreaterThan or Operator.GreaterThanOrEqual:
                    if (!(left.IsNumber && right.IsNumber) && !(left.Kind == K.Text && right.Kind == K.Text))
                        throw No();
                    string comparison = op switch
                    {
                        Operator.LessThan => "<",
                        Operator.LessThanOrEqual => "<=",
                        Operator.GreaterThan => ">",
                        _ => ">=",
                    };
                    return new Ex($"{Wrap(left)} {comparison} {Wrap(right)}", K.Bool, pure);
                default:
                    throw No();
            }
        }

        /// <summary>
        /// Both operands must be numeric; the result is Int only when both are Int, so Int + Real
        /// gives Real.
        /// </summary>
        private static K Arithmetic(Ex left, Ex right)
        {
            if (!left.IsNumber || !right.IsNumber) throw No();
            return left.Kind == K.Int && right.Kind == K.Int ? K.Int : K.Real;
        }

        /// <summary>
        /// Allows number with number, equal kinds, or Unknown with any scalar; points, rectangles
        /// and Truthy values always throw.
        /// </summary>
        private static void Comparable(Ex left, Ex right)
        {
            bool comparable = (left.IsNumber && right.IsNumber)
                || left.Kind == right.Kind
                || (left.Kind == K.Unknown && Scalar(right.Kind))
                || (right.Kind == K.Unknown && Scalar(left.Kind));
            if (!comparable || left.Kind is K.Point or K.Rect or K.Truthy || right.Kind is K.Point or K.Rect or K.Truthy)
                throw No();
        }

        /// <summary>
        /// Leaves code unwrapped when it is made only of ASCII letters, digits, quotes, dots and
        /// underscores, or when it is one call spanning the whole text. So "x" stays as it is,
        /// while "a + b" and "\"a b\"" get parentheses.
        /// </summary>
        private static string Wrap(Ex ex) =>
            ex.Code.All(c => char.IsAsciiLetterOrDigit(c) || c is '"' or '.' or '_') || IsCall(ex.Code)
                ? ex.Code : "(" + ex.Code + ")";

        /// <summary>
        /// The text before the first '(' must look like a dotted name, and the first parenthesis
        /// must close at the last character. Quote state with backslash escapes is tracked, so
        /// parentheses inside string literals are ignored. "F(\")\")" passes; "F(a) + G(b)" fails
        /// because the first call closes early.
        /// </summary>
        private static bool IsCall(string code)
        {
            int open = code.IndexOf('(');
            if (open <= 0 || !code.EndsWith(')') || !code[..open].All(c => char.IsAsciiLetterOrDigit(c) || c is '.' or '_'))
                return false;
            int depth = 0;
            bool quoted = false;
            for (int i = open; i < code.Length; i++)
            {
                char ch = code[i];
                if (quoted)
                {
                    if (ch == '\\') i++;
                    else if (ch == '"') quoted = false;
                }
                else if (ch == '"') quoted = true;
                else if (ch == '(') depth++;
                else if (ch == ')' && --depth == 0 && i != code.Length - 1) return false;
            }
            return depth == 0;
        }

        /// <summary>
        /// Numbers, booleans and Unknown values are converted at run time through StringFormat; any
        /// other non-text kind throws.
        /// </summary>
        private static string ToText(Ex ex) => ex.Kind switch
        {
            K.Unknown or K.Bool or K.Int or K.Real => "StringFormat(\"{0}\", " + ex.Code + ", \"\")",
            K.Text => ex.Code,
            _ => throw No(),
        };

        /// <summary>
        /// A Real is rounded at run time through MathRound; non-numeric values throw.
        /// </summary>
        private static string ToInt(Ex ex) => ex.Kind switch
        {
            K.Int => ex.Code,
            K.Real => "MathRound(" + ex.Code + ")",
            _ => throw No(),
        };

        private static string ToReal(Ex ex) => ex.IsNumber ? ex.Code : throw No();

        private static string ToBool(Ex ex) => ex.Kind == K.Bool ? ex.Code : throw No();

        private static string ToWindow(Ex ex) => ex.Kind == K.Window ? ex.Code : throw No();

        /// <summary>
        /// Reads the X and Y parts of a point; any other kind throws.
        /// </summary>
        private static (string X, string Y) ToPoint(Ex ex) =>
            ex.Kind == K.Point ? (ex.Parts!["X"], ex.Parts["Y"]) : throw No();

        /// <summary>
        /// CRLF is folded to LF first, so it becomes one "\\n". Tab, LF and CR are escaped, any
        /// other control character throws, and quote and backslash are escaped. For example a"b
        /// gives "\"a\\\"b\"".
        /// </summary>
        private static string TextLiteral(string value)
        {
            StringBuilder literal = new("\"");
            foreach (char c in value.Replace("\r\n", "\n"))
            {
                literal.Append(c switch
                {
                    '\t' => "\\t",
                    '\n' => "\\n",
                    '\r' => "\\r",
                    < ' ' => throw No(),
                    '"' => "\\\"",
                    '\\' => "\\\\",
                    _ => c.ToString(),
                });
            }
            return literal.Append('"').ToString();
        }

        /// <summary>
        /// Whole numbers under 9e15 in magnitude print as integers, so 3.0 gives Int "3". That
        /// bound stays below 2^53, which makes the cast to long exact. Other values use round-trip
        /// formatting and are Real. A leading "." gets a "0" prefix, and exponent forms such as
        /// 1E-07 throw, as do NaN and infinity.
        /// </summary>
        private static Ex NumberLiteral(double value)
        {
            if (double.IsNaN(value) || double.IsInfinity(value)) throw No();
            if (Math.Floor(value) == value && Math.Abs(value) < 9e15)
                return new Ex(((long)value).ToString(CultureInfo.InvariantCulture), K.Int, true);
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            if (text.Contains('E') || text.Contains('e')) throw No();
            if (text.StartsWith('.')) text = "0" + text;
            return new Ex(text, K.Real, true);
        }

        /// <summary>
        /// Computed access such as a[b] throws. The roots action, vk and MouseButtons are
        /// recognised only when no variable or composite has that name. Every other member is
        /// resolved by the object's kind: point or rectangle parts, window properties, or text
        /// length.
        /// </summary>
        private Ex Member(MemberExpression member)
        {
            if (member is not { Computed: false, Property: Identifier { Name: var name } }) throw No();
            if (member.Object is Identifier { Name: var root } && !_vars.ContainsKey(root) && !_composites.ContainsKey(root))
            {
                switch (root)
                {
                    case "action":
                        return ActionValue(name);
                    case "vk":
                        return SpVirtualKeys.Code(name) is int key
                            ? new Ex(key.ToString(CultureInfo.InvariantCulture), K.Int, true)
                            : throw No();
                    case "MouseButtons":
                        return MouseButtonConstant(name);
                }
            }
            Ex target = Value(member.Object);
            switch (target.Kind)
            {
                case K.Point or K.Rect:
                    return Part(target, name);
                case K.Window:
                    return WindowProperty(target, name);
                case K.Text when name is "length" or "Length":
                    return new Ex("StringGetLength(" + target.Code + ")", K.Int, target.Pure);
                default:
                    throw No();
            }
        }

        /// <summary>
        /// X and Left, and Y and Top, are aliases. Right and Bottom are sums built as
        /// unparenthesised text, such as "ContextGetBoundingBoxX() + ContextGetBoundingBoxWidth()",
        /// and Wrap adds parentheses when they are embedded. A rectangle's Location becomes a
        /// point. A missing part throws, so the width-and-height-only Size rectangle has no Left.
        /// </summary>
        private static Ex Part(Ex composite, string name)
        {
            IReadOnlyDictionary<string, string> parts = composite.Parts!;
            string Get(string part) => parts.TryGetValue(part, out string? code) ? code : throw No();
            return name switch
            {
                "Left" or "X" => new Ex(Get("X"), K.Int, composite.Pure),
                "Top" or "Y" => new Ex(Get("Y"), K.Int, composite.Pure),
                "Width" or "Height" => new Ex(Get(name), K.Int, composite.Pure),
                "Right" => new Ex(Get("X") + " + " + Get("Width"), K.Int, composite.Pure),
                "Bottom" => new Ex(Get("Y") + " + " + Get("Height"), K.Int, composite.Pure),
                "Location" when composite.Kind == K.Rect => Point(Get("X"), Get("Y"), composite.Pure),
                _ => throw No(),
            };
        }

        /// <summary>
        /// Start reads gesture point 0 and End reads the last point at index count - 1; Bounds
        /// reads the gesture's bounding box.
        /// </summary>
        private static Ex ActionValue(string name) => name switch
        {
            "Window" => new Ex("ContextGetWindow()", K.Window, true),
            "Control" => new Ex("ContextGetControl()", K.Window, true),
            "GestureName" => new Ex("ContextGetGestureName()", K.Text, true),
            "ActionName" => new Ex("ContextGetActionName()", K.Text, true),
            "ApplicationName" => new Ex("ContextGetApplicationName()", K.Text, true),
            "Start" => Point("ContextGetPointX(0)", "ContextGetPointY(0)"),
            "End" => Point("ContextGetPointX(ContextGetPointCount() - 1)", "ContextGetPointY(ContextGetPointCount() - 1)"),
            "Bounds" => Rect("ContextGetBoundingBoxX()", "ContextGetBoundingBoxY()",
                "ContextGetBoundingBoxWidth()", "ContextGetBoundingBoxHeight()"),
            _ => throw No(),
        };

        /// <summary>
        /// XButton1 and XButton2 map to X1 and X2; any other name throws.
        /// </summary>
        private static Ex MouseButtonConstant(string name) => name switch
        {
            "Left" => new Ex("MouseButton.Left", K.Int, true),
            "Right" => new Ex("MouseButton.Right", K.Int, true),
            "Middle" => new Ex("MouseButton.Middle", K.Int, true),
            "XButton1" => new Ex("MouseButton.X1", K.Int, true),
            "XButton2" => new Ex("MouseButton.X2", K.Int, true),
            _ => throw No(),
        };

        /// <summary>
        /// Each property is a call on the window's code. Composites repeat that code in every part,
        /// so the window expression is evaluated again for each part that is read. Size is a
        /// rectangle with only Width and Height parts.
        /// </summary>
        private static Ex WindowProperty(Ex window, string name)
        {
            string code = window.Code;
            bool pure = window.Pure;
            return name switch
            {
                "Title" or "Text" => new Ex("WindowGetTitle(" + code + ")", K.Text, pure),
                "ClassName" => new Ex("WindowGetClassName(" + code + ")", K.Text, pure),
                "ExecutableName" => new Ex("WindowGetExecutableName(" + code + ")", K.Text, pure),
                "ExecutablePath" => new Ex("WindowGetExecutableFolder(" + code + ")", K.Text, pure),
                "Maximized" => new Ex("WindowIsMaximized(" + code + ")", K.Bool, pure),
                "Minimized" => new Ex("WindowIsMinimized(" + code + ")", K.Bool, pure),
                "Visible" => new Ex("WindowIsVisible(" + code + ")", K.Bool, pure),
                "Enabled" => new Ex("WindowIsEnabled(" + code + ")", K.Bool, pure),
                "Alpha" => new Ex("WindowGetAlpha(" + code + ")", K.Int, pure),
                "Parent" => new Ex("WindowGetParent(" + code + ")", K.Window, pure),
                "RootWindow" => new Ex("WindowGetRoot(" + code + ")", K.Window, pure),
                "FirstMoveableParent" => new Ex("WindowGetMovableAncestor(" + code + ")", K.Window, pure),
                "Location" => Point("WindowGetX(" + code + ")", "WindowGetY(" + code + ")", pure),
                "Rectangle" => Rect("WindowGetX(" + code + ")", "WindowGetY(" + code + ")",
                    "WindowGetWidth(" + code + ")", "WindowGetHeight(" + code + ")", pure),
                "Size" => new Ex(string.Empty, K.Rect, pure, new Dictionary<string, string>
                {
                    ["Width"] = "WindowGetWidth(" + code + ")",
                    ["Height"] = "WindowGetHeight(" + code + ")",
                }),
                _ => throw No(),
            };
        }

        /// <summary>
        /// The object must be a Window. Visible accepts only the literal text true or false,
        /// checked on the emitted code. Location needs a point, and Size needs a value with Width
        /// and Height parts.
        /// </summary>
        private IEnumerable<string> SetMember(MemberExpression member, Ex value)
        {
            if (member is not { Computed: false, Property: Identifier { Name: var name } }) throw No();
            string window = ToWindow(Value(member.Object));
            switch (name)
            {
                case "TopMost":
                    return [$"WindowSetTopmost({window}, {ToBool(value)});"];
                case "Alpha":
                    return [$"WindowSetAlpha({window}, {ToInt(value)});"];
                case "Title" or "Text":
                    return [$"WindowSetTitle({window}, {ToText(value)});"];
                case "Enabled":
                    return [$"WindowSetEnabled({window}, {ToBool(value)});"];
                case "Visible" when value.Code == "true":
                    return ["WindowShow(" + window + ");"];
                case "Visible" when value.Code == "false":
                    return ["WindowHide(" + window + ");"];
                case "Location":
                    return [$"WindowMoveTo({window}, {ToPoint(value).X}, {ToPoint(value).Y});"];
                case "Size" when value.Kind == K.Rect && value.Parts!.TryGetValue("Width", out string? width)
                    && value.Parts.TryGetValue("Height", out string? height):
                    return [$"WindowResizeTo({window}, {width}, {height});"];
                default:
                    throw No();
            }
        }

        /// <summary>
        /// A single Void statement whose code becomes one line.
        /// </summary>
        private static Ex Do(string code) => new(code, K.Void, false);

        /// <summary>
        /// Several Void statements carried in Pre, each given its ';' here; the empty Code keeps
        /// ExpressionStatement from adding another line.
        /// </summary>
        private static Ex DoAll(params string[] lines) =>
            new(string.Empty, K.Void, false, null, lines.Select(l => l + ";").ToList());

        /// <summary>
        /// Zero-argument window methods; any other arity throws. IsValid is the only one that
        /// yields a value, "!!w", as a pure Bool.
        /// </summary>
        private static Ex WindowMethod(string window, string name, List<Ex> args) => (name, args.Count) switch
        {
            ("Maximize", 0) => Do("WindowMaximize(" + window + ")"),
            ("Minimize", 0) => Do("WindowMinimize(" + window + ")"),
            ("Restore", 0) => Do("WindowRestore(" + window + ")"),
            ("Activate" or "BringToFront", 0) => Do("WindowSetActive(" + window + ")"),
            ("SendClose", 0) => Do("WindowClose(" + window + ")"),
            ("Center", 0) => Do("WindowCenterToScreen(" + window + ")"),
            ("FitToScreen", 0) => Do("WindowFitToScreen(" + window + ")"),
            ("ClipToScreen", 0) => Do("WindowClipToScreen(" + window + ")"),
            ("EnsureVisible", 0) => Do("WindowEnsureVisible(" + window + ")"),
            ("SendToBottom", 0) => Do("WindowSendToBottom(" + window + ")"),
            ("MoveToNextScreen", 0) => Do("WindowSendToNextMonitor(" + window + ", false)"),
            ("MoveToPreviousScreen", 0) => Do("WindowSendToPreviousMonitor(" + window + ", false)"),
            ("IsValid", 0) => new Ex("!!" + window, K.Bool, true),
            _ => throw No(),
        };

        /// <summary>
        /// Purity combines the text and every argument. replaceAll needs a Text pattern, so a
        /// regular-expression pattern throws, and toString returns the value unchanged.
        /// </summary>
        private static Ex TextMethod(Ex text, string name, List<Ex> args)
        {
            string code = text.Code;
            bool pure = text.Pure && args.All(a => a.Pure);
            return (name, args.Count) switch
            {
                ("toLowerCase", 0) => new Ex("StringToLower(" + code + ")", K.Text, pure),
                ("toUpperCase", 0) => new Ex("StringToUpper(" + code + ")", K.Text, pure),
                ("trim", 0) => new Ex("StringTrim(" + code + ")", K.Text, pure),
                ("indexOf", 1) => new Ex($"StringGetIndexOf({code}, {ToText(args[0])})", K.Int, pure),
                ("includes", 1) => new Ex($"StringContains({code}, {ToText(args[0])})", K.Bool, pure),
                ("startsWith", 1) => new Ex($"StringStartsWith({code}, {ToText(args[0])})", K.Bool, pure),
                ("endsWith", 1) => new Ex($"StringEndsWith({code}, {ToText(args[0])})", K.Bool, pure),
                ("replaceAll", 2) when args[0].Kind == K.Text
                    => new Ex($"StringReplace({code}, {args[0].Code}, {ToText(args[1])})", K.Text, pure),
                ("substr", 2) => new Ex($"StringGetSubstring({code}, {ToInt(args[0])}, {ToInt(args[1])})", K.Text, pure),
                ("toString", 0) => text,
                _ => throw No(),
            };
        }

        /// <summary>
        /// SendKeys, CreateTimer, the display-text calls and SendModifiedVKeys are handled before
        /// the arguments are evaluated, because they inspect raw syntax: literals, identifiers,
        /// arrays or nested script text. A literal SendKeys string is converted through SpKeys. A
        /// computed one is sent at run time after each '@' that is not inside a brace group is
        /// rewritten to "{@}", so "a@b" gives "a{@}b".
        /// </summary>
        private Ex SpCall(string name, List<Expression> rawArgs)
        {
            if (name == "SendKeys")
            {
                if (rawArgs is [StringLiteral { Value: var keys }])
                    return SpKeys.SendKeys(keys) is { } keyCall
                        ? Do(keyCall.Function + "(" + TextLiteral(keyCall.Argument) + ")")
                        : throw No();
                if (rawArgs.Count != 1) throw No();
                string text = ToText(Value(rawArgs[0]));
                string pattern = TextLiteral("@(?=[^{}]*(?:\\{|$))");
                string replacement = TextLiteral("{@}");
                return Do("KeyboardSendKeys(StringRegexReplace(" + text + ", " + pattern + ", " + replacement + "))");
            }
            if (name == "CreateTimer")
                return CreateTimer(rawArgs);
            if (name is "DisplayText" or "DisplayTextUpdate" or "DisplayTextClose")
                return DisplayTextCall(name, rawArgs);
            if (name == "SendModifiedVKeys")
                return rawArgs.Count == 2 ? ModifiedKeys(rawArgs[0], rawArgs[1]) : throw No();

            // All other calls evaluate their arguments eagerly and match on name and count. For
            // example Pause(2) gives "UtilityWait(2 * 1000)". The two-argument
            // ConsumePhysicalInput also multiplies its second argument by 1000, and
            // WindowFromPoint needs a literal true or false second argument.
            List<Ex> args = rawArgs.Select(arg => Value(arg)).ToList();
            static Ex Get(string code, K kind) => new(code, kind, true);
            return (name, args.Count) switch
            {
                ("Sleep", 1) => Do("UtilityWait(" + ToInt(args[0]) + ")"),
                ("Pause", 1) => Do("UtilityWait(" + ToInt(Binary(Operator.Multiplication, args[0], new Ex("1000", K.Int, true))) + ")"),
                ("SendString" or "SendUnicodeString", 1) => Do("KeyboardTypeText(" + ToText(args[0]) + ")"),
                ("SendVKey", 1) => Do("KeyboardPressKey(" + ToInt(args[0]) + ")"),
                ("SendVKeyDown", 1) => Do("KeyboardKeyDown(" + ToInt(args[0]) + ")"),
                ("SendVKeyUp", 1) => Do("KeyboardKeyUp(" + ToInt(args[0]) + ")"),
                ("SendShiftDown", 0) => Do("KeyboardKeyDown(16)"),
                ("SendShiftUp", 0) => Do("KeyboardKeyUp(16)"),
                ("SendControlDown", 0) => Do("KeyboardKeyDown(17)"),
                ("SendControlUp", 0) => Do("KeyboardKeyUp(17)"),
                ("SendAltDown", 0) => Do("KeyboardKeyDown(18)"),
                ("SendAltUp", 0) => Do("KeyboardKeyUp(18)"),
                ("SendWinDown", 0) => Do("KeyboardKeyDown(91)"),
                ("SendWinUp", 0) => Do("KeyboardKeyUp(91)"),
                ("IsKeyDown", 1) => Get("KeyboardIsKeyDown(" + ToInt(args[0]) + ")", K.Bool),
                ("IsKeyToggled", 1) => Get("KeyboardIsKeyToggled(" + ToInt(args[0]) + ")", K.Bool),
                ("MouseMove", 1) => Do($"MouseMoveTo({ToPoint(args[0]).X}, {ToPoint(args[0]).Y})"),
                ("MouseMoveXY", 2) => Do($"MouseMoveTo({ToInt(args[0])}, {ToInt(args[1])})"),
                ("MouseClick", 4) => Click(ToPoint(args[0]).X, ToPoint(args[0]).Y, Button(rawArgs[1], args[1]),
                    ToBool(args[2]), ToBool(args[3])),
                ("MouseClickXY", 5) => Click(ToInt(args[0]), ToInt(args[1]), Button(rawArgs[2], args[2]),
                    ToBool(args[3]), ToBool(args[4])),
                ("GetCurrentMousePoint", 0) => Point("MouseGetCursorX()", "MouseGetCursorY()"),
                ("IsButtonDown", 1) => Get("MouseIsButtonDown(" + Button(rawArgs[0], args[0]) + ")", K.Bool),
                ("ConsumePhysicalInput", 1) => Do("EngineConsumePhysicalInput(" + ToBool(args[0]) + ", 60000)"),
                ("ConsumePhysicalInput", 2) => Do($"EngineConsumePhysicalInput({ToBool(args[0])}, {ToInt(args[1])} * 1000)"),
                ("MouseRestrictClear", 0) => Do("MouseUnlock()"),
                ("ForegroundWindow", 0) => Get("WindowGetActive()", K.Window),
                ("WindowFromPoint", 2) when args[1].Code == "true"
                    => Get($"WindowFromPoint({ToPoint(args[0]).X}, {ToPoint(args[0]).Y})", K.Window),
                ("WindowFromPoint", 2) when args[1].Code == "false"
                    => Get($"WindowControlFromPoint({ToPoint(args[0]).X}, {ToPoint(args[0]).Y})", K.Window),
                ("WindowFromClassOrTitle", 2) => FindWindow(args[0], args[1]),
                ("MaximizeWindow", 1) => Do("WindowMaximize(" + ToWindow(args[0]) + ")"),
                ("MinimizeWindow", 1) => Do("WindowMinimize(" + ToWindow(args[0]) + ")"),
                ("RestoreWindow", 1) => Do("WindowRestore(" + ToWindow(args[0]) + ")"),
                ("CloseWindow", 1) => Do("WindowClose(" + ToWindow(args[0]) + ")"),
                ("SetForegroundWindow", 1) => Do("WindowSetActive(" + ToWindow(args[0]) + ")"),
                ("ToggleWindowAlwaysOnTop", 1) => Do("WindowToggleTopmost(" + ToWindow(args[0]) + ")"),
                ("SetWindowAlwaysOnTop", 2) => Do($"WindowSetTopmost({ToWindow(args[0])}, {ToBool(args[1])})"),
                ("IsWindowMaximized", 1) => Get("WindowIsMaximized(" + ToWindow(args[0]) + ")", K.Bool),
                ("IsWindowMinimized", 1) => Get("WindowIsMinimized(" + ToWindow(args[0]) + ")", K.Bool),
                ("MoveWindowToNextScreen", 1) => Do("WindowSendToNextMonitor(" + ToWindow(args[0]) + ", false)"),
                ("MoveWindowToPreviousScreen", 1) => Do("WindowSendToPreviousMonitor(" + ToWindow(args[0]) + ", false)"),
                ("GetWindowText", 1) => Get("WindowGetTitle(" + ToWindow(args[0]) + ")", K.Text),
                ("GetWindowClassName", 1) => Get("WindowGetClassName(" + ToWindow(args[0]) + ")", K.Text),
                ("Run", 1) => Do("ShellRun(" + ToText(args[0]) + ")"),
                ("RunOrActivate", 1) => Do("ShellRunOrActivate(" + ToText(args[0]) + ")"),
                ("OpenURL", 1) => Do("ShellRun(" + ToText(args[0]) + ")"),
                ("RunStoreApp", 1) => Do("ShellRunStoreApp(" + ToText(args[0]) + ")"),
                ("ExpandEnvironmentVariables", 1) => Get("ShellExpandEnvironmentVariables(" + ToText(args[0]) + ")", K.Text),
                ("RunProgram", 7) => RunProgram(args),
                ("StoreDecimal" or "StoreString" or "StoreNumber" or "StoreBool", 2)
                    => Do($"StorageSetValue({ToText(args[0])}, {Stored(name, args[1])})"),
                ("GetStoredBool", 1) => Get("StorageGetValue(" + ToText(args[0]) + ")", K.Bool),
                ("GetStoredString", 1) => Get("StorageGetValue(" + ToText(args[0]) + ")", K.Text),
                ("GetStoredNumber", 1) => Get("StorageGetValue(" + ToText(args[0]) + ")", K.Int),
                ("GetStoredDecimal", 1) => Get("StorageGetValue(" + ToText(args[0]) + ")", K.Real),
                ("StorePoint", 2) => DoAll(
                    $"StorageSetValue({ToText(args[0])} + \".X\", {ToPoint(args[1]).X})",
                    $"StorageSetValue({ToText(args[0])} + \".Y\", {ToPoint(args[1]).Y})"),
                ("GetStoredPoint", 1) => Point("StorageGetValue(" + ToText(args[0]) + " + \".X\")",
                    "StorageGetValue(" + ToText(args[0]) + " + \".Y\")"),
                ("DeleteStoredString" or "DeleteStoredNumber" or "DeleteStoredBool" or "DeleteStoredDecimal", 1)
                    => Do("StorageClearValue(" + ToText(args[0]) + ")"),
                ("DeleteAllStoredValues", 0) => Do("StorageClearAll()"),
                ("DeleteTimer", 1) => Do("TimerDelete(" + ToText(args[0]) + ")"),
                ("DeleteAllTimers", 0) => Do("TimerDeleteAll()"),
                ("MessageBox", 2) => Do($"UIShowMessageBox({ToText(args[0])}, {ToText(args[1])}, \"OK\", \"None\")"),
                ("ShowBalloonTip", 4) => Do($"ShellShowToast({ToText(args[0])}, {ToText(args[1])})"),
                ("GetClipboardText", 0) => Get("ClipboardGetText()", K.Text),
                ("SetClipboardText", 1) => Do("ClipboardSetText(" + ToText(args[0]) + ")"),
                ("GetSelectedText", 0) => new Ex("ClipboardCopySelection(1000)", K.Text, false),
                ("PlaySound", 1) => Do("MultimediaPlayWavFile(" + ToText(args[0]) + ")"),
                ("ConsoleLog" or "ConsoleError" or "ConsoleWarning", 1) => Do("UtilityPrint(" + ToText(args[0]) + ")"),
                ("ConsoleShow", 0) => Do("UIShowConsole()"),
                ("Reload", 0) => Do("EngineReload()"),
                ("Disable", 0) => Do("EngineDisable()"),
                ("Enable", 0) => Do("EngineEnable()"),
                ("DisableNext", 0) => Do("EngineDisableNextGesture()"),
                ("StopAllActionSteps" or "StopAllScripts", 0) => Do("EngineStopAllActions()"),
                ("Exit", 0) => Do("EngineExit()"),
                ("OpenSettings", 0) => Do("UIShowSettings()"),
                _ => throw No(),
            };
        }

        /// <summary>
        /// StoreDecimal, the only other name that reaches here, falls through to the real
        /// conversion.
        /// </summary>
        private static string Stored(string method, Ex value) => method switch
        {
            "StoreBool" => ToBool(value),
            "StoreString" => ToText(value),
            "StoreNumber" => ToInt(value),
            _ => ToReal(value),
        };

        /// <summary>
        /// Both arguments must be array literals of vk members. Modifiers are held in order, each
        /// key is pressed, and the modifiers are released in reverse, so [m1, m2] with [k] gives
        /// Down(m1), Down(m2), Press(k), Up(m2), Up(m1).
        /// </summary>
        private Ex ModifiedKeys(Expression modifiers, Expression keys)
        {
            static List<int> Codes(Expression list) =>
                list is ArrayExpression array
                    ? array.Elements.Select(element =>
                        element is MemberExpression { Object: Identifier { Name: "vk" }, Property: Identifier { Name: var key } }
                        && SpVirtualKeys.Code(key) is int code ? code : throw No()).ToList()
                    : throw No();
            List<int> held = Codes(modifiers);
            List<int> pressed = Codes(keys);
            List<string> lines = [];
            lines.AddRange(held.Select(m => $"KeyboardKeyDown({m})"));
            lines.AddRange(pressed.Select(p => $"KeyboardPressKey({p})"));
            lines.AddRange(Enumerable.Reverse(held).Select(m => $"KeyboardKeyUp({m})"));
            return DoAll(lines.ToArray());
        }

        /// <summary>
        /// Both flags true give one click at the point. Otherwise the cursor moves first, then the
        /// button goes down and/or up as the flags say, and both false give only the move. A flag
        /// whose code is not the literal true or false, such as a variable, throws.
        /// </summary>
        private static Ex Click(string x, string y, string button, string down, string up)
        {
            if (down == "true" && up == "true")
                return Do($"MouseClick({x}, {y}, {button})");
            List<string> lines = [$"MouseMoveTo({x}, {y})"];
            if (down == "true") lines.Add("MouseButtonDown(" + button + ")");
            else if (down != "false") throw No();
            if (up == "true") lines.Add("MouseButtonUp(" + button + ")");
            else if (up != "false") throw No();
            return DoAll(lines.ToArray());
        }

        /// <summary>
        /// A MouseButtons member already carries a MouseButton constant and passes through.
        /// Otherwise the argument must be a string literal naming a button, with "X1" and "X2"
        /// accepted as aliases.
        /// </summary>
        private static string Button(Expression raw, Ex value)
        {
            if (value.Code.StartsWith("MouseButton.", StringComparison.Ordinal)) return value.Code;
            if (raw is not StringLiteral { Value: var name }) throw No();
            return MouseButtonConstant(name switch
            {
                "XButton1" or "X1" => "XButton1",
                "XButton2" or "X2" => "XButton2",
                _ => name,
            }).Code;
        }

        /// <summary>
        /// Exactly one of class and title must be empty, meaning the literal "" or null; both set
        /// or both empty throw. The test is textual, so a variable holding "" counts as non-empty.
        /// </summary>
        private static Ex FindWindow(Ex className, Ex title)
        {
            static bool Empty(Ex value) => value.Code is "\"\"" or "null";
            if (!Empty(className) && Empty(title))
                return new Ex("WindowFindByClassName(" + ToText(className) + ")", K.Window, true);
            if (Empty(className) && !Empty(title))
                return new Ex("WindowFindByTitle(" + ToText(title) + ")", K.Window, true);
            throw No();
        }

        /// <summary>
        /// The window style is matched on the fourth argument's code with quotes trimmed, where
        /// empty means normal. An empty verb literal becomes "open", and the seventh argument must
        /// be Bool.
        /// </summary>
        private static Ex RunProgram(List<Ex> args)
        {
            string style = args[3].Code.Trim('"').ToLowerInvariant() switch
            {
                "" or "normal" => "WindowStyle.Normal",
                "hidden" => "WindowStyle.Hidden",
                "minimized" => "WindowStyle.Minimized",
                "maximized" => "WindowStyle.Maximized",
                _ => throw No(),
            };
            string verb = args[2].Code == "\"\"" ? "\"open\"" : ToText(args[2]);
            return Do($"ShellRunProgram({ToText(args[0])}, {ToText(args[1])}, {verb}, {style}, {ToBool(args[6])})");
        }

        /// <summary>
        /// The script argument must be a string literal or a template with no substitutions. It is
        /// translated by a fresh SpScriptTranslator, and the call falls back unless that
        /// translation is complete and non-empty. The translated body is passed to TimerCreate as a
        /// text literal.
        /// </summary>
        private Ex CreateTimer(List<Expression> args)
        {
            if (args is not { Count: 4 }) throw No();
            string script = args[3] switch
            {
                StringLiteral { Value: var text } => text,
                TemplateLiteral { Expressions.Count: 0, Quasis.Count: 1 } template
                    => template.Quasis[0].Value.Cooked ?? throw No(),
                _ => throw No(),
            };
            SpTranslation translation = new SpScriptTranslator().Translate(script);
            if (!translation.Complete || translation.Body.Length == 0) throw No();
            string name = ToText(Value(args[0]));
            string delay = ToInt(Value(args[1]));
            string interval = ToInt(Value(args[2]));
            return Do($"TimerCreate({name}, {delay}, {interval}, 0, {TextLiteral(translation.Body)})");
        }
    }
}
