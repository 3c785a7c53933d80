/*
 * Static wrapper around the Facebook Unity SDK. It covers initialization, login with fixed read
 * permissions, logout, app invites, link sharing, game requests, and Graph API queries for the
 * player, their friends or another user by id. Most methods pass their arguments and callback on
 * unchanged. The Graph queries parse the returned dictionary themselves, storing the player in
 * LoginManager.Instance.fbUserInfo, handing raw friend JSON to FriendManager, or passing a built
 * FBUserInfo to the caller. Results arrive later through callbacks, so callers act inside those
 * rather than after the call returns.
 */
using UnityEngine;
using System.Collections;
using System;
using Facebook.Unity;
using Facebook.MiniJSON;
using System.Collections.Generic;
using static DelegateForCallBack;

public class UnityFB
{
	private UnityFB()
	{
		// init 之前，所有的FB API 都不会成功调用
	}

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="onInitComplete"></param>
	public static void init(InitDelegate onInitComplete)
	{
		// When already initialized, the app is activated and onInitComplete runs at once, inside
		// this call.
		if (!FB.IsInitialized) {
			FB.Init(onInitComplete);
		} else {
			// 设置app
			FB.ActivateApp();
            onInitComplete();
        }
	}
	/* ================== 用户登录 ================== */
    /// <summary>
    /// 用户登录
    /// </summary>
    /// <param name="callback"></param>
    public static void login(FacebookDelegate<ILoginResult> callback = null)
	{
		// The same three read permissions are requested on every login; user_friends backs the
		// "/me/friends" query in getFBFriends.
		List<string> perms = new List<string>() { "public_profile", "email", "user_friends" };
		FB.LogInWithReadPermissions(perms, callback);
	}
    /// <summary>
    /// 退出登录
    /// </summary>
    /// <param name="callback"></param>
	public static void logout(DelegateForCallBackNoParams callback = null)
	{
		FB.LogOut();
        // The callback runs right after the logout call and receives no result.
        if (callback != null)
            callback();
	}

    /* ================== friends ================== */
    /// <summary>
    /// 邀请
    /// </summary>
    /// <param name="callback"></param>
	public static void invite(FacebookDelegate<IAppInviteResult> callback = null)
	{
        // Both URIs come from the server configuration; a malformed string makes the Uri
        // constructor throw before anything is sent.
        FB.Mobile.AppInvite(new Uri(GameServerConfigInfoManager.Instance.Get_Invite_Wordjoy()), 
            new Uri(GameServerConfigInfoManager.Instance.Get_Invite_Wordjoy_PreviewImage()),
            callback);
		return;
	}
    /* ================== share ================== */
    /// <summary>
    /// 分享链接到FB
    /// </summary>
    /// <param name="shareImage">图片的URL</param>
	public static void share(string shareLink = null, string shareTitle="", string shareDescription="", string shareImage = null, FacebookDelegate<IShareResult> callback = null)
	{
        // A null link or image stays null instead of being parsed, while a non-null string that is
        // not an absolute URI throws UriFormatException.
        Uri linkUri = shareLink == null ? null : new Uri(shareLink);
        Uri imageUri = shareImage == null ? null : new Uri(shareImage);
        FB.ShareLink(linkUri,shareTitle,shareDescription,imageUri,callback);
	}
    /* ================== game request ================== */

    /// <summary>
    /// 请求好友
    /// </summary>
    /// <param name="message">消息内容，此参数为必填项。</param>
    /// <param name="to">目标设备id集合，此参数可为空。</param>
    /// <param name="filters">过滤器，此参数可为空。</param>
    /// <param name="excludeIds">目标设备排除集合，此参数可为空。</param>
    /// <param name="maxRecipients">发送到的最大数量，此参数可为空。</param>
    /// <param name="data">用户自定粗的数据，此参数可为空。</param>
    /// <param name="title">消息的标题</param>
    /// <param name="callback">请求的回调</param>
    public static void gameRequest(string message,IEnumerable<string> to=null,IEnumerable<object> filters=null,
        IEnumerable<string> excludeIds = null,int? maxRecipients=null,string data="",string title="", FacebookDelegate<IAppRequestResult> callback = null)
    {
        // All eight arguments, including null collections and a null maxRecipients, are passed
        // through unchanged.
        FB.AppRequest(message,to,filters,excludeIds,maxRecipients,data,title,callback);
    }

