/*
 * Declares the game-help context and its panel. The panel closes through PanelManager.PopPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameHelpContext : BaseContext
{
    public GameHelpContext() : base(Constants.PanelConstants.GAME_HELP, "OnEnter", "OnExit")
    {

    }
}

/// <summary>
/// 界面 - GameHelp
/// </summary>
public class PanelGameHelp : AnimateInOutPanel
{
    public BelongLayoutGroup belongLayout;


    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Re-centers the layout on index 0 after exit, so the help opens at its first entry next
        // time.
        belongLayout.SetCenter(0);
    }




    /// <summary>
    /// 点击关闭按钮
    /// </summary>
    public void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }


}
