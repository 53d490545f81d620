using System.Collections.Generic;

namespace Input.Observer.Config.Core.Autocorrect
{
    /// <summary>What a parse of an autocorrect list found worth reporting.</summary>
    public sealed class AutocorrectParseResult
    {
        private readonly List<KeyValuePair<string, string>> _entries = new List<KeyValuePair<string, string>>();
        /// <summary>
        /// Maps each typo to its position in _entries, so a repeat updates the entry in place and
        /// keeps its first position.
        /// </summary>
        private readonly Dictionary<string, int> _index = new Dictionary<string, int>(System.StringComparer.Ordinal);
        private readonly List<int> _skippedLines = new List<int>();

        /// <summary>Accepted typo/correction pairs, in file order. A repeated typo keeps one entry with its last correction.</summary>
        public IReadOnlyList<KeyValuePair<string, string>> Entries => _entries;

        /// <summary>Lines that were neither blank, a comment, nor an accepted pair.</summary>
        public int SkippedCount { get; private set; }

        /// <summary>Up to <see cref="AutocorrectListCodec.ListedSkippedLines"/> skipped line numbers.</summary>
        public IReadOnlyList<int> FirstSkippedLines => _skippedLines;

        /// <summary>AutoHotkey scripts only: lines that were not hotstrings at all.</summary>
        public int NotHotstringCount { get; internal set; }

        internal void Skip(int lineNumber)
        {
            SkippedCount++;
            // Every skip is counted, but only the first few line numbers are kept.
            if (_skippedLines.Count < AutocorrectListCodec.ListedSkippedLines)
            {
                _skippedLines.Add(lineNumber);
            }
        }

        internal void Accept(string typo, string correction, int lineNumber)
        {
            if (_index.TryGetValue(typo, out var position))
            {
                // A repeated typo updates its entry even once the cap is reached, since it adds no
                // new entry.
                _entries[position] = new KeyValuePair<string, string>(typo, correction);
                return;
            }

            // At most 100000 distinct typos are kept. Any further new typo is counted as a skipped
            // line.
            if (_entries.Count >= 100000)
            {
                Skip(lineNumber);
                return;
            }

            _index[typo] = _entries.Count;
            _entries.Add(new KeyValuePair<string, string>(typo, correction));
        }
    }
}