    /* ================== graph requests ================== */
    /// <summary>
    /// 获取我的信息
    /// </summary>
    public static void getMeInfo(DelegateForCallBackNoParams callback = null) {
        // Asks for a 200×200 picture plus birthday, email, name and id, but only id, name, the
        // picture URL and the texture are kept.
        FB.API("/me?fields=picture.height(200).width(200),birthday,email,name,id", HttpMethod.GET, (IGraphResult result) =>
        {

            // With no dictionary nothing is stored, but the callback still runs, so it cannot
            // assume fbUserInfo was updated.
            if (result.ResultDictionary != null)
            {
                FBUserInfo user = new FBUserInfo();
                user.id = result.ResultDictionary["id"].ToString();
                user.name = result.ResultDictionary["name"].ToString();
                // The URL sits at ["picture"]["data"]["url"]; a missing key throws
                // KeyNotFoundException inside this callback.
                Dictionary<string, object> picture = (Dictionary<string, object>)result.ResultDictionary["picture"];
                Dictionary<string, object> picture_data = (Dictionary<string, object>)picture["data"];
                user.headUrl = picture_data["url"].ToString();
                user.headTexture = result.Texture;
                LoginManager.Instance.fbUserInfo = user;
            }
            if (callback != null)
                callback();
        }, null);
    }

    public static void getFBFriends(DelegateForCallBackNoParams callback = null)
    {
        // Released as the first step of the callback, so every completed query balances this
        // AddRef whether or not a dictionary came back.
        LoadingTipManager.AddRef();
        FB.API("/me/friends?fields=picture.height(200).width(200),email,name,id", HttpMethod.GET, (IGraphResult result) =>
        {
            LoadingTipManager.ReleaseRef();
            if (result.ResultDictionary != null)
            {
                // The whole raw JSON is handed over instead of the parsed dictionary, because
                // FriendManager parses it with JsonUtility into its own model.
                FriendManager.Instance.SetFBFriendsInfo(result.RawResult);
            }
            if (callback != null)
                callback();
        }, null);
    }


    public static void getPlayerInfo(string fbid, Action<FBUserInfo> callback = null)
    {
        // Stays null when no dictionary comes back, so callback then receives null.
        FBUserInfo fbuser = null;
        // The fbid is inserted into the path as given; for fbid "42" the path becomes
        // "/42?fields=...".
        FB.API("/" + fbid + "?fields=picture.height(200).width(200),birthday,email,name,id", HttpMethod.GET, (IGraphResult result) =>
        {
            if (result.ResultDictionary != null)
            {

                fbuser = new FBUserInfo();
                fbuser.id = result.ResultDictionary["id"].ToString();
                fbuser.name = result.ResultDictionary["name"].ToString();
                Dictionary<string, object> picture = (Dictionary<string, object>)result.ResultDictionary["picture"];
                Dictionary<string, object> picture_data = (Dictionary<string, object>)picture["data"];
                fbuser.headUrl = picture_data["url"].ToString();
                fbuser.headTexture = result.Texture;
            }
            if (callback != null)
                callback(fbuser);
        }, null);
    }

    //回调
    private void AuthCallback(ILoginResult result)
	{
		// When logged in, logs the token's user id and each granted permission; otherwise logs a
		// cancel message.
		if (FB.IsLoggedIn)
		{
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;
			// Print current access token's User ID
			DebugConfig.DebugLog(aToken.UserId);
			// Print current access token's granted permissions
			foreach (string perm in aToken.Permissions)
			{
				DebugConfig.DebugLog(perm);
			}
		}
		else
		{
			DebugConfig.DebugLog("User cancelled login");
		}
	}

	protected static void HandleResult(IResult result)
	{
		// A null result returns at once. After that, error, cancellation and raw result are tested
		// in that order, and only the first case that holds is taken.
		if (result == null)
		{
			return;
		}

		// Some platforms return the empty string instead of null.
		if (!string.IsNullOrEmpty(result.Error))
		{
		}
		else if (result.Cancelled)
		{
		}
		else if (!string.IsNullOrEmpty(result.RawResult))
		{
		}
	}

	private void InitCallback()
	{
		// Activates the app only when initialization succeeded; otherwise logs the failure.
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
		}
		else
		{
			DebugConfig.DebugLog("Failed to Initialize the Facebook SDK");
		}
	}

}
