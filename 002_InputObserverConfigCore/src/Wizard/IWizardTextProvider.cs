namespace Input.Observer.Config.Core.Wizard;

/// <summary>The names and text the wizard writes.</summary>
public interface IWizardTextProvider
{
    string GlobalGroupName { get; }

    string NewGestureName { get; }

    /// <summary>
    /// Builds the default action name from the given parts.
    /// </summary>
    string DefaultActionName(WizardNameParts parts);

    string IgnoreGroupName(string programName);

    string DescribeCombo(string combo);
}
