/*
 * Shown when a match is a draw. Continue replaces this panel with a new PvpContext, starting a
 * fresh match. Quit pops two panels, this one and the one below it, destroys the level controller
 * and goes home through the PanelHome cached in OnEnter.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * pvp structrue, draw panel.
**/
public class PvpDrawContext : BaseContext
{
    public PvpDrawContext()
        : base(Constants.PanelConstants.PVP_DRAW, "OnEnter", "OnExit")
    {
    }
}
public class PanelPvpDraw : AnimateInOutPanel
{
    public Button continueButton;
    public Button quitButton;

    private PanelHome panelHome;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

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
        // Pushing a new PvpContext makes PanelPvp.OnEnter reset the board and request a new match.
        PanelManager.Instance.PushPanel(new PvpContext());
    }
    private void OnClickQuite()
    {
        PanelManager.Instance.PopPanel();
        PanelManager.Instance.PopPanel();
        // The controller is destroyed before going home, so no level keeps running behind the home
        // screen.
        LevelManager.Instance.DestoryController();
        panelHome.OnClickHome();
    }
}
