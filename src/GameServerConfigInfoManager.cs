/*
 * Holds the game's server-driven configuration as a lazily created singleton and exposes its
 * values through getters, some of which parse comma- or semicolon-separated strings into arrays.
 * syncWithServer first loads a cached copy from persistent storage, or the bundled
 * GameData/serverConfig resource when nothing is cached, and then always requests the latest
 * config from the server. A successful server reply replaces serverInfo and overwrites the cached
 * copy, so the next cold start reads it. The caller's callback runs when a usable config is first
 * available: right after the local parse, or after the server reply if the local parse failed.
 */
using System;
using UnityEngine;

public class GameServerConfigInfoManager
{
    private static GameServerConfigInfoManager _instance;

    public GameServerConfigInfoModel serverInfo;
    /// <summary>
    /// Built lazily by getDCConfigModel from whatever serverInfo holds at that first call.
    /// </summary>
    public DCConfigModel dcConfigModel;

    //这个完全建立在获得请求优先的前提上
    public DelegateForCallBack.DelegateForCallBackNoParams _successCallBack;
    /// <summary>
    /// Set when the cached or bundled config could not be parsed; responseSucess then runs the
    /// stored callback, which otherwise has already run after the local parse.
    /// </summary>
    private bool _localConfigFail;

    public static GameServerConfigInfoManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameServerConfigInfoManager();
            }

            return _instance;
        }
    }
    /// <summary>
    /// serverInfo holds a default model until syncWithServer replaces it.
    /// </summary>
    private GameServerConfigInfoManager()
    {
        serverInfo = new GameServerConfigInfoModel();
    }

    public DCConfigModel getDCConfigModel()
    {
        if (dcConfigModel == null)
        {
            dcConfigModel = new DCConfigModel(this.serverInfo);
        }
        return dcConfigModel;
    }

    public int GetPlayStarToMis()
    {
        return serverInfo.Play_StarToMis;

    }
    public int GetSocial_Send_Gift()
    {
        return serverInfo.Social_Send_Gift;
    }

    public int GetPP_ReadyTime()
    {
        return serverInfo.PP_ReadyTime;
    }
    public int Get_LevClearReward()
    {
        return serverInfo.Lev_LevClearReward;
    }

    public int Get_ChaClearReward()
    {
        return serverInfo.Lev_ChaClearReward;
    }
    public int Get_Share_RewarCoin()
    {
        return serverInfo.Share_RewarCoin;
    }
    public int Get_Invite_RewardCoin()
    {
        return serverInfo.Invite_RewardCoin;
    }
    public int Get_Lev_Bonusword_Reward()
    {
        return serverInfo.Lev_Bonusword_Reward;
    }
    public int Get_Login_BindFB()
    {
        return serverInfo.Login_BindFB;
    }
    public int Get_DC_UnlockLevel()
    {
        return serverInfo.DC_UnlockLevel;
    }
    
    public int Get_APP_Uugrade_Reward()
    {
        return serverInfo.APP_Uugrade_Reward;
    }

    public string Get_Share_LevelClear()
    {
        return serverInfo.Share_LevelClear;
    }

    public string Get_Share_ChapterClear()
    {
        return serverInfo.Share_ChapterClear;
    }
    public string Get_Share_DC_LevelClear()
    {
        return serverInfo.Share_DC_LevelClear;
    }
    public string Get_Share_DC_AllClear()
    {
        return serverInfo.Share_DC_AllClear;
    }
    public string Get_Share_Wordjoy()
    {
        return serverInfo.Share_Wordjoy;
    }
    public string Get_Invite_Wordjoy()
    {
        return serverInfo.Invite_Wordjoy;
    }
    public string Get_Invite_Wordjoy_PreviewImage()
    {
        return serverInfo.Invite_Wordjoy_PreviewImage;
    }
    public int[] Get_Login_ContiSignupReward()
    {

        // Expects comma-separated integers, e.g. "10,20,30" gives {10, 20, 30}; an empty or
        // non-numeric entry makes int.Parse throw a FormatException, and a null field throws on
        // Split.
        string[] login_array = serverInfo.Login_ContiSignupReward.Split(',');
        return Array.ConvertAll(login_array, s => int.Parse(s));
    }

    public int[] Get_AD_RewardCoin()
    {

        // Same format as the sign-in rewards; WordjoyAdManager.RewardCoin indexes this array at
        // positions 0 to 2.
        string[] array = serverInfo.AD_RewardCoin.Split(',');
        return Array.ConvertAll(array, s => int.Parse(s));
    }
    public string[] Get_Promotion_1()
    {
        // The literal text "null" is treated like a missing value, so callers get null rather than
        // a one-element array; otherwise entries are split on semicolons.
        if (String.IsNullOrEmpty(serverInfo.Promotion_1) || serverInfo.Promotion_1 == "null")
        {
            return null;
        }
        return serverInfo.Promotion_1.Split(';');
    }

    public void syncWithServer(DelegateForCallBack.DelegateForCallBackNoParams successCallBack)
    {
        string jsonStr = string.Empty;

        //冷启动时，加载本地的json数据
        jsonStr = AssetUtil.ReadTextFromPersistent(LocalDataManager.ServerConfigPath);

        if (string.IsNullOrEmpty(jsonStr))
        {
            // Fallback when nothing has been cached yet, such as on a first launch.
            jsonStr = ResourceManager.Instance.LoadResource<TextAsset>("GameData/serverConfig", false).text;
        }

        try
        {
            // Both sources hold the full response envelope, so the config is read from its data
            // field; a parse failure, or an exception thrown by the callback, lands in the catch.
            serverInfo = JsonUtility.FromJson<NetResponseModel<GameServerConfigInfoModel>>(jsonStr).data;
            successCallBack();
        }
        catch (Exception e)
        {
            //解析失败，等待服务器的config返回,_localConfigFail用于测试是否有本地配置读取成功
            _localConfigFail = true;
        }
        finally
        {
            // Runs whether or not the local parse worked, so the server is always asked for a
            // fresh config and the callback is kept for responseSucess.
            _successCallBack = new DelegateForCallBack.DelegateForCallBackNoParams(successCallBack);
            //请求服务器
            GameBase.Instance.request(URLConfig.GetUrl(URLConfig.ServerConfig),
               null,
               responseSucess, responseFailed, true,"GET");
        }
    }

    private void responseSucess(string result)
    {
        serverInfo = JsonUtility.FromJson<NetResponseModel<GameServerConfigInfoModel>>(result).data;
        // The raw response text is saved, which is the same envelope format syncWithServer parses
        // on the next start.
        AssetUtil.SaveTextToPersistent(LocalDataManager.ServerConfigPath, result);

        // Keeps the callback from running a second time when the local config already triggered
        // it.
        if (_localConfigFail)
        {
            _successCallBack();
        }

    }

    private void responseFailed(string error)
    {
        // On failure the locally loaded config, if it parsed, stays in use and the request is not
        // retried.
        DebugConfig.DebugLog("GameServerInfoManager  sync fail: " + error);
    }
}
