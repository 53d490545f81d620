namespace Input.Observer.Config.Core.Plugins;

/// <summary>Client-side checks for plugin names and keys.
/// </summary>
public static class PluginNaming
{
    /// <summary>2-16 chars, A-Z start, then letters or digits.</summary>
    public static bool IsValidPrefix(string? prefix)
    {
        // The first character must be an upper-case ASCII letter, so "Ab1" passes and "aB" or "1A"
        // fail; null and lengths outside 2-16 fail before any indexing.
        if (prefix is null || prefix.Length is < 2 or > 16 || prefix[0] is < 'A' or > 'Z')
            return false;
        foreach (var c in prefix)
        {
            // Only ASCII letters and digits pass; accented letters and symbols fail even when
            // char.IsLetter would accept them.
            if (!((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')))
                return false;
        }
        return true;
    }

    /// <summary>1-32 chars, a-z start, a-z 0-9 _.</summary>
    public static bool IsValidEventKey(string? key)
    {
        // Null, empty and over-long keys fail before key[0] is read, so the index never throws.
        if (key is null || key.Length is < 1 or > 32 || key[0] is < 'a' or > 'z')
            return false;
        foreach (var c in key)
        {
            if (!((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '_'))
                return false;
        }
        return true;
    }

    /// <summary>1-32 lower-case product key (a-z, 0-9, hyphen).</summary>
    public static bool IsValidProductKey(string? key)
    {
        // Unlike event keys, any allowed character may come first, so "-a" and "9x" pass.
        if (key is null || key.Length is < 1 or > 32)
            return false;
        foreach (var c in key)
        {
            if (!((c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-'))
                return false;
        }
        return true;
    }
}
