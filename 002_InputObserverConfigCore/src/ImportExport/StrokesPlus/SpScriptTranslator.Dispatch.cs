using System.Collections.Generic;
using System.Linq;
using System.Text;
using Acornima;
using Acornima.Ast;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

public sealed partial class SpScriptTranslator
{
    /// <summary>
    /// Translates one script. A blank script is <see cref="SpTranslation.Empty"/>; a script that
    /// does not parse is kept whole as comments; otherwise each statement is translated or left
    /// as a comment, and the result is complete only when none was left.
    /// </summary>
    public SpTranslation Translate(string javaScript)
    {
        if (string.IsNullOrWhiteSpace(javaScript))
        {
            return SpTranslation.Empty;
        }

        // Line breaks are unified first, so every source range the emitter cuts splits on '\n'.
        string source = javaScript.Replace("\r\n", "\n").Replace('\r', '\n');
        List<(int Start, int End, string Text)> comments = [];
        Script script;
        try
        {
            var parser = new Parser(new ParserOptions
            {
                // Parentheses are kept as nodes: the emitter translates them explicitly.
                PreserveParens = true,
                OnComment = (in Comment comment) => comments.Add((comment.Start, comment.End, source[comment.Start..comment.End])),
            });
            script = parser.ParseScript(source);
        }
        catch (ParseErrorException)
        {
            return new SpTranslation("script", SpComments.Lines(javaScript), false);
        }

        // The emitter walks comments in source order, each once.
        comments = [.. comments.DistinctBy(c => c.Start).OrderBy(c => c.Start)];
        var emitter = new Emitter(source, comments, AssignedMembers(source));
        var output = new StringBuilder();
        foreach (Statement statement in script.Body)
        {
            emitter.Statement(statement, output, 0);
        }

        // Comments after the last statement close the script.
        emitter.FlushComments(output, source.Length, 0);
        return new SpTranslation("script", output.ToString().TrimEnd('\n'), !emitter.Failed);
    }

    private sealed partial class Emitter
    {
        /// <summary>Writes one statement; anything outside the supported subset throws.</summary>
        private void Translate(Statement statement, StringBuilder output, int depth)
        {
            switch (statement)
            {
                case ExpressionStatement expression:
                    ExpressionStatement(expression.Expression, output, depth);
                    return;
                case VariableDeclaration declaration:
                    foreach (VariableDeclarator declarator in declaration.Declarations)
                    {
                        // A declaration without a value has nothing to assign in the host script.
                        if (declarator is not { Id: Identifier id, Init: { } init }) throw No();
                        Assign(id.Name, init, output, depth);
                    }
                    return;
                case IfStatement condition:
                    If(condition, output, depth, false);
                    return;
                case ForStatement loop:
                    For(loop, output, depth);
                    return;
                case TryStatement attempt:
                    Try(attempt, output, depth);
                    return;
                case BlockStatement block:
                    Body(block, output, depth);
                    return;
                case EmptyStatement:
                    return;
                default:
                    throw No();
            }
        }

        /// <summary>
        /// The statements of a body at the given depth, each translated or commented on its own;
        /// a block's own braces are not written.
        /// </summary>
        private void Body(Statement body, StringBuilder output, int depth)
        {
            if (body is not BlockStatement block)
            {
                Statement(body, output, depth);
                return;
            }

            foreach (Statement statement in block.Body)
            {
                Statement(statement, output, depth);
            }

            // Comments before the closing brace stay inside the body.
            FlushComments(output, block.End, depth);
        }

        /// <summary>
        /// A method call: <c>sp.</c> functions, and the methods of window and text values.
        /// </summary>
        private Ex Call(CallExpression call)
        {
            if (call.Callee is not MemberExpression { Computed: false, Property: Identifier { Name: var name } } member) throw No();
            List<Expression> rawArgs = [.. call.Arguments];
            // sp is the StrokesPlus root only while the script has no variable of that name.
            if (member.Object is Identifier { Name: "sp" } && !_vars.ContainsKey("sp") && !_composites.ContainsKey("sp"))
            {
                return SpCall(name, rawArgs);
            }

            Ex target = Value(member.Object);
            List<Ex> args = rawArgs.Select(arg => Value(arg)).ToList();
            return target.Kind switch
            {
                K.Window => WindowMethod(target.Code, name, args),
                K.Text => TextMethod(target, name, args),
                _ => throw No(),
            };
        }

        /// <summary>The constructors with a host form: points, rectangles, fonts and display-text info.</summary>
        private Ex New(NewExpression creation)
        {
            if (creation.Callee is not Identifier { Name: var type } || _vars.ContainsKey(type) || _composites.ContainsKey(type)) throw No();
            List<Expression> raw = [.. creation.Arguments];
            switch (type, raw.Count)
            {
                case ("Point", 2):
                {
                    Ex x = Value(raw[0]), y = Value(raw[1]);
                    return Point(ToInt(x), ToInt(y), x.Pure && y.Pure);
                }
                case ("Rectangle", 4):
                {
                    List<Ex> parts = raw.Select(r => Value(r)).ToList();
                    return Rect(ToInt(parts[0]), ToInt(parts[1]), ToInt(parts[2]), ToInt(parts[3]), parts.All(p => p.Pure));
                }
                case ("Font", 2 or 3):
                {
                    Ex family = Value(raw[0]), size = Value(raw[1]);
                    (bool bold, bool italic) = raw.Count == 3 ? FontStyle(raw[2]) : (false, false);
                    return new Ex(string.Empty, K.Font, family.Pure && size.Pure, new Dictionary<string, string>
                    {
                        ["Family"] = ToText(family),
                        ["Size"] = ToInt(size),
                        ["Bold"] = bold ? "true" : "false",
                        ["Italic"] = italic ? "true" : "false",
                    });
                }
                case ("DisplayTextInfo", 0):
                    // The parts are created when the info is assigned to a variable.
                    return new Ex(string.Empty, K.Info, true, new Dictionary<string, string>());
                default:
                    throw No();
            }
        }

        /// <summary>A template literal as text joined with <c>+</c>; <c>${}</c> values are turned into text.</summary>
        private Ex Template(TemplateLiteral template)
        {
            List<string> parts = [];
            bool pure = true;
            for (int i = 0; i < template.Quasis.Count; i++)
            {
                string text = template.Quasis[i].Value.Cooked ?? throw No();
                if (text.Length > 0) parts.Add(TextLiteral(text));
                if (i < template.Expressions.Count)
                {
                    Ex value = Value(template.Expressions[i]);
                    pure &= value.Pure;
                    parts.Add(ToText(value));
                }
            }

            return new Ex(parts.Count == 0 ? "\"\"" : string.Join(" + ", parts), K.Text, pure);
        }
    }
}
