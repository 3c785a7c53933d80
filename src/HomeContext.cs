/*
 * Passes the home panel constant and the handler names OnEnter and OnExit to the base context.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HomeContext : BaseContext
{
    public HomeContext() : base(Constants.PanelConstants.HOME, "OnEnter", "OnExit")
    {

    }
}
