/*
 * Holds the unlock prompt panel and its context. Cancel just closes the prompt, while go closes it
 * and hands off to the home panel's daily entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnLockContext : BaseContext
{
    public UnLockContext() :
        base(Constants.PanelConstants.UNLOCK, "OnEnter", "OnExit")
    {
    }
}

public class PanelUnLock : AnimateInOutPanel
{

    public Button buttonGo;
    public Button buttonCanel;

    protected override void Initialize()
    {
        base.Initialize();
        buttonGo.onClick.AddListener(OnClickGo);
        buttonCanel.onClick.AddListener(OnClickCanel);
    }

    protected override void OnDestroy()
    {
        buttonGo.onClick.RemoveListener(OnClickGo);
        buttonCanel.onClick.RemoveListener(OnClickCanel);
        base.OnDestroy();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    private void OnClickCanel()
    {
        PanelManager.Instance.PopPanel();
    }

    private void OnClickGo()
    {
        // The prompt is popped first, so the daily screen is opened after this prompt has left the
        // panel stack.
        PanelManager.Instance.PopPanel();
        PanelHome.Instance.OnClickDaily();
    }

}
