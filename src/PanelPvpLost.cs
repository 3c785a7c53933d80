/*
 * Shown when a match is lost, with the same flow as the draw panel. Continue pops this panel and
 * pushes a new PvpContext. Quit pops two panels, destroys the level controller and calls home on
 * the PanelHome cached in OnEnter.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Pvp lost panel.
**/
public class PvpLostContext : BaseContext
{
    public PvpLostContext()
        : base(Constants.PanelConstants.PVP_LOST, "OnEnter", "OnExit")
    {
    }
}

public class PanelPvpLost : AnimateInOutPanel
{
    public Button continueButton;
    public Button quitButton;

    private PanelHome panelHome;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Cached here because OnClickQuite uses it, so quit depends on OnEnter having run first.
        panelHome = PanelHome.Instance;
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

    }
    protected override void Initialize()
    {
        base.Initialize();
        continueButton.onClick.AddListener(OnClickContinue);
        quitButton.onClick.AddListener(OnClickQuite);
    }

    protected override void OnDestroy()
    {
        continueButton.onClick.RemoveListener(OnClickContinue);
        quitButton.onClick.RemoveListener(OnClickQuite);
        base.OnDestroy();
    }

    public void OnClickContinue()
    {
        PanelManager.Instance.PopPanel();
        PanelManager.Instance.PushPanel(new PvpContext());
    }

    private void OnClickQuite()
    {
        PanelManager.Instance.PopPanel();
        // The second pop removes the panel beneath this one before the controller is destroyed and
        // home is shown.
        PanelManager.Instance.PopPanel();
        LevelManager.Instance.DestoryController();
        panelHome.OnClickHome();
    }
}
