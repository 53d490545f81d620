/*
 * Converts the StrokesPlus action steps of one path into either a structured steps body or a
 * script. Translate passes each step to TranslateStep, which calls Emit to dispatch on the method
 * name. Emit appends StepData rows for the step and pushes the values it produces onto a shared
 * State stack, where later steps with stack-fed parameters read them. Args resolves each parameter
 * to a literal, a point, a context expression or a stack value, and throws UntranslatableException
 * for anything else; TranslateStep turns that exception into null. Translate then tries the body
 * codec first and falls back to a script that mixes converted rows with commented original steps.
 */
using System.Globalization;
using System.Text;
using System.Text.Json;
using Input.Observer.Config.Core.Steps;

namespace Input.Observer.Config.Core.ImportExport.StrokesPlus;

/// <summary>
/// Translates the StrokesPlus action steps of a path into OIO <c>steps</c> bodies.
///
/// Translatable steps must be guaranteed a success result: they are emitted only when every argument is
/// a literal or resolves to an identifier the translator itself generated, so neither argument binding
/// nor a call's execution wrapper can fail. Any other step translates to <c>null</c>; the path then
/// becomes a script in which such steps stay as commented StrokesPlus.
///
/// A call's value is captured into a uniquely named identifier (only when read back), while the
/// steps stack carries values between steps for parameters that <c>FromPreviousStepResult</c> reads.
/// </summary>
public sealed class SpStepsTranslator
{
    /// <summary>
    /// Only steps whose Type equals this exact string are considered; a step of any other type
    /// translates to null.
    /// </summary>
    private const string ActionFunctionsType = "StrokesPlus.net.Engine.ActionFunctions";

    /// <summary>
    /// Used twice: to look up parameter kinds for the body codec, and as the function lookup handed
    /// to the script converter.
    /// </summary>
    private readonly IBuiltinCatalog _catalog;

    public SpStepsTranslator(IBuiltinCatalog catalog)
    {
        _catalog = catalog;
    }

    /// <summary>Translates the steps of one path; <see cref="SpTranslation.Empty"/> when there are none.</summary>
    public SpTranslation Translate(IReadOnlyList<SpActionStep> steps)
    {
        if (steps.Count == 0)
        {
            return SpTranslation.Empty;
        }

        // One State serves the whole path, so identifier numbers stay unique across steps and
        // values pushed by one step are visible to the next.
        var state = new State();
        var planned = new List<(SpActionStep Step, List<StepData>? Rows)>();
        foreach (var step in steps)
        {
            // An inactive step yields an empty list rather than null. It adds no rows, pushes
            // nothing and leaves StackUnknown unchanged, but in script form it is still written as
            // a comment.
            var rows = step.Active ? TranslateStep(step, state) : [];
            // The flag is only ever OR-ed, so after the first untranslatable step every later
            // stack read throws, even if that step would have pushed a value.
            state.StackUnknown |= rows is null;
            planned.Add((step, rows));
        }

        // A steps body is attempted only when every step, active or not, produced rows.
        if (planned.All(plan => plan.Rows is not null))
        {
            var rows = planned.SelectMany(plan => plan.Rows!).ToList();
            // This happens when every step is inactive, or every translated step emitted nothing.
            if (rows.Count == 0)
            {
                return SpTranslation.Empty;
            }

            // If the codec cannot render the rows, its Body is null and control falls through to
            // the script form, even though every step was translated.
            var body = StepsBodyCodec.Write(rows, KindsFor).Body;
            if (body is not null)
            {
                return new SpTranslation("steps", body, true);
            }
        }

        var script = new StringBuilder();
        foreach (var (step, rows) in planned)
        {
            // Active steps with at least one row are converted to script text. Untranslated steps,
            // inactive steps and steps that emitted no rows are kept as commented StrokesPlus, in
            // their original order.
            if (rows is not null && rows.Count > 0 && step.Active)
            {
                script.Append(StepsScriptConverter.Convert(rows, _catalog.Find));
            }
            else
            {
                script.Append(SpComments.Step(step)).Append('\n');
            }
        }

        // The third value is true only when all steps translated, which here means the codec
        // rejected the rows. It is false whenever at least one step was left as a comment.
        return new SpTranslation("script", script.ToString().TrimEnd('\n'), planned.All(plan => plan.Rows is not null));
    }

