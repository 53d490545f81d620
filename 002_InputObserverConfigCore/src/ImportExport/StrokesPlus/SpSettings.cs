using System.Text.Json;
using System.Text.Json.Serialization;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>
/// A decoded StrokesPlus.net settings document: the JSON object the program keeps its
/// configuration in. Property names follow the file's own; lists and nested objects the
/// file leaves out stay null. Only the members the conversion reads are modelled; the
/// features it only reports as dropped are kept as raw JSON.
/// </summary>
public sealed class SpSettings
{
    public SpApplication GlobalApplication { get; set; } = new();
    public List<SpApplication>? Applications { get; set; }
    public List<SpIgnoredApplication>? IgnoredApplications { get; set; }
    public List<SpGesture>? Gestures { get; set; }
    public List<SpHotkey>? Hotkeys { get; set; }
    public List<SpExclusionZone>? MouseHookExclusionZones { get; set; }

    /// <summary>A <see cref="SpStrokeButton"/> value.</summary>
    public int StrokeButton { get; set; }
    public int SecondaryStrokeButton { get; set; }
    public int CancelDelay { get; set; }
    public bool ResetCancelDelayOnMovement { get; set; }
    /// <summary>An <see cref="SpIgnoreKey"/> index; <see cref="IgnoreKeyList"/> wins when it has entries.</summary>
    public int IgnoreKey { get; set; } = SpIgnoreKey.None;
    public List<int>? IgnoreKeyList { get; set; }
    public int MinGestureStartDistance { get; set; }
    public bool AlwaysActivateWindowOnGestureComplete { get; set; }
    public bool SendKeysForAppCommands { get; set; }
    public int MatchProbabilityThreshold { get; set; }
    public int MatchPrecision { get; set; } = 100;

    public bool DisableTextExpansionTriggerUseSpace { get; set; }
    public bool DisableTextExpansionTriggerUseTab { get; set; }
    public bool DisableTextExpansionTriggerUseEnter { get; set; }
    public bool DisableTextExpansionRestoreClipboard { get; set; }

    public bool ShowGestureHints { get; set; }
    public int HintShowDelay { get; set; }
    public int HintPadding { get; set; }
    public double HintOpacity { get; set; } = 1;
    /// <summary>An <see cref="SpHintLocation"/> value.</summary>
    public int HintLocation { get; set; }
    public SpPoint? HintLocationCustom { get; set; }
    public SpColor? HintBackColor { get; set; }
    public SpColor? HintForeColor { get; set; }
    public SpFont? HintAppFont { get; set; }
    public SpFont? HintActionFont { get; set; }
    public SpFont? HintTipFont { get; set; }

    public bool DrawGesture { get; set; }
    public int PenWidth { get; set; }
    public double PenOpacity { get; set; } = 1;
    public SpColorRef? PenColor { get; set; }
    public SpColorRef? SecondaryPenColor { get; set; }

    public bool FireOnMouseWheel { get; set; }
    public bool FireOnLeftClick { get; set; }
    public bool FireOnMiddleClick { get; set; }
    public bool FireOnRightClick { get; set; }
    public bool FireOnX1Click { get; set; }
    public bool FireOnX2Click { get; set; }
    public bool MouseWheelTick { get; set; }
    public bool HorzMouseWheelTick { get; set; }
    public bool FireOnLoadAction { get; set; }
    public bool FireOnCloseAction { get; set; }
    public bool FireOnDeviceChange { get; set; }
    public bool FireOnWindowFocus { get; set; }
    public bool FireOnRelease { get; set; }
    public bool ConsumeLeftClick { get; set; }
    public bool ConsumeMiddleClick { get; set; }
    public bool ConsumeRightClick { get; set; }
    public bool ConsumeX1Click { get; set; }
    public bool ConsumeX2Click { get; set; }
    public bool ConsumeWheelTick { get; set; }
    public bool ConsumeHWheelTick { get; set; }

