/*
 * Shows the privacy text. Its close button pops the panel from the PanelManager stack.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * 用户隐私.
**/
public class PrivacyContext : BaseContext
{
    public PrivacyContext()
        : base(Constants.PanelConstants.PRIVACY, "OnEnter", "OnExit")
    {
    }
}

public class PanelPrivacy : AnimateInOutPanel
{
    public Text textContext;
    public Button buttonClose;

    protected override void Initialize()
    {
        base.Initialize();
        buttonClose.onClick.AddListener(OnClickClose);
    }

    public void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }

    protected override void OnDestroy()
    {
        buttonClose.onClick.RemoveListener(OnClickClose);
        base.OnDestroy();
    }
}
