/*
 * Defines the daily help context and a panel whose only action, OnClickClose, pops the top panel.
 */
using UnityEngine;
public class DailyHelpContext : BaseContext
{
    public DailyHelpContext():base(Constants.PanelConstants.DAILY_HELP, "OnEnter", "OnExit")
    {
    }
}
public class PanelDailyHelp : AnimateInOutPanel {


    public void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }
}
