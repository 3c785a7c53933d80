/*
 * Fetches the ranking list from the server through a lazily created singleton, keeping the parsed
 * response in LeaderList along with a completion flag. RequestLeaderInfos clears the previous
 * result and starts a request chain that retries on failure. The stored callback runs only after a
 * successful response has been parsed.
 */
using SimpleJSON;
using System;
using UnityEngine;

/// <summary>
/// 排行榜的数据结构
/// </summary>
public class LeaderManager
{
    private static LeaderManager _instance;

    public static LeaderManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LeaderManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 当请求排行榜成功时候的回调
    /// </summary>
    private Action onRequestLeaderListSucess;

    public NetResponseModel<LeaderInfo[]> LeaderList
    {
        get { return leaderList; }
        set { leaderList = value; }
    }
    private NetResponseModel<LeaderInfo[]> leaderList;

    public bool IsCompleted
    {
        get
        {
            return isCompleted;
        }
    }
    private bool isCompleted;

    /// <summary>
    /// 用来标记是否已经有了一个请求正在发送，现在不允许多个请求同时发送
    /// </summary>
    private bool isRequesting;

    public LeaderManager(){
        isCompleted = false;
        isRequesting = false;
        leaderList = null;//无数据
    }

    public void RequestLeaderInfos(Action onRequestLeaderListSucess)
    {
        // While a request chain is in flight, further calls are dropped together with their
        // callbacks.
        if(isRequesting){
            return;
        }
        this.onRequestLeaderListSucess = onRequestLeaderListSucess;
        isCompleted = false;
        leaderList = null;
        SendRequest();
    }

    /// <summary>
    /// retryCount counts the attempts left: the default 3 becomes 2 on the first send, then 1 and 0
    /// on two retries, and the call made with 0 stops. At most three requests are therefore sent,
    /// and after the last failure isCompleted stays false and no callback runs.
    /// </summary>
    protected void SendRequest(int retryCount = 3)
    {
        if (retryCount <= 0){
            return;
        }
        retryCount--;
        isRequesting = true;
        GameBase.Instance.request(URLConfig.GetUrl("/ranking/list"), null, response =>
         {
             SuccessCallback(response, retryCount);
         }, response =>
         {
             FailedCallback(response, retryCount);
         }, true, "GET");
    }
    protected void SuccessCallback(string response, int retryCount)
    {
        isRequesting = false;
        // Set before parsing, so it marks that a response arrived, not that it parsed.
        isCompleted = true;
        ParseJsonData(response);
        if (onRequestLeaderListSucess != null){
            onRequestLeaderListSucess();
        }
    }
    protected void FailedCallback(string response, int retryCount)
    {
        isRequesting = false;
        SendRequest(retryCount);
    }
    protected void ParseJsonData(string json)
    {
       
        LeaderList = JsonUtility.FromJson<NetResponseModel<LeaderInfo[]>>(json);
        
    }
    

}
