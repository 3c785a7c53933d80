/*
 * Declares the event types: the callback delegates, a dispatcher contract keyed by event name, the
 * event name constants, and enums for web message kinds and panel show modes. Listeners are added
 * and removed by event name and callback, and dispatchEvent takes an Event.
 */
using UnityEngine;
/// <summary>
/// 事件的类型
/// </summary>

public delegate void EventDispatcherDelegate(Event evt);
public delegate void BelongAllDelegate(int cen, string Name);
public delegate void BelongIntDelegate(int cen);
public delegate void BelongStringDelegate(string Name);

public interface IEventDispatcher
{
    void addEventListener(string evtName, EventDispatcherDelegate callback);

    void removeEventListener(string evtName, EventDispatcherDelegate callback);

    void dispatchEvent(Event evt);

}
namespace WordJoy
{
    /// <summary>
    /// 事件的名称
    /// </summary>
    static public class AppEventName
    {
        /// <summary>
        /// These are the strings passed to the dispatcher; TWEEN_SWING equals the literal that
        /// TweenSwing listens for.
        /// </summary>
        public const string LEVEL_CHANGE = "levelChanged";
        public const string DAILY_LEVEL_CHANGE = "dailyChanged";
        public const string COINS_CHANGE = "coinsChanged";
        public const string PLAY_LEVEL = "playLevel";
        public const string REQUEST_ALL_PRODUCT_INFOS = "requestAllProductInfos";
        public const string REQUEST_DAILY_CHALLENGE_INFOS = "requestDailyChallengeInfos";
        public const string REQUEST_LEADER_INFOS = "requestLeaderInfos";
        public const string CONSUME_MSG = "consumeMsg";
        public const string REFRESH_MSG = "refreshMsg";
        public const string TWEEN_SWING = "tweenSwing";
        public const string BACK_HOME = "backHome";
        public const string FIRST_GUIDE_DRAW = "FirstGruidDraw";
        public const string FIRST_GUIDE_UNDRAW = "FirstGruidUnDraw";
        public const string FIRST_GUIDE_OVER = "FirstGruidOver";
        public const string FIRST_GUIDE_SET_PARENT = "FirstGruidSetParent";
        public const string LOGIN_SUCCESS = "LoginSuccess";

    }
}



/// <summary>
/// Numbered web message kinds, starting at 1.
/// </summary>
public enum PPWebDataType
{
    Start = 1,
    Join = 2,
    Reconnect = 3,
    TempAnswer = 4,
    Emoj = 5,
    strategy = 6,
    Update = 7,
    GameOk = 8,

    HeartBeat = 9,  //发送心跳包
    RoomInfo=10,
}
/// <summary>
/// How a panel is layered, as the member comments say: main screens isolate nothing, while loading
/// and tips sit on top.
/// </summary>
public enum ShowType
{

    Main,// 一级界面不占用层级隔离
    InMain,// 隔离二级界面,且不隔离Pop 界面
    Pop,// 中间弹出界面,Mask遮罩，但是不隔离其他界面
    Loading,// 隔离所有界面,且UIRoot层级置顶,UIRoot 作为 uiCam 的子节点
    Tips  //提示界面, 层级置顶

}
