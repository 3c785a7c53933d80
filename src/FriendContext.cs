/*
 * Context that hands the friend panel id and the "OnEnter" and "OnExit" handler names to
 * BaseContext.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class FriendContext : BaseContext
{
    public FriendContext() : base(Constants.PanelConstants.FRIEND, "OnEnter", "OnExit")
    {
    }
}
