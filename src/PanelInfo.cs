/*
 * Shows a yes/no dialog whose text comes from the InfoContext given to OnEnter. Button listeners
 * are added in Initialize and removed in OnDestroy. Yes branches on the displayed text: the quit
 * text quits the application, the end-game text returns home, and any other text just closes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelInfo : AnimateInOutPanel {
    public Text textContext;
    public Button buttonYes;
    public Button buttonNo;

    // Use this for initialization
    protected override void Initialize() {
        base.Initialize();
        buttonYes.onClick.AddListener(OnClickYes);
        buttonNo.onClick.AddListener(OnClickNo);
    }

    protected override void OnDestroy() {
        buttonYes.onClick.RemoveListener(OnClickYes);
        buttonNo.onClick.RemoveListener(OnClickNo);
        base.OnDestroy();
    }

    private void OnClickNo() {
        // Declining resets the quit flag before the dialog closes.
        GameBase.Instance.IsQuit = false;
        OnClickClose();
    }

    void OnClickYes() {
        // A message triggers an action only if it equals a constant exactly.
        switch (textContext.text) {
            case InfoContext.QUIT_GAME:
                // Send or pop failures are swallowed, so the application still quits.
                try {
                    PPWebMsgManager.Instance.SendQuit();
                    PanelManager.Instance.PopPanel();
                }
                catch { }

                Application.Quit();
                break;
            case InfoContext.QUIT_PVP:
                PanelManager.Instance.PopPanel();//close the info
                try {
                    PPWebMsgManager.Instance.SendQuit();
                    // The first pop removed this dialog, so this one removes the panel beneath it.
                    PanelManager.Instance.PopPanel();// close the PVP panel
                } catch { }
                LevelManager.Instance.DestoryController();
                PanelHome.Instance.OnClickHome();
                break;
            default:
                OnClickClose();
                break;
        }
    }

    public override void OnEnter(BaseContext context) {
        base.OnEnter(context);
        // Any non-InfoContext context makes this cast null and the access throw.
        textContext.text = (context as InfoContext).context;

        AudioManager.Instance.PlayEffect("systemTips");
    }

    public override void OnExit(BaseContext context) {
        base.OnExit(context);
    }

    public void OnClickClose() {
        PanelManager.Instance.PopPanel();
    }
}
