/*
 * Holds the reconnect prompt panel and its context. Its only action is a quit button that pops two
 * panels, drops the level controller and returns to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReconnectingContext : BaseContext {

    public ReconnectingContext():base(Constants.PanelConstants.PVP_RECONNECT, "OnEnter", "OnExit")
    {
    }

}

public class PanelReconnecting : AnimateInOutPanel {

    public Button quiteButton;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void Initialize()
    {
        base.Initialize();
        quiteButton.onClick.AddListener(OnClickQuite);
    }

    private void OnClickQuite()
    {
        // Pops two panels in the same way as the win panel's quit path, and only then destroys the
        // controller.
        PanelManager.Instance.PopPanel();
        PanelManager.Instance.PopPanel();
        LevelManager.Instance.DestoryController();
        PanelHome.Instance.OnClickHome();
    }

    protected override void OnDestroy()
    {
        quiteButton.onClick.RemoveListener(OnClickQuite);
        base.OnDestroy();
    }
}
