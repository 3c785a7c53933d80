/*
 * Base behaviour for UI panels: entering shows the panel's GameObject, exiting hides it, and
 * pausing and resuming do nothing unless a subclass overrides them. SetParent moves the panel
 * under one of PanelManager's root transforms, chosen by the context's show type. On destruction
 * it clears the sprites of the Images below it and asks Unity to unload assets that are no longer
 * referenced.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBase : MonoBehaviour, IPanel
{
    public virtual void OnEnter(BaseContext context)
    {
        SetActive(true);
    }

    public virtual void OnExit(BaseContext context)
    {
        SetActive(false);
    }

    public virtual void OnPause(BaseContext context)
    {
    }

    public virtual void OnResume(BaseContext context, bool isRestore = true)
    {

    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    protected virtual void OnDestroy()
    {
        Image[] images = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++)
        {
            // Dropping the sprite reference lets the texture behind it count as unused for the
            // unload call below.
            images[i].sprite = null;
            images[i] = null;
        }
        // Runs after every sprite reference is cleared, so textures that only this panel used can
        // be freed.
        Resources.UnloadUnusedAssets();
    }

    protected void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public void SetParent(BaseContext context)
    {
        var type = context.ViewType;
        switch (type.showType)
        {
            case ShowType.Main:
                transform.SetParent(PanelManager.Instance.MainRoot, false);
                break;
            // InMain keeps the current parent; the panel is still moved to the end of that
            // parent's children below.
            case ShowType.InMain:
                break;
            case ShowType.Pop:
                transform.SetParent(PanelManager.Instance.PopRoot, false);
                break;
            case ShowType.Loading:
                transform.SetParent(PanelManager.Instance.LoadingRoot, false);
                break;
            case ShowType.Tips:
                transform.SetParent(PanelManager.Instance.TipsRoot, false);
                break;
            default:
                transform.SetParent(PanelManager.Instance.CanvasRoot, false);
                break;
        }
        // The last sibling draws on top of the others under the same parent in Unity UI, so a
        // newly placed panel covers earlier ones.
        transform.SetAsLastSibling();
    }
}