    public SpBaseAction? LeftClickAction { get; set; }
    public SpBaseAction? MiddleClickAction { get; set; }
    public SpBaseAction? RightClickAction { get; set; }
    public SpBaseAction? X1ClickAction { get; set; }
    public SpBaseAction? X2ClickAction { get; set; }
    public SpBaseAction? VerticalWheelTickAction { get; set; }
    public SpBaseAction? HorizontalWheelTickAction { get; set; }
    public SpBaseAction? OnLoadAction { get; set; }
    public SpBaseAction? OnCloseAction { get; set; }
    public SpBaseAction? DeviceChangeAction { get; set; }
    public SpBaseAction? WindowFocusAction { get; set; }
    public SpBaseAction? StrokeReleaseAction { get; set; }
    public SpBaseAction? NoMatchAction { get; set; }
    public SpBaseAction? WindowCreatedAction { get; set; }
    public SpBaseAction? WindowDestroyedAction { get; set; }
    public SpBaseAction? LanguageChangedAction { get; set; }

    public bool RockerSupport { get; set; }
    public bool OnlyAllowDefinedApps { get; set; }
    public bool PreventCaptureOnFullScreenWindows { get; set; }
    public bool RelayGestureOnNoMatch { get; set; }
    public bool PlaySoundOnNoMatch { get; set; }
    public bool KeepHotkeysActiveWhenDisabled { get; set; }

    public JsonElement? CustomFloaters { get; set; }
    public JsonElement? FloaterLayouts { get; set; }
    public JsonElement? SavedMacros { get; set; }
    public JsonElement? SavedStrings { get; set; }
    public JsonElement? UserLibraries { get; set; }
    public JsonElement? PlugInSearchLocations { get; set; }
}

/// <summary>The window criteria an application and an ignored application share.</summary>
public abstract class SpApplicationBase
{
    public string? Description { get; set; }
    public bool Active { get; set; }
    public SpMatchCriteria? FileName { get; set; }
    public SpMatchCriteria? FilePath { get; set; }
    public SpMatchCriteria? RootClassName { get; set; }
    public SpMatchCriteria? RootWindowText { get; set; }
    public SpMatchCriteria? OwnerClassName { get; set; }
    public SpMatchCriteria? OwnerWindowText { get; set; }
    public SpMatchCriteria? ParentClassName { get; set; }
    public SpMatchCriteria? ParentWindowText { get; set; }
    public SpMatchCriteria? ControlClassName { get; set; }
    public SpMatchCriteria? ControlWindowText { get; set; }
    public int? ControlID { get; set; }
}

/// <summary>An application (or the global application) with its actions and expansions.</summary>
public sealed class SpApplication : SpApplicationBase
{
    public bool NoGlobalActions { get; set; }
    /// <summary>Milliseconds; below zero means the global delay applies.</summary>
    public int CancelDelay { get; set; } = -1;
    /// <summary>An <see cref="SpRegionType"/> value.</summary>
    public int RegionType { get; set; }
    public int RegionCustomRows { get; set; }
    public int RegionCustomCols { get; set; }
    /// <summary>An <see cref="SpBeforeAfter"/> value.</summary>
    public int UseBeforeAction { get; set; }
    public int UseAfterAction { get; set; }
    public SpBaseAction? BeforeAction { get; set; }
    public SpBaseAction? AfterAction { get; set; }
    public List<SpAction>? Actions { get; set; }
    public List<SpTextExpansion>? TextExpansions { get; set; }
    public List<SpExclusionZone>? MouseHookExclusionZones { get; set; }
}

/// <summary>An application StrokesPlus leaves alone.</summary>
public sealed class SpIgnoredApplication : SpApplicationBase
{
    public bool IgnoreFullScreen { get; set; }
    public bool DisableOnFocus { get; set; }
}

/// <summary>One window criterion: a text, matched literally or as a regular expression.</summary>
public sealed class SpMatchCriteria
{
    public string? Value { get; set; }
    public bool IsRegex { get; set; }
}

/// <summary>What every runnable item carries: its name and a script or a list of steps.</summary>
public class SpBaseAction
{
    public string? Category { get; set; }
    public string? Description { get; set; }
    public string? Comments { get; set; }
    public bool Active { get; set; }
    /// <summary>An <see cref="SpActionType"/> value: 0 runs <see cref="Steps"/>, anything else <see cref="Script"/>.</summary>
    public int Type { get; set; }
    public string? Script { get; set; }
    public List<SpActionStep>? Steps { get; set; }
}

