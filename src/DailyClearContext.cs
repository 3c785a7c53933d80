/*
 * Context for the daily-clear panel, naming OnEnter and OnExit as its handlers.
 */
using UnityEngine;

public class DailyClearContext : BaseContext
{
    public DailyClearContext() : base(Constants.PanelConstants.DAILY_CLEAR, "OnEnter", "OnExit")
    {
    }
}
