namespace Input.Observer.Config.Core.Shell;

/// <summary>A page that keeps its selection when it is left and entered again.</summary>
public interface IRememberedSelection
{
    /// <summary>
    /// Called when the page is left; RestoreSelection puts the selection back when it is entered
    /// again.
    /// </summary>
    PageSelection CaptureSelection();

    void RestoreSelection(PageSelection selection);
}
