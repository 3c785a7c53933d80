/// <summary>
/// Busy indicator shared by the requests: the processing panel is pushed when the first request
/// starts and popped when the last one ends. Every AddRef needs one ReleaseRef.
/// </summary>
public class LoadingTipManager
{
    private static int _refCount = 0;

    public static bool IsBusy
    {
        get { return _refCount > 0; }
    }

    public static void AddRef()
    {
        _refCount++;
        if (_refCount == 1)
        {
            PanelManager.Instance.PushPanel(new ProcessingContext());
        }
    }

    public static void ReleaseRef()
    {
        if (_refCount <= 0)
        {
            return;
        }
        _refCount--;
        // Only the processing panel is popped; if another panel was pushed over it, popping would
        // close that one instead.
        if (_refCount == 0 && PanelManager.Instance.PeekOrNull() is ProcessingContext)
        {
            PanelManager.Instance.PopPanel();
        }
    }
}