    /// <summary>The parameter kinds of one builtin, so the body codec can render each argument typed.</summary>
    private IReadOnlyList<ParameterValueKind>? KindsFor(string function)
    {
        var builtin = _catalog.Find(function);
        // Null when the catalog does not know the function; otherwise the kinds follow the
        // builtin's parameter order.
        return builtin is null ? null : builtin.Parameters.Select(p => p.Kind).ToList();
    }

    /// <summary>Translates one step, or null when it cannot be translated safely.</summary>
    private List<StepData>? TranslateStep(SpActionStep step, State state)
    {
        // The Method check also covers a step with no method name, which cannot be dispatched.
        if (step.Type != ActionFunctionsType || step.Method is null)
        {
            return null;
        }

        // Args writes into this same list, so any context calls it emits while resolving arguments
        // land before the step's own call.
        var rows = new List<StepData>();
        var args = new Args(step, state, rows);
        try
        {
            // A false return (unknown method, null hotkey, unsupported key string) and a thrown
            // UntranslatableException both discard the partial rows. Values already popped from
            // the stack are not restored, but the null result then sets StackUnknown, so nothing
            // reads them.
            return Emit(step.Method, args, state, rows) ? rows : null;
        }
        catch (UntranslatableException)
        {
            return null;
        }
    }

