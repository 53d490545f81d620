/*
 * WPF user control whose only code loads its XAML-defined layout.
 */
namespace Input.Observer.UI.Actions;

public partial class ActionBodyEditor : System.Windows.Controls.UserControl
{
    public ActionBodyEditor()
    {
        InitializeComponent();
    }
}
