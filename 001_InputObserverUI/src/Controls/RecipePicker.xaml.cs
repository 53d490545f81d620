/*
 * Fills ChipsHost with buttons for adding steps. Each recipe category gets a chip that runs
 * PickCommand. A chip showing the built-in count opens a browser, a set-variable chip is bound
 * straight to its command, and a control-flow chip opens a menu of step kinds. Any change to
 * Categories, Catalog, AddBuiltinCommand, AddControlFlowCommand or SetVariableCommand, or a
 * Changed event from the catalog, clears every chip and builds them again. PickCommand has no
 * change callback because the category chips read it only when clicked.
 */
using System.Windows;
using System.Windows.Controls;
using Input.Observer.Config.Core.Steps;
using Input.Observer.UI.Resources;

namespace Input.Observer.UI.Controls;

public partial class RecipePicker
{
	public RecipePicker()
	{
		InitializeComponent();
		// InitializeComponent must run first because it creates ChipsHost; with no properties set
		// yet, this leaves the host empty.
		BuildChips();
	}

	public static readonly DependencyProperty CategoriesProperty =
		DependencyProperty.Register(nameof(Categories),
			typeof(IEnumerable<RecipeCategory>), typeof(RecipePicker),
			new PropertyMetadata(null, OnChipInputChanged));

	/// <summary>
	/// The catalog change callback also moves the catalog's Changed subscription, so the chips
	/// follow edits to the catalog's contents.
	/// </summary>
	public static readonly DependencyProperty CatalogProperty =
		DependencyProperty.Register(nameof(Catalog),
			typeof(IBuiltinCatalog), typeof(RecipePicker),
			new PropertyMetadata(null, OnCatalogChanged));

	public static readonly DependencyProperty PickCommandProperty =
		DependencyProperty.Register(nameof(PickCommand),
			typeof(System.Windows.Input.ICommand), typeof(RecipePicker), new PropertyMetadata(null));

	public static readonly DependencyProperty AddBuiltinCommandProperty =
		DependencyProperty.Register(nameof(AddBuiltinCommand),
			typeof(System.Windows.Input.ICommand), typeof(RecipePicker),
			new PropertyMetadata(null, OnChipInputChanged));

	public static readonly DependencyProperty AddControlFlowCommandProperty =
		DependencyProperty.Register(nameof(AddControlFlowCommand),
			typeof(System.Windows.Input.ICommand), typeof(RecipePicker),
			new PropertyMetadata(null, OnChipInputChanged));

	public static readonly DependencyProperty SetVariableCommandProperty =
		DependencyProperty.Register(nameof(SetVariableCommand),
			typeof(System.Windows.Input.ICommand), typeof(RecipePicker),
			new PropertyMetadata(null, OnChipInputChanged));

	public IEnumerable<RecipeCategory>? Categories
	{
		get => (IEnumerable<RecipeCategory>?)GetValue(CategoriesProperty);
		set => SetValue(CategoriesProperty, value);
	}

	public IBuiltinCatalog? Catalog
	{
		get => (IBuiltinCatalog?)GetValue(CatalogProperty);
		set => SetValue(CatalogProperty, value);
	}

	public System.Windows.Input.ICommand? PickCommand
	{
		get => (System.Windows.Input.ICommand?)GetValue(PickCommandProperty);
		set => SetValue(PickCommandProperty, value);
	}

	public System.Windows.Input.ICommand? AddBuiltinCommand
	{
		get => (System.Windows.Input.ICommand?)GetValue(AddBuiltinCommandProperty);
		set => SetValue(AddBuiltinCommandProperty, value);
	}

	public System.Windows.Input.ICommand? AddControlFlowCommand
	{
		get => (System.Windows.Input.ICommand?)GetValue(AddControlFlowCommandProperty);
		set => SetValue(AddControlFlowCommandProperty, value);
	}

	public System.Windows.Input.ICommand? SetVariableCommand
	{
		get => (System.Windows.Input.ICommand?)GetValue(SetVariableCommandProperty);
		set => SetValue(SetVariableCommandProperty, value);
	}

	private static void OnChipInputChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
		((RecipePicker)d).BuildChips();

	private static void OnCatalogChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
	{
		var picker = (RecipePicker)d;
		// A weak subscription keeps the catalog from holding the picker alive; the old catalog is
		// unhooked first so it no longer triggers rebuilds.
		if (e.OldValue is IBuiltinCatalog oldCatalog)
			WeakEventManager<IBuiltinCatalog, EventArgs>.RemoveHandler(oldCatalog, nameof(IBuiltinCatalog.Changed), picker.OnCatalogContentChanged);
		if (e.NewValue is IBuiltinCatalog newCatalog)
			WeakEventManager<IBuiltinCatalog, EventArgs>.AddHandler(newCatalog, nameof(IBuiltinCatalog.Changed), picker.OnCatalogContentChanged);
		picker.BuildChips();
	}

