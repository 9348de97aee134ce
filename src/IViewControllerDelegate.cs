/// <summary>
/// Callbacks for the moment just before a view appears and just before it disappears.
/// </summary>
public interface IViewControllerDelegate
{
    void ViewWillAppear();
    void ViewWillDisappear();
}
