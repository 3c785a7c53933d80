/*
 * Holds the analytics event names for login, lobby, puzzle, DC and reward video actions, and sends
 * them as Unity Analytics custom events. wjAnalytics sends one event with a single parameter named
 * value, which defaults to 1. It sends nothing while ActiveAnalytics is false.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;
using SeventyOneSquared;
public class WJAnalytics
{
    /// <summary>
    /// Global switch: setting it to false stops every wjAnalytics call from sending.
    /// </summary>
    public static bool ActiveAnalytics = true;
    #region 打点相关
    public static string StartGame = "StartGame"; //Splash页面切换成功进入游戏
    #region 大厅
    #region 登录
    /// <summary>
    /// Login flow events: fetching config and word data, entering the game scene, sign results, and
    /// FB login or binding.
    /// </summary>
    public static string GetServerConfig = "GetServerConfig";           //获取服务器配置
    public static string GetWordData = "GetWordData";                   //获取词库配置
    public static string GotoGameScene = "GotoGameScene";               //进入游戏场景
    public static string SignSucess = "SignSucess";                     //sign成功
    public static string SignFailed = "SignFailed";                     //sign失败
    public static string LoginWithFB = "LoginWithFB";                   //使用FB账号登录
    public static string BindFBSucess = "BindFBSucess";                 //使用FB账号绑定成功
    public static string BindFBFailed = "BindFBFailed";                 //使用FB账号绑定失败
    #endregion
    #region 大厅界面
    /// <summary>
    /// Taps on lobby buttons: shop, buying no-ads, FB binding, DC levels and settings.
    /// </summary>
    public static string ClickShop = "ClickShop";                       //点击商城
    public static string ClickHomeNoads = "ClickHomeNoads";             //直接购买Noads
    public static string ClickHomeFB = "ClickHomeFB";                   //绑定FB
    public static string ClickHomeDC = "ClickHomeDC";                   //点击DC关卡
    public static string ClickHomeSetting = "ClickHomeSetting";         //点击设置
    #endregion
    #region 拼图
    /// <summary>
    /// Puzzle screen actions: shop, choosing a level, settings, hints, shuffle and completion.
    /// </summary>
    public static string ClickPuzzleShop = "ClickPuzzleShop";            //进入商店
    public static string ClickPuzzleLevel = "ClickPuzzleLevel";          //点击具体关卡
    public static string ClickPuzzleSetting = "ClickPuzzleSetting";      //点击设置
    public static string ClickPuzzleTips = "ClickPuzzleTips";            //点击提示按钮
    public static string ClickPuzzleShuffle = "ClickPuzzleShuffle";      //点击重排按钮
    public static string FinishPuzzle = "FinishPuzzle";                  //完成puzzle
    #endregion
    #region DC
    /// <summary>
    /// The same actions for DC levels, plus entering the DC panel.
    /// </summary>
    public static string ClickDCShop = "ClickDCShop";                    //DC进入商店
    public static string ClickDCLevel = "ClickDCLevel";                  //DC点击关卡 
    public static string ClickDCSetting = "ClickDCSetting";              //DC点击设置
    public static string ClickDCTips = "ClickDCTips";                    //DC点击提示
    public static string ClickDCShuffle = "ClickDCShuffle";              //DC点击重排
    public static string FinishDC = "FinishDC";                          //DC完成
    public static string EnterDCPanel = "EnterDCPanel";                  //进入DC摁钮界面
    #endregion
    #region 视频广告
    /// <summary>
    /// Logged when a rewarded video is watched.
    /// </summary>
    public static string WatchRewardAds = "WatchRewardAds";              //观看激励视频
    #endregion
    #endregion
    #endregion

    /// <summary>
    /// Lets one call report a count or amount, for example 1 for a single tap.
    /// </summary>
    public static void wjAnalytics(string eventName, int value = 1)
    {
        if (ActiveAnalytics)
        {
            Analytics.CustomEvent(eventName, new Dictionary<string, object> {
                { "value",value}
                });
        }
    }
}
