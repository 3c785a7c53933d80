/*
 * Opens the PVP_WIN panel and passes it the winning round number through winnerRound.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * pvp win panel.
**/
public class PvpWinContext : BaseContext
{
    public int winnerRound = 0;
    public PvpWinContext(int winnerRound)
        : base(Constants.PanelConstants.PVP_WIN, "OnEnter", "OnExit")
    {
        this.winnerRound = winnerRound;
    }
}
