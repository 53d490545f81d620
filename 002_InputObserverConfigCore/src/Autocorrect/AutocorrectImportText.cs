namespace Input.Observer.Config.Core.Autocorrect
{
    /// <summary>The text of an import file as decoded, with the encoding it was read in. Text is null when only single lines could be decoded.</summary>
    public sealed record AutocorrectImportText(string? Text, AutocorrectImportEncoding Encoding, int CodePage);
}
