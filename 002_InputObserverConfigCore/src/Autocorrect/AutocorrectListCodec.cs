/*
 * Reads, writes and plans imports of an autocorrect list held as one typo, a tab and a correction
 * per line. Both Parse overloads walk the input line by line and pass each parsed line to Collect,
 * which ignores it, skips it or accepts it into an AutocorrectParseResult. For an import,
 * PlanImport decodes the bytes with DecodeForImport, picks tab-separated or AutoHotkey hotstring
 * format with DetectFormat, parses, and compares the entries with the current rows; Apply then
 * merges them or replaces the rows. Write produces UTF-8 without a BOM and with LF line ends. The
 * only shared state is static readonly encodings, one of them loaded once when the type is
 * initialized.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Input.Observer.Config.Core.Autocorrect
{
    /// <summary>Parsing, encoding, and import planning for an autocorrect word list.</summary>
    public static class AutocorrectListCodec
    {
        /// <summary>How many skipped line numbers to keep for the analysis dialog.</summary>
        public const int ListedSkippedLines = 5;

        // The list is written as UTF-8 without a byte order mark.
        private static readonly UTF8Encoding Utf8NoBom = new UTF8Encoding(false);

        /// <summary>
        /// Throwing on invalid bytes is what lets TryDecodeUtf8 tell UTF-8 from other encodings; a
        /// default decoder would silently put U+FFFD in their place.
        /// </summary>
        private static readonly UTF8Encoding StrictUtf8 = new UTF8Encoding(false, throwOnInvalidBytes: true);
        /// <summary>
        /// Encoding.GetString does not skip a preamble, so these bytes are cut off before decoding;
        /// otherwise the first typo would begin with U+FEFF.
        /// </summary>
        private static readonly byte[] Utf8Bom = { 0xEF, 0xBB, 0xBF };

        /// <summary>
        /// The system ANSI code page, loaded once when this type is initialized rather than on
        /// each read. Null when it is UTF-8 (or not available), which keeps any further value on
        /// the strict UTF-8 path.
        /// </summary>
        public static Encoding SystemAnsiEncoding { get; } = LoadSystemAnsi();

        /// <summary>
        /// Decoded is false when the line was not valid UTF-8 and Text holds a lossy decode. Such
        /// lines still count toward format detection, but their hotstrings are skipped.
        /// </summary>
        private readonly record struct ScriptLine(string Text, bool Decoded);

        /// <summary>
        /// Skip is set by an X option or by B0. Raw is set by R or T, which lets send-special
        /// characters stand in the replacement.
        /// </summary>
        private readonly record struct HotstringMode(bool Skip, bool Raw);

        // ------------------------------------------------------------------ Parsing

        /// <summary>Parses bytes as the file will actually be read: UTF-8, with or without a BOM.</summary>
        public static AutocorrectParseResult Parse(byte[] bytes)
        {
            // Line numbers start at 1 and include blank and comment lines, so reported numbers
            // match what an editor shows.
            var result = new AutocorrectParseResult();
            var lineNumber = 0;

            // Each line is decoded on its own, so one line that is not UTF-8 affects only itself.
            foreach (var (offset, length) in LineRanges(bytes))
            {
                lineNumber++;
                Collect(result, ParseLine(bytes.AsSpan(offset, length)), lineNumber);
            }

            return result;
        }

        /// <summary>Parses text that is already in memory (the clipboard) using the same rules.</summary>
        public static AutocorrectParseResult Parse(string text)
        {
            var result = new AutocorrectParseResult();
            var lineNumber = 0;

            // Lines has already dropped the CR of each CRLF, so the rules see the same text as in
            // the byte path.
            foreach (var line in Lines(text))
            {
                lineNumber++;
                Collect(result, AutocorrectRules.ParseLine(line), lineNumber);
            }

            return result;
        }

        /// <summary>
        /// There are three outcomes. An ignored line is not counted at all. An invalid line goes to
        /// Skip, which counts it and keeps its number if fewer than ListedSkippedLines are held. A
        /// valid pair goes to Accept, where a repeated typo overwrites its earlier correction.
        /// </summary>
        private static void Collect(AutocorrectParseResult result, AutocorrectLine parsed, int lineNumber)
        {
            if (parsed.IsIgnored)
            {
                return;
            }

            if (!parsed.IsValid)
            {
                result.Skip(lineNumber);
                return;
            }

            result.Accept(parsed.Typo, parsed.Correction, lineNumber);
        }

        /// <summary>
        /// Parses a single line of raw bytes.
        /// </summary>
        public static AutocorrectLine ParseLine(ReadOnlySpan<byte> line)
        {
            // LineRanges splits only at LF, so a CRLF file leaves a CR at the end of each line.
            if (line.Length > 0 && line[line.Length - 1] == (byte)'\r')
            {
                line = line.Slice(0, line.Length - 1);
            }

            // A line that decodes as a whole gets the full rules. Later steps handle only lines
            // that failed to decode.
            if (TryDecodeUtf8(line, out var decoded))
            {
                return AutocorrectRules.ParseLine(decoded);
            }

            // Not UTF-8 - most commonly a line exported in the system ANSI code page. The comment
            // marker and the tab are still found by comparing bytes.
            if (line[0] == (byte)'#')
            {
                return AutocorrectLine.Ignored;
            }

            // An empty span always decodes, so reaching this point means the line has at least one
            // byte and line[0] above was readable. The tab is ASCII and cannot sit inside a
            // multi-byte sequence, so searching for it by byte is exact.
            var index = line.IndexOf((byte)'\t');
            if (index < 0)
            {
                return new AutocorrectLine(AutocorrectLineProblem.NoTab, string.Empty, string.Empty, false);
            }

            // A typo can never be empty, decoded or not.
            if (index == 0 || !TryDecodeUtf8(line.Slice(0, index), out var typo))
            {
                // An empty typo, or a typo whose own bytes fail to decode, breaks the typo rule.
                return new AutocorrectLine(AutocorrectLineProblem.TypoRule, string.Empty, string.Empty, false);
            }

            // A typo that decodes still has to pass the same checks as a fully decoded line.
            var problem = AutocorrectRules.CheckTypo(typo);
            if (problem != AutocorrectLineProblem.None)
            {
                return new AutocorrectLine(problem, typo, string.Empty, false);
            }

            // The typo decoded but the line did not, so the bad bytes lie after the tab. The line
            // is reported as a correction problem and the typo is kept for the report.
            return new AutocorrectLine(AutocorrectLineProblem.CorrectionControl, typo, string.Empty, false);
        }

        private static IEnumerable<(int offset, int length)> LineRanges(byte[] bytes)
        {
            // The BOM is skipped only at the very start. For example, "a\tb\n" yields the single
            // range (0, 3); a final LF adds no empty line, and an empty array yields nothing.
            var start = bytes.AsSpan().StartsWith(Utf8Bom) ? Utf8Bom.Length : 0;

            while (start < bytes.Length)
            {
                // A last line without an LF runs to the end of the array. Each LF is consumed, so
                // "\n\n" gives two empty ranges.
                var end = Array.IndexOf(bytes, (byte)'\n', start);
                if (end < 0)
                {
                    end = bytes.Length;
                }

                yield return (start, end - start);

                start = end + 1;
            }
        }

        /// <summary>
        /// The DecoderFallbackException from StrictUtf8 is the only signal used to decide the
        /// result.
        /// </summary>
        private static bool TryDecodeUtf8(ReadOnlySpan<byte> bytes, out string text)
        {
            try
            {
                text = StrictUtf8.GetString(bytes);
                return true;
            }
            catch (System.Text.DecoderFallbackException)
            {
                // Not valid UTF-8.
                text = string.Empty;
                return false;
            }
        }

        // ------------------------------------------------------------------ Writing

        public static byte[] Write(IEnumerable<KeyValuePair<string, string>> entries)
        {
            // Each pair becomes one LF-terminated line, which is the shape Parse reads back.
            var builder = new StringBuilder();

            foreach (var (typo, correction) in entries)
            {
                builder.Append(typo).Append('\t').Append(correction).Append('\n');
            }

            // Utf8NoBom emits no preamble, so the output starts directly with the first typo.
            return Utf8NoBom.GetBytes(builder.ToString());
        }

        // ------------------------------------------------------------------ Encoding and import

        public static AutocorrectImportText DecodeForImport(byte[] bytes, Encoding? ansi)
        {
            // A BOM is stripped before decoding but still remembered, because it rules out the
            // code-page fallback.
            var hasBom = bytes.AsSpan().StartsWith(Utf8Bom);
            var span = hasBom ? bytes.AsSpan(Utf8Bom.Length) : bytes.AsSpan();

            // A file that is valid UTF-8 as a whole is reported with code page 0.
            if (TryDecodeUtf8(span, out var utf8))
            {
                return new AutocorrectImportText(utf8, AutocorrectImportEncoding.Utf8, 0);
            }

            // A byte order mark declares UTF-8, so those lines cannot be accepted from another
            // code page - but the rest of the file can be.
            if (!hasBom && ansi is not null && !HasUtf8MultiByteSequence(span))
            {
                // The system code page is tried only when there is no BOM, an ANSI encoding is
                // available, and no well-formed multi-byte UTF-8 sequence is present. Because the
                // encoding is strict, bytes it cannot map throw, and the code falls through to
                // per-line handling.
                try
                {
                    // The code page travels with the text so the plan can report which one was
                    // used.
                    return new AutocorrectImportText(ansi.GetString(span), AutocorrectImportEncoding.SystemCodePage, ansi.CodePage);
                }
                catch (DecoderFallbackException)
                {
                }
            }

            // A null Text tells PlanImport to decode line by line instead.
            return new AutocorrectImportText(null, AutocorrectImportEncoding.Utf8LinesOnly, 0);
        }

        // Any complete multi-byte UTF-8 sequence marks the file as meant to be UTF-8, so the
        // system code page is not used to read it as a whole.
        private static bool HasUtf8MultiByteSequence(ReadOnlySpan<byte> bytes)
        {
            // Bytes below 0xC2 are ASCII, continuation bytes or the overlong leads C0 and C1, none
            // of which can start a valid multi-byte sequence.
            for (var i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] < 0xC2)
                {
                    continue;
                }

                // Done with more than one byte consumed means a complete 2- to 4-byte sequence
                // starts here. For example, C3 A9 consumes 2 and returns true, while a lone E9
                // followed by ASCII is invalid data and the scan moves on.
                if (Rune.DecodeFromUtf8(bytes.Slice(i), out _, out var consumed) == System.Buffers.OperationStatus.Done
                    && consumed > 1)
                {
                    return true;
                }
            }

            return false;
        }

        private static Encoding? LoadSystemAnsi()
        {
            try
            {
                // Code page 0 asks the provider for the system's active ANSI code page; a null
                // result is handled below.
                var ansi = CodePagesEncodingProvider.Instance.GetEncoding(0);
                // A UTF-8 system code page would only repeat the strict UTF-8 attempt, so it
                // becomes null. Any other code page is rebuilt as its strict form.
                return ansi is null || ansi.CodePage == Encoding.UTF8.CodePage ? null : StrictCodePage(ansi.CodePage);
            }
            catch (Exception ex) when (ex is ArgumentException or NotSupportedException)
            {
                // Any such failure simply leaves no fallback encoding.
                return null;
            }
        }

        /// <summary>
        /// A code page that raises on bytes it cannot decode, instead of substituting U+FFFD.
        /// </summary>
        public static Encoding StrictCodePage(int codePage) =>
            CodePagesEncodingProvider.Instance.GetEncoding(codePage,
                                                           System.Text.EncoderFallback.ExceptionFallback,
                                                           DecoderFallback.ExceptionFallback)
            ?? Encoding.GetEncoding(codePage,
                                    System.Text.EncoderFallback.ExceptionFallback,
                                    DecoderFallback.ExceptionFallback);

        /// <summary>Splits text into lines at each line feed, dropping a carriage return before it.</summary>
        public static IEnumerable<string> Lines(string text)
        {
            // A text that ends with an LF yields no empty last line. For example, "a\r\nb\n" gives
            // "a" and "b".
            var start = 0;

            while (start < text.Length)
            {
                var end = text.IndexOf('\n', start);
                if (end < 0)
                {
                    end = text.Length;
                }

                // A CR is dropped only as the last character of a line, including a final line
                // with no LF.
                var lineEnd = end > start && text[end - 1] == '\r' ? end - 1 : end;

                yield return text.Substring(start, lineEnd - start);

                start = end + 1;
            }
        }

        public static AutocorrectImportFormat DetectFormat(string fileName, string text)
        {
            // A script extension settles the format before any content is examined.
            var extension = Path.GetExtension(fileName);
            if (extension.Equals(".ahk", StringComparison.OrdinalIgnoreCase)
                || extension.Equals(".ah2", StringComparison.OrdinalIgnoreCase))
            {
                return AutocorrectImportFormat.AutoHotkey;
            }

            // A line that is already a valid tab pair is not also tested as a hotstring, so each
            // line adds to at most one count.
            var tab = 0;
            var hotstring = 0;

            foreach (var raw in Lines(text))
            {
                if (AutocorrectRules.ParseLine(raw).IsValid)
                {
                    tab++;
                    continue;
                }

                var trimmed = raw.Trim(' ', '\t');
                if (TrySplitHotstring(trimmed, out _, out _, out _))
                {
                    hotstring++;
                }
            }

            // Hotstrings must be a strict majority: with 3 of each, the format stays
            // tab-separated.
            if (hotstring > tab)
            {
                return AutocorrectImportFormat.AutoHotkey;
            }

            // Ties go to tab-separated.
            return AutocorrectImportFormat.TabSeparated;
        }

        /// <summary>
        /// Reads just the hotstrings. Everything else in the file - code, comments, directives -
        /// is not a word, however tab-like it may be.
        /// </summary>
        public static AutocorrectParseResult ParseAutoHotkey(string text)
        {
            // Text that was decoded as a whole has every line marked as decoded.
            return ParseAutoHotkey(Lines(text).Select(l => new ScriptLine(l, true)).ToList());
        }

        private static AutocorrectParseResult ParseAutoHotkey(IReadOnlyList<ScriptLine> lines)
        {
            var result = new AutocorrectParseResult();
            // The block-comment state carries across lines until a closing marker is seen.
            var inBlockComment = false;

            for (var i = 0; i < lines.Count; i++)
            {
                var lineNumber = i + 1;
                var trimmed = lines[i].Text.Trim(' ', '\t');

                if (inBlockComment)
                {
                    result.NotHotstringCount++;
                    if (trimmed.StartsWith("*/", StringComparison.Ordinal) || trimmed.EndsWith("*/", StringComparison.Ordinal))
                    {
                        inBlockComment = false;
                    }

                    continue;
                }

                // Blank lines are counted neither as skipped nor as not hotstrings.
                if (trimmed.Length == 0)
                {
                    continue;
                }

                if (trimmed.StartsWith("/*", StringComparison.Ordinal))
                {
                    result.NotHotstringCount++;
                    inBlockComment = !trimmed.EndsWith("*/", StringComparison.Ordinal) || trimmed.Length < 4;
                    continue;
                }

                if (!TrySplitHotstring(trimmed, out var options, out var rawTypo, out var rawBody))
                {
                    result.NotHotstringCount++;
                    continue;
                }

                // A continuation section: the replacement runs on over the following lines until
                // one opening with ")". Such a replacement cannot be held by the list.
                if (i + 1 < lines.Count && IsContinuationStart(lines[i + 1].Text))
                {
                    // Lines are consumed up to and including the first one whose text starts with
                    // ")", and the for loop resumes after it. If no such line exists, the rest of
                    // the file is consumed. The whole section counts as a single skip at the
                    // hotstring's line.
                    while (i + 1 < lines.Count)
                    {
                        i++;
                        if (lines[i].Text.TrimStart(' ', '\t').StartsWith(")", StringComparison.Ordinal))
                        {
                            break;
                        }
                    }

                    result.Skip(lineNumber);
                    continue;
                }

                // The trailing comment is cut before trimming, so the spaces that came before ";"
                // are removed as well.
                var replacement = StripComment(rawBody).Trim(' ', '\t');
                var mode = ReadOptions(options);

                // A line is skipped for any of these reasons: an empty replacement, a line that
                // was not decoded, a mode that sends no typed text, send-special characters
                // without raw mode, or an escape standing for a line break or tab.
                if (replacement.Length == 0 || !lines[i].Decoded || mode.Skip
                    || (!mode.Raw && replacement.IndexOfAny(new[] { '{', '}', '^', '!', '+', '#' }) >= 0)
                    || !TryUnescape(rawTypo, out var typo) || !TryUnescape(replacement, out var correction))
                {
                    result.Skip(lineNumber);
                    continue;
                }

                // Unescaped pairs must also pass the same entry rules that the tab-separated list
                // uses.
                if (AutocorrectRules.CheckEntry(typo, correction) != AutocorrectLineProblem.None)
                {
                    result.Skip(lineNumber);
                    continue;
                }

                // The hotstring's own line number is passed, so a skip caused by the entry cap
                // points at that line.
                result.Accept(typo, correction, lineNumber);
            }

            return result;
        }

        /// <summary>A hotstring is ":" + options + ":" + typo + "::" + replacement.</summary>
        private static bool TrySplitHotstring(string line, out string options, out string typo, out string correction)
        {
            options = typo = correction = string.Empty;

            // The shortest possible hotstring is "::a::", which has 5 characters.
            if (line.Length < 5 || line[0] != ':')
            {
                return false;
            }

            // The second colon closes the options. In "::btw::by the way" it is at index 1, so the
            // options are empty and the typo starts at 2.
            var sep = line.IndexOf(':', 1);
            if (sep < 0)
            {
                return false;
            }

            options = line.Substring(1, sep - 1);

            // Options are adjacent letters, or none at all - never words or spaces.
            if (options.Contains(' ') || options.Contains('\t'))
            {
                return false;
            }

            var typoStart = sep + 1;

            // The scan stops one character early so that line[i + 1] is always valid. A backtick
            // skips the next character, so "`::" is not a separator. In the example, "::" is found
            // at 5, giving typo "btw" and correction "by the way".
            for (var i = typoStart; i < line.Length - 1; i++)
            {
                if (line[i] == '`')
                {
                    i++;
                    continue;
                }

                if (line[i] != ':' || line[i + 1] != ':')
                {
                    continue;
                }

                // A "::" right where the typo would start means the typo is empty, which is not a
                // hotstring.
                if (i == typoStart)
                {
                    return false;
                }

                typo = line.Substring(typoStart, i - typoStart);
                correction = line.Substring(i + 2);
                return true;
            }

            return false;
        }

        private static bool IsContinuationStart(string line)
        {
            // A "(" line that also contains ")" is not treated as the opening of a continuation
            // section.
            var trimmed = line.Trim(' ', '\t');
            return trimmed.StartsWith("(", StringComparison.Ordinal) && !trimmed.Contains(')');
        }

        private static HotstringMode ReadOptions(string options)
        {
            var skip = false;
            var raw = false;
            var noTyping = false;
            var send = false;

            for (var i = 0; i < options.Length; i++)
            {
                // Each option letter may be followed by digits, and i then jumps past them. For
                // "R0X", R reads "0" so raw is false, then X reads "" so skip is true.
                var letter = char.ToUpperInvariant(options[i]);
                var start = i + 1;
                var end = start;
                while (end < options.Length && char.IsAsciiDigit(options[end]))
                {
                    end++;
                }

                var number = options.Substring(start, end - start);
                i = end - 1;

                switch (letter)
                {
                    case 'X':
                        // X, R and T turn on unless followed by exactly "0", whereas B matters
                        // only when followed by "0". Later letters override earlier ones, and
                        // other letters have no effect.
                        skip = number != "0";
                        break;
                    case 'B':
                        noTyping = number == "0";
                        break;
                    case 'T':
                        send = number != "0";
                        break;
                    case 'R':
                        raw = number != "0";
                        break;
                }
            }

            // Either option that stops typed output causes a skip, and either raw-style option
            // permits special characters.
            return new HotstringMode(skip || noTyping, raw || send);
        }

        /// <summary>Cuts off a comment that follows a space or tab, skipping escaped characters.</summary>
        private static string StripComment(string text)
        {
            // The scan starts at 1 so that text[i - 1] is always valid and a leading ";" stays
            // part of the text.
            for (var i = 1; i < text.Length; i++)
            {
                if (text[i] == '`')
                {
                    i++;
                    continue;
                }

                // The cut also drops the space or tab before the ";". For example, "way ;note"
                // becomes "way", while "`;" is kept because the backtick skips it.
                if (text[i] == ';' && text[i - 1] is '\t' or ' ')
                {
                    return text.Substring(0, i - 1);
                }
            }

            return text;
        }

        /// <summary>
        /// Resolves AutoHotkey's backtick escape sequences. Fails on those that stand for line
        /// breaks or tabs.
        /// </summary>
        private static bool TryUnescape(string text, out string result)
        {
            // Text without escapes is copied through unchanged.
            var builder = new StringBuilder(text.Length);

            for (var i = 0; i < text.Length; i++)
            {
                // A backtick as the very last character has nothing to escape and is kept as it
                // is.
                if (text[i] != '`' || i == text.Length - 1)
                {
                    builder.Append(text[i]);
                    continue;
                }

                // The pre-increment consumes the escaped character, so the loop continues after
                // it.
                switch (text[++i])
                {
                    case 'n':
                    case 'r':
                    case 't':
                        // Line breaks and tabs cannot be held by this list.
                        result = string.Empty;
                        return false;
                    case 's':
                        builder.Append(' ');
                        break;
                    case 'b':
                        builder.Append('\b');
                        break;
                    case 'v':
                        builder.Append('\u000B');
                        break;
                    case 'a':
                        builder.Append('\a');
                        break;
                    case 'f':
                        builder.Append('\f');
                        break;
                    default:
                        // Any other escaped character stands for itself.
                        builder.Append(text[i]);
                        // For example, "``" becomes "`" and "`;" becomes ";".
                        break;
                }
            }

            result = builder.ToString();
            return true;
        }

        // ------------------------------------------------------------------ Import

        public static AutocorrectImportPlan PlanImport(byte[] bytes, string fileName, IReadOnlyList<AutocorrectRow> current)
        {
            // This overload uses the code page loaded when the type was initialized.
            return PlanImport(bytes, fileName, current, SystemAnsiEncoding);
        }

        public static AutocorrectImportPlan PlanImport(byte[] bytes, string fileName, IReadOnlyList<AutocorrectRow> current, Encoding? ansi)
        {
            var decoded = DecodeForImport(bytes, ansi);

            AutocorrectImportFormat format;
            AutocorrectParseResult parsed;

            if (decoded.Text is { } text)
            {
                format = DetectFormat(fileName, text);
                parsed = format == AutocorrectImportFormat.AutoHotkey ? ParseAutoHotkey(text) : Parse(text);
            }
            else
            {
                // Each line is decoded on its own. Lines that are not UTF-8 are kept, marked as
                // not decoded, so that they still count when the format is recognized.
                var lines = LineRanges(bytes)
                    .Select(range =>
                    {
                        // The CR is stripped here because this path reads the byte ranges
                        // directly, not through Lines.
                        var line = bytes.AsSpan(range.offset, range.length);
                        if (line.Length > 0 && line[line.Length - 1] == (byte)'\r')
                        {
                            line = line.Slice(0, line.Length - 1);
                        }

                        // A failed line is decoded again with Encoding.UTF8, which substitutes
                        // U+FFFD, so its hotstring shape stays visible to DetectFormat.
                        return TryDecodeUtf8(line, out var analyzable)
                            ? new ScriptLine(analyzable, true)
                            : new ScriptLine(Encoding.UTF8.GetString(line), false);
                    })
                    .ToList();

                // Joining with LF lets DetectFormat split the text back into the same lines.
                format = DetectFormat(fileName, string.Join('\n', lines.Select(l => l.Text)));
                // For tab-separated input, this path reparses the original bytes, so each line is
                // again decoded and checked on its own.
                parsed = format == AutocorrectImportFormat.AutoHotkey ? ParseAutoHotkey(lines) : Parse(bytes);
            }

            // Blank rows take no part in the comparison, and if a typo repeats among the rows, the
            // last row wins.
            var existing = new Dictionary<string, AutocorrectRow>(StringComparer.Ordinal);

            foreach (var row in current)
            {
                if (!row.IsBlank)
                {
                    existing[row.Typo] = row;
                }
            }

            var added = 0;
            var conflicting = 0;
            var identical = 0;
            var inFile = new HashSet<string>(StringComparer.Ordinal);

            // Parsed entries are unique per typo, so each one is counted exactly once. For
            // example, with current rows a, b and c and a file holding a (same), b (different) and
            // d, the counts are 1 added, 1 identical, 1 conflicting and 1 untouched.
            foreach (var (typo, correction) in parsed.Entries)
            {
                inFile.Add(typo);

                if (!existing.TryGetValue(typo, out var row))
                {
                    added++;
                }
                else if (string.Equals(row.Correction, correction, StringComparison.Ordinal))
                {
                    identical++;
                }
                else
                {
                    conflicting++;
                }
            }

            // A row is untouched when its typo does not appear in the file at all.
            var untouched = existing.Keys.Count(typo => !inFile.Contains(typo));

            // The encoding and code page from decoding are passed on for reporting.
            return new AutocorrectImportPlan(format, parsed, added, conflicting, identical, untouched)
            {
                Encoding = decoded.Encoding,
                CodePage = decoded.CodePage
            };
        }

        public static void Apply(AutocorrectImportPlan plan, AutocorrectImportMode mode, AutocorrectList list)
        {
            if (mode == AutocorrectImportMode.Replace)
            {
                // Replace discards all current rows, blank ones included, and builds one new row
                // per parsed entry.
                list.ReplaceAll(plan.Parsed.Entries.Select(e => list.NewRow(e.Key, e.Value)).ToList());
                return;
            }

            var existing = new Dictionary<string, AutocorrectRow>(StringComparer.Ordinal);

            foreach (var row in list.Rows)
            {
                if (!row.IsBlank)
                {
                    existing[row.Typo] = row;
                }
            }

            var added = new List<AutocorrectRow>();
            var edited = false;

            foreach (var (typo, correction) in plan.Parsed.Entries)
            {
                if (existing.TryGetValue(typo, out var row))
                {
                    // A conflict takes the imported value; an identical pair changes nothing,
                    // and so trips no write.
                    if (!string.Equals(row.Correction, correction, StringComparison.Ordinal))
                    {
                        // Corrections are changed quietly so that one notification at the end
                        // covers the whole batch.
                        row.SetCorrectionQuietly(correction);
                        edited = true;
                    }
                }
                else
                {
                    added.Add(list.NewRow(typo, correction));
                }
            }

            // Only one of the two calls is made: Add when there are new rows, even if corrections
            // also changed, otherwise Edited only if a correction changed. An import that changes
            // nothing makes neither call.
            if (added.Count > 0)
            {
                list.Add(added);
            }
            else if (edited)
            {
                list.Edited();
            }
        }
    }
}
