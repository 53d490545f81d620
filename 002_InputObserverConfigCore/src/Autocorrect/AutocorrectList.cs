using System.ComponentModel;

namespace Input.Observer.Config.Core.Autocorrect;

public sealed class AutocorrectList : INotifyPropertyChanged
{
    public const int MaxFileBytes = 8388608;

    private readonly List<AutocorrectRow> _rows = [];

    private long _nextRowOrder;

    private byte[] _savedBytes = [];
    // Canonical bytes of _savedBytes: echo detection compares raw bytes, so a parseable but
    // non-canonical file would otherwise echo forever once the list is rewritten.
    private byte[] _savedCanonical = [];

    public event PropertyChangedEventHandler? PropertyChanged;

    public event EventHandler? StateChanged;

    public IReadOnlyList<AutocorrectRow> Rows => _rows;

    public AutocorrectListAvailability Availability { get; private set; }

    public bool IsReadOnly => Availability != AutocorrectListAvailability.Available;

    public bool HasFile { get; private set; }

    public long Revision { get; private set; }

    // These three describe the rows as they currently are, so any edit keeps them live.
    public int EntryCount { get; private set; }

    public int InvalidCount { get; private set; }

    public int BlankCount { get; private set; }

    public byte[] SavedBytes => _savedBytes;

    public long SavedRevision { get; private set; }

    public void Load(byte[] fileBytes)
    {
        // Loading always makes the list editable again, even after MarkUnavailable.
        Availability = AutocorrectListAvailability.Available;
        HasFile = true;
        _savedBytes = fileBytes;
        _rows.Clear();
        // Order restarts from zero because every previous row was just cleared. New orders
        // therefore follow file order, and file order decides which entries exceed the cap.
        _nextRowOrder = 0;
        foreach (KeyValuePair<string, string> pair in AutocorrectListCodec.Parse(fileBytes).Entries)
        {
            _rows.Add(NewRow(pair.Key, pair.Value));
        }

        StructureVersion++;
        // Revision is not reset on load, so the saved revision is aligned to it instead. This
        // keeps it strictly increasing across loads.
        SavedRevision = Revision;
        Revalidate();
        // The canonical form is taken after Revalidate, because ToFileBytes writes only rows that
        // are currently valid.
        _savedCanonical = ToFileBytes();
    }

    public void MarkUnavailable(AutocorrectListAvailability availability)
    {
        Availability = availability;
        HasFile = false;
        _savedBytes = [];
        // An empty list serializes to an empty file, which would read back as "saved".
        _savedCanonical = [];
        _rows.Clear();
        StructureVersion++;
        SavedRevision = Revision;
        Revalidate();
    }

    public void SetAvailability(AutocorrectListAvailability availability)
    {
        if (Availability == availability)
        {
            return;
        }

        Availability = availability;
        // Only StateChanged is raised. Availability changes do not alter Revision, so no save is
        // triggered.
        StateChanged?.Invoke(this, EventArgs.Empty);
    }

    // Advances on every structural edit, never on a text change.
    public long StructureVersion { get; private set; }

    // Non-canonical bytes are re-encoded so that echo detection compares against what the rows
    // themselves would write.
    public void MarkSaved(byte[] bytes, long revision, bool canonical = true)
    {
        _savedBytes = bytes;
        // The parse and write here let a hand-edited file saved elsewhere compare equal to the
        // rows that reproduce it.
        _savedCanonical = canonical
            ? bytes
            : AutocorrectListCodec.Write(AutocorrectListCodec.Parse(bytes).Entries);
        SavedRevision = revision;
    }

    // Null unless the rows produce bytes that differ from what was last saved.
    public byte[]? BytesToSave()
    {
        // This is a fast path. A revision equal to the saved one means no edit since the last load
        // or save. A changed revision can still produce identical bytes, for example after an edit
        // is undone.
        if (Revision == SavedRevision)
        {
            return null;
        }

        byte[] current = ToFileBytes();
        return current.AsSpan().SequenceEqual(_savedCanonical) ? null : current;
    }

    public AutocorrectRow NewRow(string typo = "", string correction = "")
    {
        // Each call consumes an order number, even if the row is never added.
        return new AutocorrectRow(this, typo, correction, _nextRowOrder++);
    }

    public void Insert(int index, AutocorrectRow row)
    {
        _rows.Insert(index, Own(row));
        Restructured();
    }

    public void Add(IEnumerable<AutocorrectRow> rows)
    {
        foreach (AutocorrectRow row in rows)
        {
            // If a foreign row throws partway through, the rows added before it remain without a
            // revalidation.
            _rows.Add(Own(row));
        }

        Restructured();
    }

    public void Remove(IReadOnlyCollection<AutocorrectRow> rows)
    {
        if (rows.Count == 0)
        {
            return;
        }

        // Reference comparison is used because two rows can hold identical text and still be
        // different rows.
        var remove = new HashSet<AutocorrectRow>(rows, ReferenceEqualityComparer.Instance);
        // Rows given that are not in the list are ignored. The version still advances whenever the
        // argument is non-empty.
        _rows.RemoveAll(remove.Contains);
        Restructured();
    }

