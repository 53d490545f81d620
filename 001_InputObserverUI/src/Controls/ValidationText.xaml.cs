/*
 * Shows a validation message, held in a bindable Message property.
 */
using System.Windows;
using System.Windows.Controls;

namespace Input.Observer.UI.Controls;

/// <summary>Shows a validation message.</summary>
public partial class ValidationText:UserControl
{
    /// <summary>
    /// A dependency property with a null default, so XAML can bind the message and leave it unset.
    /// </summary>
    public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
        nameof(Message), typeof(string), typeof(ValidationText), new PropertyMetadata(null));

    public string? Message
    {
        get=>(string?)GetValue(MessageProperty);
        set=>SetValue(MessageProperty,value);
    }

    public ValidationText()
    {
        InitializeComponent();
    }
}