    private static bool Emit(string method, Args a, State state, List<StepData> rows)
    {
        // Call adds an uncaptured call, while NextValue offers a value to the next step's
        // FromStack parameters.
        void Call(string function, params string[] arguments) => rows.Add(new StepCallData(function, arguments));
        void NextValue(Value value) => state.Stack.Push(value);

        // With down and up both true, one MouseClick is emitted. Otherwise the pointer is moved
        // and separate down/up calls follow as needed; with both false only the move remains.
        bool Click(string x, string y, string buttonParameter)
        {
            // The button is resolved first, so a bad button aborts the step before any row for the
            // click is added.
            var button = Button(a.Raw(buttonParameter));
            var down = a.Bool("down");
            var up = a.Bool("up");
            if (down && up)
            {
                Call("MouseClick", x, y, button);
            }
            else
            {
                Call("MouseMoveTo", x, y);
                if (down)
                {
                    Call("MouseButtonDown", button);
                }
                if (up)
                {
                    Call("MouseButtonUp", button);
                }
            }

            return true;
        }

        switch (method)
        {
            case "Delay":
            case "Sleep":
                Call("UtilityWait", a.Text("milliseconds"));
                return true;
            case "Pause":
                // StrokesPlus seconds become milliseconds: "3" gives "3000". Any non-integer text,
                // including a captured "$name", aborts the step.
                Call("UtilityWait", Seconds(a.Text("seconds")));
                return true;

            case "SendHotKey":
            {
                // Raw reads the stored JSON as is, so the hotkey must be a serialised object, not
                // a stack value. JSON null deserialises to null and yields false.
                var hotkey = JsonSerializer.Deserialize<SpStepHotkey>(a.Raw("hotkey"));
                if (hotkey is null)
                {
                    return false;
                }
                foreach (var press in SpKeys.Chord(hotkey))
                {
                    Call(press.Function, press.Argument);
                }
                return true;
            }
            case "SendKeys":
            {
                var keys = a.Text("sendKeysString");
                // Only plain literal text can be converted at translation time; SpKeys.SendKeys
                // returns null for strings it cannot express.
                if (a.IsLiteralText("sendKeysString"))
                {
                    var press = SpKeys.SendKeys(keys);
                    if (press is null)
                    {
                        return false;
                    }
                    Call(press.Function, press.Argument);
                    return true;
                }

                // For an expression or action variable, the text is only known at run time, so a
                // regex replace runs first. It wraps every '@' not inside braces: "a@b" becomes
                // "a{@}b", while "{@}" stays as is because the next brace after its '@' is a
                // closing one.
                var variable = state.Variable("keys");
                rows.Add(new StepCallData("StringRegexReplace", [keys, "@(?=[^{}]*(?:\\{|$))", "{@}"], variable));
                Call("KeyboardSendKeys", "$" + variable);
                return true;
            }
            case "SendString":
                Call("KeyboardTypeText", a.Text("characters"));
                return true;
            case "SendUnicodeString":
                Call("KeyboardTypeText", a.Text("str"));
                return true;
            case "SendVKey":
                Call("KeyboardPressKey", a.Text("virtualKey"));
                return true;
            case "SendVKeyDown":
                Call("KeyboardKeyDown", a.Text("virtualKey"));
                return true;
            case "SendVKeyUp":
                Call("KeyboardKeyUp", a.Text("virtualKey"));
                return true;
            case "SendShiftDown":
                // Fixed Windows virtual-key codes: 16 Shift, 17 Control, 18 Alt, 91 left Windows
                // key.
                Call("KeyboardKeyDown", "16");
                return true;
            case "SendShiftUp":
                Call("KeyboardKeyUp", "16");
                return true;
            case "SendControlDown":
                Call("KeyboardKeyDown", "17");
                return true;
            case "SendControlUp":
                Call("KeyboardKeyUp", "17");
                return true;
            case "SendAltDown":
                Call("KeyboardKeyDown", "18");
                return true;
            case "SendAltUp":
                Call("KeyboardKeyUp", "18");
                return true;
            case "SendWinDown":
                Call("KeyboardKeyDown", "91");
                return true;
            case "SendWinUp":
                Call("KeyboardKeyUp", "91");
                return true;

            case "MouseMove":
            {
                var point = a.PointArg("point");
                Call("MouseMoveTo", point.X, point.Y);
                return true;
            }
            case "MouseMoveXY":
                Call("MouseMoveTo", a.Text("X"), a.Text("Y"));
                return true;
            case "MouseClick":
            {
                // Both parameter spellings are accepted; "pt" and "btn" win when present.
                var point = a.PointArg(a.Has("pt") ? "pt" : "point");
                return Click(point.X, point.Y, a.Has("btn") ? "btn" : "button");
            }
            case "MouseClickXY":
                return Click(a.Text("X"), a.Text("Y"), "button");
            case "GetCurrentMousePoint":
                // Two captured calls feed a Point such as ("$x1", "$y2") for the next step.
                // Nothing is emitted as a separate row apart from those calls.
                NextValue(new Point(
                    a.Call("MouseGetCursorX", "x"),
                    a.Call("MouseGetCursorY", "y")));
                return true;

            case "ForegroundWindow":
                NextValue(new Scalar(a.Call("WindowGetActive", "window")));
                return true;
            case "GetWindowLocation":
            {
                var window = a.Text("window");
                NextValue(new Point(
                    a.Call("WindowGetX", "x", window),
                    a.Call("WindowGetY", "y", window)));
                return true;
            }
            case "MaximizeWindow":
                Call("WindowMaximize", a.Text("window"));
                return true;
            case "MinimizeWindow":
                Call("WindowMinimize", a.Text("window"));
                return true;
            case "RestoreWindow":
                Call("WindowRestore", a.Text("window"));
                return true;
            case "CloseWindow":
                Call("WindowClose", a.Text("window"));
                return true;
            case "SetForegroundWindow":
                Call("WindowSetActive", a.Text("window"));
                return true;
            case "ToggleWindowAlwaysOnTop":
                Call("WindowToggleTopmost", a.Text("window"));
                return true;
            case "SetWindowAlwaysOnTop":
                Call("WindowSetTopmost", a.Text("window"), a.Text("newValue"));
                return true;
            case "MoveWindowToNextScreen":
                // The call's result is not usable as a value, so Opaque is pushed: a following
                // step that reads it through Text or PointArg aborts instead of binding something
                // wrong.
                Call("WindowSendToNextMonitor", a.Text("window"), "false");
                NextValue(new Opaque());
                return true;
            case "MoveWindowToPreviousScreen":
                Call("WindowSendToPreviousMonitor", a.Text("window"), "false");
                NextValue(new Opaque());
                return true;
            case "MaximizeOrRestoreWindow":
            {
                var window = a.Text("window");
                // A run-time branch: restore when WindowIsMaximized holds, otherwise maximize. The
                // window expression is evaluated in both the condition and the chosen branch.
                rows.Add(new StepIfData(new StepConditionData(
                    StepConditionKind.Call, false, "WindowIsMaximized", [window], "", "", "==", "")));
                Call("WindowRestore", window);
                rows.Add(new StepElseData());
                Call("WindowMaximize", window);
                rows.Add(new StepEndIfData());
                return true;
            }

            case "Run":
                Call("ShellRun", a.Text("command"));
                return true;
            case "RunOrActivate":
                Call("ShellRunOrActivate", a.Text("exeName"));
                return true;
            case "OpenURL":
                // A URL is a launchable target like any other.
                Call("ShellRun", a.Text("url"));
                return true;

            case "StoreDecimal":
            case "StoreString":
            case "StoreNumber":
            case "StoreHandle":
            case "StoreBool":
                // All typed Store variants share one storage call; the value is passed as text
                // whatever its original type.
                Call("StorageSetValue", a.Text("name"), a.Text("value"));
                return true;
            case "StorePoint":
            {
                var name = a.Text("name");
                var point = a.PointArg("value");
                // A point is stored as two keys, e.g. name "pos" gives "pos.X" and "pos.Y".
                // GetStoredPoint reads back the same two keys.
                Call("StorageSetValue", name + ".X", point.X);
                Call("StorageSetValue", name + ".Y", point.Y);
                return true;
            }
            case "GetStoredBool":
            case "GetStoredString":
            case "GetStoredNumber":
            case "GetStoredHandle":
            case "GetStoredDecimal":
                // The value is captured under a "stored" identifier and offered to the next step
                // as a scalar.
                NextValue(new Scalar(a.Call("StorageGetValue", "stored", a.Text("name"))));
                return true;
            case "GetStoredPoint":
            {
                var name = a.Text("name");
                NextValue(new Point(
                    a.Call("StorageGetValue", "x", name + ".X"),
                    a.Call("StorageGetValue", "y", name + ".Y")));
                return true;
            }
            case "DeleteStoredBool":
            case "DeleteStoredDecimal":
            case "DeleteStoredString":
            case "DeleteStoredNumber":
            case "DeleteStoredHandle":
                Call("StorageClearValue", a.Text("name"));
                return true;

            case "MessageBox":
                // The button and icon arguments are fixed, since StrokesPlus passes neither here.
                Call("UIShowMessageBox", a.Text("message"), a.Text("title"), "OK", "None");
                return true;
            case "ShowBalloonTip":
                Call("ShellShowToast", a.Text("title"), a.Text("text"));
                return true;

            case "GetClipboardText":
                NextValue(new Scalar(a.Call("ClipboardGetText", "clipboard")));
                return true;
            case "SetClipboardText":
                Call("ClipboardSetText", a.Text("text"));
                return true;

            case "PlaySound":
                Call("MultimediaPlayWavFile", a.Text("filePath"));
                return true;

            case "RecordTemporaryMacro":
                Call("MacroRecordTemporary");
                return true;
            case "PlayTemporaryMacro":
                // The recording length is unknown at translation time.
                Call("MacroPlayTemporary", "60000");
                return true;

            case "Reload":
                Call("EngineReload");
                return true;
            case "Disable":
                Call("EngineDisable");
                return true;
            case "Enable":
                Call("EngineEnable");
                return true;
            case "DisableNext":
                Call("EngineDisableNextGesture");
                return true;
            case "StopAllScripts":
            case "StopAllActionSteps":
                Call("EngineStopAllActions");
                return true;
            case "Exit":
                Call("EngineExit");
                return true;

            case "OpenSettings":
                Call("UIShowSettings");
                return true;
            case "ConsoleShow":
                Call("UIShowConsole");
                return true;

            // Methods not listed return false, so the whole step translates to null.
            default:
                return false;
        }
    }