/// <summary>A gesture action, with the buttons and keys that must be held for it.</summary>
public sealed class SpAction : SpBaseAction
{
    public string? GestureName { get; set; }
    /// <summary>An <see cref="SpModifierCapture"/> value.</summary>
    public int Capture { get; set; }
    public bool UseSecondaryStrokeButton { get; set; }
    public bool Control { get; set; }
    public bool Alt { get; set; }
    public bool Shift { get; set; }
    public bool Left { get; set; }
    public bool Middle { get; set; }
    public bool Right { get; set; }
    public bool X1 { get; set; }
    public bool X2 { get; set; }
    public bool WheelUp { get; set; }
    public bool WheelDown { get; set; }
    /// <summary>The region cells the action is limited to, 1-based.</summary>
    public List<SpRegionCell>? RegionColRows { get; set; }
}

/// <summary>A cell of an application's region grid, 1-based.</summary>
public sealed class SpRegionCell
{
    public int RegionRow { get; set; }
    public int RegionColumn { get; set; }
}

/// <summary>A global hotkey and what it runs.</summary>
public sealed class SpHotkey : SpBaseAction
{
    /// <summary>The virtual key; 0 means none was set.</summary>
    public int Key { get; set; }
    public bool Control { get; set; }
    public bool Alt { get; set; }
    public bool Shift { get; set; }
    public bool Win { get; set; }
    public bool NotGlobal { get; set; }
    public bool Consume { get; set; }
}

/// <summary>A text expansion: the token typed and what replaces it.</summary>
public sealed class SpTextExpansion : SpBaseAction
{
    public string? Token { get; set; }
    /// <summary>An <see cref="SpTextExpansionType"/> value.</summary>
    public int TextExpansionType { get; set; }
    public string? Text { get; set; }
    public string? RichText { get; set; }
    public string? HTML { get; set; }
    public string? SendKeysCommand { get; set; }
}

/// <summary>One step of a step list: a method of a .NET type and its parameters.</summary>
public sealed class SpActionStep
{
    public bool Active { get; set; }
    /// <summary>The full name of the type the method belongs to.</summary>
    public string? Type { get; set; }
    public string? Method { get; set; }
    public List<SpStepParameter>? MethodParameters { get; set; }
}

/// <summary>A parameter of a step: a JSON value, or the result of the previous step.</summary>
public sealed class SpStepParameter
{
    public string? Name { get; set; }
    public JsonElement Value { get; set; }
    [JsonPropertyName("FromPreviousStepResult")]
    public bool FromStack { get; set; }
    public bool LeaveOnStack { get; set; }
}

/// <summary>A hotkey value as a SendHotKey step gives it.</summary>
public sealed class SpStepHotkey
{
    public int Key { get; set; }
    public bool Control { get; set; }
    public bool Alt { get; set; }
    public bool Shift { get; set; }
    public bool Win { get; set; }
}

/// <summary>A gesture: its name and the point patterns that draw it.</summary>
public sealed class SpGesture
{
    public string? Name { get; set; }
    public bool Active { get; set; }
    public List<SpPointPattern>? PointPatterns { get; set; }
}

/// <summary>One drawing of a gesture.</summary>
public sealed class SpPointPattern
{
    public List<SpPoint>? Points { get; set; }
}

public sealed class SpPoint
{
    public int X { get; set; }
    public int Y { get; set; }
}