    public void Clear()
    {
        if (_rows.Count == 0)
        {
            return;
        }

        _rows.Clear();
        Restructured();
    }

    public void ReplaceAll(IEnumerable<AutocorrectRow> rows)
    {
        // The list is emptied before ownership is checked. If a foreign row throws, the rows
        // before it stay and Restructured is not called.
        _rows.Clear();
        foreach (AutocorrectRow row in rows)
        {
            _rows.Add(Own(row));
        }

        Restructured();
    }

    private void Restructured()
    {
        StructureVersion++;
        Edited();
    }

    // Only rows created by this list may be added to it.
    private AutocorrectRow Own(AutocorrectRow row)
    {
        if (!ReferenceEquals(row.Owner, this))
        {
            throw new ArgumentException("The row belongs to another list.", nameof(row));
        }

        return row;
    }

    public byte[] ToFileBytes()
    {
        return AutocorrectListCodec.Write(ValidEntries());
    }

    public IEnumerable<KeyValuePair<string, string>> ValidEntries()
    {
        foreach (AutocorrectRow row in _rows)
        {
            // Invalid, duplicate and over-cap rows are dropped from the file output rather than
            // written as they are.
            if (row.Problem == AutocorrectLineProblem.None && !row.IsBlank)
            {
                yield return new KeyValuePair<string, string>(row.Typo, row.Correction);
            }
        }
    }

    // Called by each row when either of its texts changes: re-validate the whole list (a typo's
    // validity depends on others' text), then bump the revision the save pipeline watches.
    public void Edited()
    {
        Revalidate();
        // Revalidate runs first so that counts and row problems are current when Revision
        // listeners read them.
        Revision++;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Revision)));
    }

    private void Revalidate()
    {
        // Typos are case-sensitive, so counting distinct ones matches what the file can hold.
        var typoCounts = new Dictionary<string, int>(_rows.Count, StringComparer.Ordinal);
        foreach (AutocorrectRow row in _rows)
        {
            if (!row.IsBlank)
            {
                // Blank rows are skipped here so they never count toward a duplicate. A blank row
                // always has an empty typo.
                typoCounts[row.Typo] = typoCounts.TryGetValue(row.Typo, out int n) ? n + 1 : 1;
            }
        }

        var problems = new AutocorrectLineProblem[_rows.Count];
        int candidates = 0;
        for (int i = 0; i < _rows.Count; i++)
        {
            AutocorrectRow row = _rows[i];
            if (row.IsBlank)
            {
                continue;
            }

            AutocorrectLineProblem problem = AutocorrectRules.CheckEntry(row.Typo, row.Correction);
            // Only rows that pass the entry rules can become Duplicate. Every copy of a repeated
            // typo is flagged, including the first, so none of them is written.
            if (problem == AutocorrectLineProblem.None && typoCounts[row.Typo] > 1)
            {
                problem = AutocorrectLineProblem.Duplicate;
            }

            problems[i] = problem;
            if (problem == AutocorrectLineProblem.None)
            {
                candidates++;
            }
        }

        // Valid rows beyond the cap, by creation order, are marked as too many.
        const int MaximumEntries = 100_000;
        if (candidates > MaximumEntries)
        {
            // Only rows still valid after the duplicate check compete for the cap.
            var orders = new long[candidates];
            int k = 0;
            for (int i = 0; i < _rows.Count; i++)
            {
                if (!_rows[i].IsBlank && problems[i] == AutocorrectLineProblem.None)
                {
                    orders[k++] = _rows[i].Order;
                }
            }

            Array.Sort(orders);
            // Rows are sorted by creation order, not list position. With 100,001 valid rows,
            // cutoff is the 100,000th smallest order, so only the newest valid row becomes
            // TooMany. Orders are unique, so exactly the cap stays valid.
            long cutoff = orders[MaximumEntries - 1];
            for (int i = 0; i < _rows.Count; i++)
            {
                if (!_rows[i].IsBlank
                    && problems[i] == AutocorrectLineProblem.None
                    && _rows[i].Order > cutoff)
                {
                    problems[i] = AutocorrectLineProblem.TooMany;
                }
            }
        }

        int entries = 0;
        int invalid = 0;
        int blank = 0;
        for (int i = 0; i < _rows.Count; i++)
        {
            AutocorrectRow row = _rows[i];
            row.SetProblem(problems[i]);
            if (row.IsBlank)
            {
                blank++;
            }
            else if (problems[i] != AutocorrectLineProblem.None)
            {
                invalid++;
            }
            else
            {
                entries++;
            }
        }

        EntryCount = entries;
        InvalidCount = invalid;
        BlankCount = blank;
        // One event for the whole recount rather than one per row.
        StateChanged?.Invoke(this, EventArgs.Empty);
    }
}
