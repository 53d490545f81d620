namespace Input.Observer.Config.Core.Plugins;

/// <summary>The kind of one field of a plugin's own settings.</summary>
public enum SettingKind : byte
{
    /// <summary>
    /// Note and Heading are layout rows and carry no value to read or write.
    /// </summary>
    Bool = 0,
    Int = 1,
    Double = 2,
    Color = 3,
    Text = 4,
    FilePath = 5,
    Choice = 6,
    Note = 7,
    Heading = 8,
}
