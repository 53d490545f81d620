using System.Collections.Generic;
using System.Text;

namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// Reads a slot's text back into its parts — the map of a value expression, referent or
/// call.
/// <para>
/// Without this, a call written by hand — or one already authored in a loaded config —
/// would sit there as raw text with no way to edit any of it.
/// </para>
/// </summary>
public static class StepCallExpression
{
    /// <summary>
    /// Whether <paramref name="text"/> is a whole <c>Name(...)</c> call, and if so its
    /// name and arguments (nested calls included verbatim). False for anything else —
    /// including a malformed call, which then reads as plain text the user can fix by
    /// typing; never half-built.
    /// </summary>
    public static bool TryParse(string? text, out string function, out IReadOnlyList<string> argumentTexts)
    {
        function = string.Empty;
        argumentTexts = [];
        // Null reads as empty, and whitespace around the call is ignored.
        var source = (text ?? string.Empty).Trim();
        if (!ArgumentValidator.IsCall(source))
        {
            return false;
        }

        // Everything before the first paren is taken as the name; IsCall is relied on to have
        // checked its shape.
        var open = source.IndexOf('(');
        var name = source[..open];
        var reader = new Reader(source, open + 1);
        var arguments = new List<string>();
        reader.SkipWhitespace();
        // An empty argument list, as in Name(), is handled here so the loop below never sees an
        // empty argument.
        if (reader.Peek == ')')
        {
            reader.Advance();
        }
        else
        {
            while (true)
            {
                // A single argument that fails to read fails the whole call, so no partial list is
                // ever returned.
                if (!reader.TryReadArgument(out var argument))
                {
                    return false;
                }

                arguments.Add(argument);
                reader.SkipWhitespace();
                if (reader.Peek != ',')
                {
                    break;
                }

                reader.Advance();
            }

            // Anything after the last argument other than a closing paren, such as an extra token,
            // makes the parse fail.
            if (reader.Peek != ')')
            {
                return false;
            }

            reader.Advance();
        }

        reader.SkipWhitespace();
        // Trailing text after the closing paren means the slot is not a whole call.
        if (!reader.AtEnd)
        {
            return false;
        }

        function = name;
        argumentTexts = arguments;
        return true;
    }

    private sealed class Reader(string text, int start)
    {
        private readonly string _text = text;
        private int _pos = start;

        public bool AtEnd => _pos >= _text.Length;

        public char Peek => AtEnd ? '\0' : _text[_pos];

        public void Advance() => _pos++;

        public void SkipWhitespace()
        {
            while (!AtEnd && char.IsWhiteSpace(_text[_pos]))
            {
                _pos++;
            }
        }

        public bool TryReadArgument(out string argument)
        {
            argument = string.Empty;
            SkipWhitespace();
            if (AtEnd)
            {
                return false;
            }

            var c = Peek;
            if (c == '"')
            {
                // A quoted value starting with `$` is refused.
                return TryReadString(out argument) && !argument.StartsWith('$');
            }

            if (c == '$')
            {
                _pos++;
                // Dots are not allowed in a declared name, so $a.b stops at $a and the parse then
                // fails at the dot.
                var declared = ReadName(allowDot: false);
                argument = "$" + declared;

                return declared.Length > 0;
            }

            // A leading minus always goes to the number reader, so a minus followed by a name is
            // refused there.
            if (char.IsDigit(c) || c == '-')
            {
                return TryReadNumber(out argument);
            }

            if (IsNameStart(c))
            {
                var start = _pos;
                var name = ReadName(allowDot: true);
                SkipWhitespace();
                if (Peek == '(')
                {
                    // Nested call — stored verbatim, unevaluated.
                    if (!TrySkipBalanced())
                    {
                        return false;
                    }

                    // The argument keeps its original spacing, running from the name to the
                    // matching closing paren.
                    argument = _text[start.._pos];

                    // A dotted name is not accepted as a nested call.
                    return !name.Contains('.');
                }

                // `true` and `false` stay as they are, a dotted `Enum.Value` stays a
                // value expression, and any other bare name reads as a declared name.
                argument = name switch
                {
                    "true" or "false" => name,
                    _ when name.Contains('.') => name,
                    _ => "$" + name
                };

                return true;
            }

            return false;
        }