public sealed class SpRectangle
{
    public int X { get; set; }
    public int Y { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
}

/// <summary>A screen area where the mouse hook lets strokes through.</summary>
public sealed class SpExclusionZone
{
    public string? Description { get; set; }
    public bool Active { get; set; }
    public SpRectangle? Rectangle { get; set; }
    public bool Relative { get; set; }
    public bool RelativeToScreen { get; set; }
    public bool ScaleLeft { get; set; }
    public bool ScaleTop { get; set; }
    public bool ScaleWidth { get; set; }
    public bool ScaleHeight { get; set; }
    public bool FixedRightBorder { get; set; }
    public bool FixedBottomBorder { get; set; }
    public bool PrimaryStrokeButton { get; set; }
    public bool SecondaryStrokeButton { get; set; }
    public bool VerticalMouseWheelScroll { get; set; }
    public bool HorizontalMouseWheelScroll { get; set; }
}

/// <summary>A font as the file keeps it.</summary>
public sealed class SpFont
{
    public SpFontFamily? FontFamily { get; set; }
    public double Size { get; set; }
    public double SizeInPoints { get; set; }
    public bool Bold { get; set; }
    public bool Italic { get; set; }
}

public sealed class SpFontFamily
{
    public string? Name { get; set; }
}

/// <summary>
/// A color as the file keeps it: a name ("Red"), "R, G, B" or "A, R, G, B" text, an ARGB
/// number, or an object with A, R, G and B. An empty text is the empty color.
/// </summary>
[JsonConverter(typeof(SpColorConverter))]
public sealed record SpColor(uint Argb, bool IsEmpty = false)
{
    public uint ToArgb() => Argb;
}

/// <summary>
/// A pen color, a Win32 COLORREF (0x00BBGGRR) as a number or an object with R, G and B;
/// it has no alpha, so it is always opaque.
/// </summary>
[JsonConverter(typeof(SpColorRefConverter))]
public sealed record SpColorRef(byte R, byte G, byte B)
{
    public uint ToArgb() => 0xFF000000u | (uint)R << 16 | (uint)G << 8 | B;
}

/// <summary>A stroke button: the mouse button bits the file stores (see <see cref="SpMouseButtons"/>).</summary>
public enum SpStrokeButton
{
    None = SpMouseButtons.None,
    Left = SpMouseButtons.Left,
    Right = SpMouseButtons.Right,
    Middle = SpMouseButtons.Middle,
    XButton1 = SpMouseButtons.XButton1,
    XButton2 = SpMouseButtons.XButton2,
}

/// <summary>One line of the import report: what kind, about what, and where.</summary>
public sealed record SpReportEntry(SpReportKind Kind, string Subject, string Detail, string Context);

internal sealed class SpColorConverter : JsonConverter<SpColor>
{
    public override SpColor? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.Null:
                return null;
            case JsonTokenType.Number:
                return new SpColor(unchecked((uint)reader.GetInt64()));
            case JsonTokenType.String:
                string text = reader.GetString()!.Trim();
                if (text.Length == 0)
                {
                    return new SpColor(0, true);
                }

                string[] parts = text.Split(',');
                if (parts.Length is 3 or 4)
                {
                    byte[] values = [.. parts.Select(p => byte.Parse(p.Trim(), System.Globalization.CultureInfo.InvariantCulture))];
                    return values.Length == 3
                        ? new SpColor(0xFF000000u | (uint)values[0] << 16 | (uint)values[1] << 8 | values[2])
                        : new SpColor((uint)values[0] << 24 | (uint)values[1] << 16 | (uint)values[2] << 8 | values[3]);
                }

                // A name the framework does not know gives no color at all.
                System.Drawing.Color named = System.Drawing.Color.FromName(text);
                return named.IsKnownColor ? new SpColor((uint)named.ToArgb()) : new SpColor(0, true);
            default:
                using (JsonDocument document = JsonDocument.ParseValue(ref reader))
                {
                    JsonElement o = document.RootElement;
                    if (o.TryGetProperty("IsEmpty", out JsonElement empty) && empty.ValueKind == JsonValueKind.True)
                    {
                        return new SpColor(0, true);
                    }

                    uint Channel(string name, uint fallback) =>
                        o.TryGetProperty(name, out JsonElement v) && v.TryGetByte(out byte b) ? b : fallback;
                    return new SpColor(Channel("A", 255) << 24 | Channel("R", 0) << 16 | Channel("G", 0) << 8 | Channel("B", 0));
                }
        }
    }

    public override void Write(Utf8JsonWriter writer, SpColor value, JsonSerializerOptions options) =>
        writer.WriteNumberValue(value.Argb);
}

internal sealed class SpColorRefConverter : JsonConverter<SpColorRef>
{
    public override SpColorRef? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }

        if (reader.TokenType == JsonTokenType.Number)
        {
            // COLORREF keeps red in the lowest byte.
            uint value = unchecked((uint)reader.GetInt64());
            return new SpColorRef((byte)value, (byte)(value >> 8), (byte)(value >> 16));
        }

        using JsonDocument document = JsonDocument.ParseValue(ref reader);
        JsonElement o = document.RootElement;
        byte Channel(string name) => o.ValueKind == JsonValueKind.Object && o.TryGetProperty(name, out JsonElement v) && v.TryGetByte(out byte b) ? b : (byte)0;
        return new SpColorRef(Channel("R"), Channel("G"), Channel("B"));
    }

    public override void Write(Utf8JsonWriter writer, SpColorRef value, JsonSerializerOptions options) =>
        writer.WriteNumberValue(value.R | value.G << 8 | value.B << 16);
}
