/*
 * Confirms starting a new challenge. Yes closes this panel and opens the daily screen through
 * PanelHome. The close and cancel buttons both only close it.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * 开启新的挑战确认界面。
**/
public class NewChallengeContext : BaseContext
{
    public NewChallengeContext()
        : base(Constants.PanelConstants.NEW_CHALLENGE, "OnEnter", "OnExit")
    {
    }
}

public class PanelNewChallenge : AnimateInOutPanel
{
    public Text textContext;
    public Button buttonYes;
    public Button buttonClose;
    public Button buttonCancel;

    protected override void Initialize()
    {
        base.Initialize();
        buttonYes.onClick.AddListener(OnClickYes);
        buttonClose.onClick.AddListener(OnClickClose);
        buttonCancel.onClick.AddListener(OnClickClose);
    }

    protected override void OnDestroy()
    {
        buttonYes.onClick.RemoveListener(OnClickYes);
        buttonClose.onClick.RemoveListener(OnClickClose);
        buttonCancel.onClick.RemoveListener(OnClickClose);
        base.OnDestroy();
    }

    private void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }

    /// <summary>
    /// Pops first, so the daily screen opens with this confirmation already off the stack.
    /// </summary>
    private void OnClickYes()
    {
        PanelManager.Instance.PopPanel();
        PanelHome.Instance.OnClickDaily();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }
}
