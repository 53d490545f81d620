using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Input.Observer.Config.Core.Autocorrect;

public sealed class AutocorrectRow : INotifyPropertyChanged
{
    private string _typo;
    private string _correction;

    internal AutocorrectRow(AutocorrectList owner, string typo, string correction, long order)
    {
        // Owner is fixed at construction, which is how AutocorrectList.Own rejects rows made by
        // another list.
        Owner = owner;
        _typo = typo;
        _correction = correction;
        Order = order;
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    internal AutocorrectList Owner { get; }

    // The row's position among every row the list has ever held; unlike an index, it does not
    // change when other rows move or are deleted.
    internal long Order { get; }

    // Case is significant here: matching and correcting are both case-sensitive, so
    // lower-casing a typo would silently change which lines the file means.
    public string Typo
    {
        get => _typo;
        // A null value is stored as an empty string, so IsBlank and validation never see null.
        set => SetText(ref _typo, value ?? string.Empty);
    }

    public string Correction
    {
        get => _correction;
        set => SetText(ref _correction, value ?? string.Empty);
    }

    public bool IsBlank => _typo.Length == 0 && _correction.Length == 0;

    public AutocorrectLineProblem Problem { get; private set; } = AutocorrectLineProblem.None;

    public bool IsInvalid => Problem != AutocorrectLineProblem.None;

    // Set when the typo rule failed because the typo is a single character.
    public bool IsTypoTooShort { get; private set; }

    public AutocorrectRowNote Note { get; private set; }

    // Sets the correction without revalidating the list or bumping its revision.
    internal void SetCorrectionQuietly(string correction)
    {
        // The caller is responsible for revalidating. Until then, Problem and the list counts may
        // reflect the old correction.
        _correction = correction;
        Raise(nameof(Correction));
    }

    internal void SetProblem(AutocorrectLineProblem problem)
    {
        // TypoRule with a one-character typo sets tooShort. An empty typo does not set it, because
        // the typo has length 0.
        bool tooShort = problem == AutocorrectLineProblem.TypoRule
            ? _typo.Length is > 0 and < AutocorrectRules.MinTypoLength
            : false;
        // Returning early here avoids raising change events during the revalidation of every row
        // after each edit.
        if (Problem == problem && IsTypoTooShort == tooShort)
        {
            return;
        }

        bool problemChanged = Problem != problem;
        bool tooShortChanged = IsTypoTooShort != tooShort;
        Problem = problem;
        IsTypoTooShort = tooShort;
        if (problemChanged)
        {
            Raise(nameof(Problem));
            Raise(nameof(IsInvalid));
        }

        if (tooShortChanged)
        {
            Raise(nameof(IsTypoTooShort));
        }
    }

    internal void SetNote(AutocorrectRowNote note)
    {
        if (Note == note)
        {
            return;
        }

        Note = note;
        Raise(nameof(Note));
    }

    private void SetText(ref string field, string value, [CallerMemberName] string? name = null)
    {
        // Ordinal comparison means a change of case alone counts as an edit and triggers a
        // revalidation.
        if (string.Equals(field, value, StringComparison.Ordinal))
        {
            return;
        }

        field = value;
        Raise(name);
        // Owner.Edited runs after the field is set, because revalidation reads the new text.
        Owner.Edited();
    }

    private void Raise(string? name)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
