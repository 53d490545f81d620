namespace Input.Observer.Config.Core.Steps;

/// <summary>
/// The builtins that hold something the application already knows, so that a user
/// can hand it to
/// an argument rather than copy it:
/// <c>Focus(ContextGetWindow())</c>.
/// </summary>
public static class StepValueSources
{
	/// <summary>
	/// What an argument can be handed, paired with the builtin that gives it, in
	/// the order the list shows them: the trigger first, then the desktop.
	/// </summary>
	public static readonly IReadOnlyList<StepValueSource> All =
	[
		new("ContextGetWindow", StepValueSourceGroup.Trigger),
		new("ContextGetControl", StepValueSourceGroup.Trigger),
		new("ContextGetGestureName", StepValueSourceGroup.Trigger),
		new("ContextGetActionName", StepValueSourceGroup.Trigger),
		new("ContextGetApplicationName", StepValueSourceGroup.Trigger),
		new("ContextGetStrokeButton", StepValueSourceGroup.Trigger),
		new("ContextGetBoundingBoxX", StepValueSourceGroup.Trigger),
		new("ContextGetBoundingBoxY", StepValueSourceGroup.Trigger),
		new("ContextGetBoundingBoxWidth", StepValueSourceGroup.Trigger),
		new("ContextGetBoundingBoxHeight", StepValueSourceGroup.Trigger),
		new("ContextGetGestureLength", StepValueSourceGroup.Trigger),
		new("ContextGetWheelDelta", StepValueSourceGroup.Trigger),
		new("ContextGetWheelHorizontal", StepValueSourceGroup.Trigger),
		new("ContextGetEventX", StepValueSourceGroup.Trigger),
		new("ContextGetEventY", StepValueSourceGroup.Trigger),

		// The desktop.
		new("WindowGetActive", StepValueSourceGroup.Desktop),
		new("MouseGetCursorX", StepValueSourceGroup.Desktop),
		new("MouseGetCursorY", StepValueSourceGroup.Desktop),
		new("ClipboardGetText", StepValueSourceGroup.Desktop),
		new("DateTimeGetNow", StepValueSourceGroup.Desktop),
	];

	/// <summary>The call to a builtin as it is written into an argument, with
	/// no arguments of its own.</summary>
	public static string TextFor(string builtin)
	{
		return builtin + "()";
	}

	/// <summary>
	/// The sources that fit an argument, the ones that can hold what it takes,
	/// paired with the builtin behind each.
	/// </summary>
	public static IReadOnlyList<(StepValueSource, BuiltinInfo)> For(ParameterInfo parameter, IBuiltinCatalog catalog)
	{
		return For(parameter.Kind, catalog);
	}

	/// <summary>The sources that fit a given kind of argument, whatever it is
	/// laid on.</summary>
	/// <remarks>
	/// Kind and not argument, for the value of an if, which takes no signature
	/// in the script.
	/// </remarks>
	public static IReadOnlyList<(StepValueSource Source, BuiltinInfo Builtin)> For(ParameterValueKind kind, IBuiltinCatalog catalog)
	{
		return All
			.Select(s => (Source: s, Builtin: catalog.Find(s.Builtin)))
			.Where(s => s.Builtin is not null && Fits(kind, s.Builtin!.ReturnKind))
			.Select(s => (s.Source, s.Builtin!))
			.ToList();
	}

	/// <summary>
	/// What an argument shows at first, before anyone has chosen a source for
	/// it: a bool its false, a window the trigger's window, anything else
	/// nothing.
	/// </summary>
	public static string DefaultText(ParameterInfo parameter)
	{
		return parameter.Kind switch
		{
			ParameterValueKind.Bool => "false",
			ParameterValueKind.Window => TextFor(TargetWindow),
			_ => string.Empty,
		};
	}

	/// <summary>
	/// The trigger's window, which is what a write to a window is aimed at.
	/// </summary>
	public const string TargetWindow = "ContextGetWindow";

	/// <summary>
	/// The variables the steps before <paramref name="row"/> set, in order and
	/// each once. None when the row is not among the rows.
	/// </summary>
	public static IReadOnlyList<string> VariablesBefore(IReadOnlyList<StepRowModel> rows, StepRowModel row)
	{
		var result = new List<string>();
		var seen = new HashSet<string>(StringComparer.Ordinal);
		foreach (var step in rows)
		{
			// Stops at the row, so only variables set by earlier steps are offered; a row that is
			// not found yields none.
			if (ReferenceEquals(step, row)) return result;
			// Invalid names are left out, and the normalized name de-duplicates "$x" and "x".
			if (step.Kind is StepRowKind.Call or StepRowKind.SetValue
				&& StepVariableNames.Validate(step.Variable) == VariableNameError.None
				&& seen.Add(StepVariableNames.Normalize(step.Variable)))
				result.Add(StepVariableNames.Normalize(step.Variable));
		}
		return [];
	}

	/// <summary>
	/// Whether a source's return value can be handed to a parameter of this kind.
	/// </summary>
	private static bool Fits(ParameterValueKind parameter, ParameterValueKind result)
	{
		// An Any parameter takes every source; otherwise the kinds must match, with the one
		// widening below.
		if (parameter == ParameterValueKind.Any || parameter == result) return true;
		// An integer is a number.
		return parameter == ParameterValueKind.Real && result == ParameterValueKind.Integer;
	}
}