        private static bool IsNameStart(char c) => char.IsAsciiLetter(c) || c == '_';

        private static bool IsNameChar(char c) => IsNameStart(c) || char.IsAsciiDigit(c);

        private string ReadName(bool allowDot)
        {
            var start = _pos;
            if (AtEnd || !IsNameStart(Peek))
            {
                return string.Empty;
            }

            while (!AtEnd && IsNameChar(Peek))
            {
                _pos++;
            }

            // At most one dot is taken, and only when a name start follows it, so a.b.c reads as
            // a.b and 1. is not consumed.
            if (allowDot && Peek == '.' && _pos + 1 < _text.Length && IsNameStart(_text[_pos + 1]))
            {
                _pos++;
                while (!AtEnd && IsNameChar(Peek))
                {
                    _pos++;
                }
            }

            return _text[start.._pos];
        }

        private bool TryReadNumber(out string argument)
        {
            var start = _pos;
            if (Peek == '-')
            {
                _pos++;
            }

            // Hex first: it has no fraction.
            if (Peek == '0' && _pos + 1 < _text.Length && _text[_pos + 1] is 'x' or 'X')
            {
                _pos += 2;
                var digits = _pos;
                while (!AtEnd && char.IsAsciiHexDigit(Peek))
                {
                    _pos++;
                }

                argument = _text[start.._pos];

                // A bare `0x` is an error, not a number, and a negative hex is refused.
                return _pos > digits && argument[0] != '-';
            }

            var whole = _pos;
            while (!AtEnd && char.IsAsciiDigit(Peek))
            {
                _pos++;
            }

            // A lone minus with no digits is not a number.
            if (_pos == whole)
            {
                argument = string.Empty;
                return false;
            }

            // A fraction needs a digit after the dot, so 3. reads as 3 and leaves the dot to fail
            // the call.
            if (Peek == '.' && _pos + 1 < _text.Length && char.IsAsciiDigit(_text[_pos + 1]))
            {
                _pos++;
                while (!AtEnd && char.IsAsciiDigit(Peek))
                {
                    _pos++;
                }
            }

            argument = _text[start.._pos];
            return true;
        }

        private bool TryReadString(out string argument)
        {
            var value = new StringBuilder();
            _pos++;
            while (!AtEnd && Peek != '"')
            {
                var c = Peek;
                // A backslash as the very last character is kept literally, and the missing
                // closing quote then fails the read.
                if (c == '\\' && _pos + 1 < _text.Length)
                {
                    _pos++;
                    var escaped = Peek;
                    // A backslash before a line break joins the lines; CRLF is passed as one
                    // break.
                    if (escaped is '\r' or '\n')
                    {
                        // Line continuation — the newline is dropped, not stored.
                        if (escaped == '\r' && _pos + 1 < _text.Length && _text[_pos + 1] == '\n')
                        {
                            _pos++;
                        }
                    }
                    else
                    {
                        value.Append(escaped switch
                        {
                            'n' => '\n',
                            'r' => '\r',
                            't' => '\t',
                            _ => escaped
                        });
                    }
                }
                else
                {
                    value.Append(c);
                }

                _pos++;
            }

            argument = value.ToString();
            // Running out of text before the closing quote fails, though argument still holds what
            // was read so far.
            if (AtEnd)
            {
                return false;
            }

            _pos++;
            return true;
        }

        /// <summary>
        /// Passes a whole nested call by, being careful with quoted parens.
        /// </summary>
        private bool TrySkipBalanced()
        {
            var depth = 0;
            while (!AtEnd)
            {
                var c = Peek;
                // Quoted text is skipped as a whole so parens inside strings do not change the
                // depth.
                if (c == '"')
                {
                    if (!TryReadString(out _))
                    {
                        return false;
                    }

                    continue;
                }

                _pos++;
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')' && --depth == 0)
                {
                    return true;
                }
            }

            // Running out before the depth returns to zero means an unclosed nested call.
            return false;
        }
    }
}
