/*
 * Holds the player's friend list as returned by the Graph API and links each friend to a
 * game-server user id. SetFBFriendsInfo parses the raw friend JSON into FbFriends.
 * requestUserInfoByFBIds then sends every friend id to "/users/info", and infoSucess stores the
 * reply in FriendsInfo, copies each matching uid onto its friend entry and calls the stored
 * handler. The lazily created singleton shares this state between callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendManager
{
    private static FriendManager _instance;
    private Action onRequestUserInfoByFBIdsSucess;
    private NetResponseModel<FriendsInfo[]> fbFriends;
    private NetResponseModel<UserInfo[]> friendsInfo;
    private bool isCompleted = false;
    private bool isRequesting = false;
    public FriendManager()
    {
        FbFriends = null;
    }
    public static FriendManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FriendManager();
            }
            return _instance;
        }
    }
    public NetResponseModel<FriendsInfo[]> FbFriends
    {
        get
        {
            return fbFriends;
        }
        set
        {
            fbFriends = value;
        }
    }

    public NetResponseModel<UserInfo[]> FriendsInfo
    {
        get
        {
            return friendsInfo;
        }

        private set
        {
            friendsInfo = value;
        }
    }

    public bool IsCompleted
    {
        get
        {
            return isCompleted;
        }
    }

    public void SetFBFriendsInfo(string json)
    {
        fbFriends = JsonUtility.FromJson<NetResponseModel<FriendsInfo[]>>(json);
    }

    public void requestUserInfoByFBIds(Action onRequestUserInfoByFBIdsSucess)
    {
        // Each call replaces the handler, so a success invokes only the latest caller's.
        this.onRequestUserInfoByFBIdsSucess = onRequestUserInfoByFBIdsSucess;
        WWWForm form = new WWWForm();
        List<string> list = new List<string>();
        // FbFriends must already be set; if it is null, this loop throws before any request is
        // sent.
        foreach (FriendsInfo item in FbFriends.data)
        {
            list.Add(item.id);
        }
        // All friend ids go together in the single "fbids" field.
        form.AddField("fbids", JsonHelper.arrayToArrayJson<string>(list.ToArray()));
        GameBase.Instance.request(URLConfig.GetUrl("/users/info"), form, infoSucess, infoFailed, true, "GET");
    }

    private void infoSucess(string response)
    {
        friendsInfo = JsonUtility.FromJson<NetResponseModel<UserInfo[]>>(response);
        // Matches every friend id against every returned fbid. For example, friend id "123" and a
        // reply entry with fbid "123" and uid 7 set that friend's uid to 7. A friend with no match
        // keeps its earlier uid, and if two entries match, the later one wins.
        for (int i = 0; i < fbFriends.data.Length; i++)
        {
            for (int j = 0; j < friendsInfo.data.Length; j++)
            {
                if (fbFriends.data[i].id == friendsInfo.data[j].fbid)
                {
                    fbFriends.data[i].uid = friendsInfo.data[j].uid;
                }
            }
        }

        if (onRequestUserInfoByFBIdsSucess != null)
        {
            onRequestUserInfoByFBIdsSucess();
        }
    }

    private void infoFailed(string error)
    {
        DebugConfig.DebugLog("err");
    }
}