    private static string Button(JsonElement value)
    {
        // A string is matched by name, case-insensitively. Any non-string, or a number that is not
        // an Int32, leaves -1 for the numeric match.
        var name = value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        var number = value.ValueKind == JsonValueKind.Number && value.TryGetInt32(out var n) ? n : -1;
        // "Right" or "RIGHT" gives "1". A string that matches no name falls through to the numeric
        // switch with -1, and anything unmatched there throws.
        return name?.ToLowerInvariant() switch
        {
            "left" => "0",
            "right" => "1",
            "middle" => "2",
            "xbutton1" or "x1" => "3",
            "xbutton2" or "x2" => "4",
            _ => number switch
            {
                SpMouseButtons.Left => "0",
                SpMouseButtons.Right => "1",
                SpMouseButtons.Middle => "2",
                SpMouseButtons.XButton1 => "3",
                SpMouseButtons.XButton2 => "4",
                _ => throw new UntranslatableException(),
            },
        };
    }

    private static string Seconds(string seconds)
    {
        // Only an invariant-culture integer passes: "1.5", "" and expressions throw.
        if (!int.TryParse(
                seconds,
                NumberStyles.Integer,
                CultureInfo.InvariantCulture,
                out var value))
        {
            throw new UntranslatableException();
        }

        // Widening to long before multiplying keeps int.MaxValue seconds from overflowing: 2147483
        // gives "2147483000".
        return ((long)value * 1000).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Stack entries and resolved arguments are one of the three shapes below.
    /// </summary>
    private abstract record Value();

    /// <summary>
    /// The text is a literal, a captured "$name", or a context expression such as
    /// "ContextGetWindow()".
    /// </summary>
    private sealed record Scalar(string Text) : Value;

    /// <summary>
    /// Each coordinate is text in the same forms as a Scalar, e.g. raw JSON numbers or "$x1".
    /// </summary>
    private sealed record Point(string X, string Y) : Value;

    /// <summary>A value of unusable type produced where none is expected; reading it aborts the step.</summary>
    private sealed record Opaque() : Value;

    private sealed class State
    {
        /// <summary>
        /// Shared by every identifier in the path. The first Variable("keys") gives "keys1" and a
        /// following Variable("x") gives "x2", even when a failed step's rows were discarded.
        /// </summary>
        private int _next;

        /// <summary>True once a step could not be translated, so the stack's contents are unknown.</summary>
        public bool StackUnknown { get; set; }
        /// <summary>
        /// Pushed by Emit through NextValue and read by Args.Get for FromStack parameters.
        /// </summary>
        public Stack<Value> Stack { get; } = new();

        public string Variable(string stem) => stem + (++_next).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Used only for control flow inside a step; TranslateStep catches it and returns null.
    /// </summary>
    private sealed class UntranslatableException : Exception;

    /// <summary>
    /// Resolves the parameters of one step; it shares the path's State and writes any calls it
    /// needs into that step's rows.
    /// </summary>
    private sealed class Args(SpActionStep step, State state, List<StepData> rows)
    {
        private SpStepParameter? Find(string name)
        {
            // The name match is exact and case-sensitive. A null parameter list makes every lookup
            // return null.
            return step.MethodParameters?.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.Ordinal));
        }

        public Value Get(string name)
        {
            // A missing parameter always aborts the step, whether or not it is read from the
            // stack.
            var parameter = Find(name) ?? throw new UntranslatableException();
            if (parameter.FromStack)
            {
                // The value left by the previous step. An unknown or empty stack could bind null, and a
                // missing step has no result at all; neither fits in a literal or an identifier.
                if (state.StackUnknown || state.Stack.Count == 0)
                {
                    throw new UntranslatableException();
                }
                // LeaveOnStack peeks, so a later step can read the same value again; otherwise the
                // value is consumed.
                return parameter.LeaveOnStack ? state.Stack.Peek() : state.Stack.Pop();
            }

            // Action-variable strings are checked before the plain-string case, so
            // "_actionVar.Window" becomes an expression rather than literal text.
            if (parameter.Value.ValueKind == JsonValueKind.String
                && parameter.Value.GetString() is { } value
                && value.StartsWith("_actionVar.", StringComparison.Ordinal))
            {
                // Plain context references map to expression text with no rows. Point, title and
                // class references emit captured calls first. Each read emits fresh calls, and an
                // unknown reference throws.
                return ActionVar(value);
            }

            // Numbers keep their raw JSON text, so 1.50 stays "1.50". Null, arrays and objects
            // without numeric X and Y all abort the step.
            return parameter.Value.ValueKind switch
            {
                JsonValueKind.String => new Scalar(parameter.Value.GetString()!),
                JsonValueKind.Number => new Scalar(parameter.Value.GetRawText()),
                JsonValueKind.True => new Scalar("true"),
                JsonValueKind.False => new Scalar("false"),
                JsonValueKind.Object when TryPoint(parameter.Value) is { } point => point,
                _ => throw new UntranslatableException(),
            };
        }

        public string Text(string name)
        {
            // Points and Opaque values are rejected, so a scalar-only parameter fed a point aborts
            // the step.
            return Get(name) is Scalar { Text: var text } ? text : throw new UntranslatableException();
        }

        /// <summary>An argument that must be a point.</summary>
        public Point PointArg(string name) => Get(name) as Point ?? throw new UntranslatableException();

        /// <summary>
        /// Only these four spellings are accepted: "1", "TRUE" or a captured "$name" abort the
        /// step.
        /// </summary>
        public bool Bool(string name) => Text(name) switch
        {
            "true" or "True" => true,
            "false" or "False" => false,
            _ => throw new UntranslatableException(),
        };

        /// <summary>A parameter read as-is; the step must have it.</summary>
        public JsonElement Raw(string name) => Find(name)?.Value ?? throw new UntranslatableException();

        /// <summary>
        /// Presence only: the value may still fail to resolve later.
        /// </summary>
        public bool Has(string name) => Find(name) is not null;

        /// <summary>True when the named parameter is plain text rather than a previous step's value or an
        /// action variable reference.</summary>
        public bool IsLiteralText(string name)
        {
            var parameter = Find(name);
            // A missing parameter, a stack value, a non-string value or an "_actionVar." string
            // all count as not literal.
            return parameter is { FromStack: false } &&
                   parameter.Value.ValueKind == JsonValueKind.String &&
                   !(parameter.Value.GetString() ?? "").StartsWith("_actionVar.", StringComparison.Ordinal);
        }

        /// <summary>The point shape StrokesPlus serialises: two numbers named X and Y. Other shapes are
        /// not translated.</summary>
        private static Point? TryPoint(JsonElement value)
        {
            // Property names are matched case-sensitively and extra properties are ignored;
            // {"X":1,"Y":"2"} is rejected because Y is a string.
            if (!value.TryGetProperty("X", out var x) || !value.TryGetProperty("Y", out var y) ||
                x.ValueKind != JsonValueKind.Number || y.ValueKind != JsonValueKind.Number)
            {
                return null;
            }

            return new Point(x.GetRawText(), y.GetRawText());
        }

        /// <summary>References the wrapper has a function for, translated to expressions.</summary>
        private Value ActionVar(string reference) => reference switch
        {
            "_actionVar.Window" => new Scalar("ContextGetWindow()"),
            "_actionVar.Control" => new Scalar("ContextGetControl()"),
            "_actionVar.GestureName" => new Scalar("ContextGetGestureName()"),
            "_actionVar.ActionName" => new Scalar("ContextGetActionName()"),
            "_actionVar.ApplicationName" => new Scalar("ContextGetApplicationName()"),

            "_actionVar.StartPoint" => new Point(
                Call("ContextGetPointX", "startX", "0"),
                Call("ContextGetPointY", "startY", "0")),
            "_actionVar.StartPoint.X" => new Scalar(Call("ContextGetPointX", "startX", "0")),
            "_actionVar.StartPoint.Y" => new Scalar(Call("ContextGetPointY", "startY", "0")),

            "_actionVar.Window.Title" => new Scalar(Call("WindowGetTitle", "title", "ContextGetWindow()")),
            "_actionVar.Window.ClassName" => new Scalar(Call("WindowGetClassName", "className", "ContextGetWindow()")),
            "_actionVar.Control.Title" => new Scalar(Call("WindowGetTitle", "title", "ContextGetControl()")),
            "_actionVar.Control.ClassName" => new Scalar(Call("WindowGetClassName", "className", "ContextGetControl()")),
            _ => throw new UntranslatableException(),
        };

        /// <summary>Emits a call whose value is captured for later reads and returns its expression.</summary>
        public string Call(string function, string stem, params string[] arguments)
        {
            // Uses the same path-wide counter as State.Variable, so a "$startX3" from a context
            // read never collides with another identifier.
            var variable = state.Variable(stem);
            rows.Add(new StepCallData(function, arguments, variable));
            return "$" + variable;
        }
    }
}