	private void OnCatalogContentChanged(object? sender, EventArgs e) => BuildChips();

	/// <summary>
	/// Opens the full built-in list anchored to its chip.
	/// </summary>
	private void OpenBuiltinBrowser(Button chip)
	{
		if (Catalog is not { } catalog)
			return;

		BuiltinBrowser.Open(chip, catalog, Strings.BuiltinBrowserAddStep,
			builtin =>
			{
				// The command is read when a built-in is picked, not when the browser opens, so it
				// may be null by then and nothing runs.
				if (AddBuiltinCommand?.CanExecute(builtin) == true)
					AddBuiltinCommand.Execute(builtin);
			});
	}

	private void OpenControlFlowMenu(Button chip)
	{
		if (AddControlFlowCommand is not { } command)
			return;

		// A new menu is built on every click; each item's IsEnabled comes from CanExecute at open
		// time and does not update while the menu is open.
		var menu = new ContextMenu { PlacementTarget = chip, Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom };
		foreach (var (kind, labelFactory) in ControlFlowEntries)
		{
			// Places a separator before ExitRepeat, setting ExitRepeat and Stop apart from the
			// branch and loop entries above them.
			if (kind == StepControlKind.ExitRepeat)
				menu.Items.Add(new Separator());

			var item = new MenuItem { Header = labelFactory(), IsEnabled = command.CanExecute(kind) };
			item.Click += (_, _) => command.Execute(kind);
			menu.Items.Add(item);
		}
		menu.IsOpen = true;
	}

	/// <summary>
	/// One chip per recipe category, plus chips for the full built-in list, setting a
	/// variable and the control-flow menu, rebuilt whenever any of their inputs changes.
	/// </summary>
	private void BuildChips()
	{
		// Rebuilding from scratch drops the old chips together with the click handlers attached to
		// them.
		ChipsHost.Children.Clear();

		if (Categories is not null)
		{
			foreach (var category in Categories)
			{
				// An empty glyph gives the label alone; otherwise a glyph G and label L give "G
				// L".
				var text = category.Glyph.Length > 0 ? $"{category.Glyph} {category.Label}" : category.Label;
				var chip = NewChip(text, "RecipeChipStyle", null);
				chip.Click += (_, _) =>
					{
						if (PickCommand?.CanExecute(category) == true)
							PickCommand.Execute(category);
					};
				ChipsHost.Children.Add(chip);
			}
		}

		// Both are needed, since the count comes from the catalog and a picked built-in is added
		// through the command.
		if (Catalog is not null && AddBuiltinCommand is not null)
		{
			// With 1234 built-ins this gives "1,234" under en-US, inserted into the all-built-ins
			// format.
			var countText = Catalog.Builtins.Count.ToString("N0", System.Globalization.CultureInfo.CurrentCulture);
			var chip = NewChip(
				string.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.RecipePickerAllBuiltinsFormat, countText),
				"RecipeChipStyle",
				null);
			chip.Click += (_, _) => OpenBuiltinBrowser(chip);
			ChipsHost.Children.Add(chip);
		}

		if (SetVariableCommand is not null)
			ChipsHost.Children.Add(NewChip(Strings.RecipePickerSetVariable, "RecipeChipStyle", SetVariableCommand));

		if (AddControlFlowCommand is not null)
		{
			var chip = NewChip(Strings.RecipePickerControlFlow, "RecipeChipStyle", null);
			chip.Click += (_, _) => OpenControlFlowMenu(chip);
			ChipsHost.Children.Add(chip);
		}
	}

	/// <summary>
	/// Each label is a function, so the string is read each time the menu opens rather than once
	/// when this static array is created.
	/// </summary>
	private static readonly (StepControlKind Kind, Func<string> Label)[] ControlFlowEntries =
		[
			(StepControlKind.If,          () => Strings.RecipePickerControlIf),
			(StepControlKind.IfElse,      () => Strings.RecipePickerControlIfElse),
			(StepControlKind.RepeatTimes, () => Strings.RecipePickerControlRepeatTimes),
			(StepControlKind.RepeatWhile, () => Strings.RecipePickerControlRepeatWhile),
			(StepControlKind.RepeatUntil, () => Strings.RecipePickerControlRepeatUntil),
			(StepControlKind.ExitRepeat,  () => Strings.RecipePickerControlExitRepeat),
			(StepControlKind.Stop,        () => Strings.RecipePickerControlStop),
		];

	/// <summary>
	/// The style is read from this control's Resources through the dictionary indexer, not with
	/// FindResource, so the key has to be reachable from that dictionary.
	/// </summary>
	private Button NewChip(string text, string styleKey, System.Windows.Input.ICommand? command) =>
		new()
		{
			Content = text,
			Style = (Style)Resources[styleKey],
			Command = command
		};
}
