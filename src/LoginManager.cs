using System;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Signs the device in on the server as a guest, and binds a Facebook account to that user.
/// </summary>
public class LoginManager
{
    private static LoginManager _instance;

    /// <summary>
    /// The Facebook profile, filled by UnityFB.getMeInfo; null until then.
    /// </summary>
    public FBUserInfo fbUserInfo;

    private LoginManager()
    {
    }

    public static LoginManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoginManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// The device's offset from UTC in whole hours, e.g. 8 for UTC+8.
    /// </summary>
    public int getTimeZone()
    {
        return TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
    }

    /// <summary>
    /// Guest sign-in: the same device id always gets the same user. The callback gets false when
    /// the request or its reply failed, and the game goes on with the local user.
    /// </summary>
    public void signUp(Action<bool> callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("dvid", SystemInfo.deviceUniqueIdentifier);
        GameBase.Instance.request(URLConfig.GetUrl(URLConfig.SignUp), form,
            response =>
            {
                if (setUserInfo(response))
                {
                    WJAnalytics.wjAnalytics(WJAnalytics.SignSucess);
                    callback(true);
                }
                else
                {
                    WJAnalytics.wjAnalytics(WJAnalytics.SignFailed);
                    callback(false);
                }
            },
            response =>
            {
                WJAnalytics.wjAnalytics(WJAnalytics.SignFailed);
                callback(false);
            }, true);
    }

    /// <summary>
    /// Logs in to Facebook and binds the account to the signed-in user. The callback runs with
    /// true once the server has bound it; a cancelled or failed login or binding does not call
    /// it, because the callers go on to the friends panel.
    /// </summary>
    public void loginWithFB(Action<bool> callback)
    {
        WJAnalytics.wjAnalytics(WJAnalytics.LoginWithFB);
        UnityFB.login((ILoginResult result) =>
        {
            if (!string.IsNullOrEmpty(result.Error) || result.Cancelled || !FB.IsLoggedIn)
            {
                DebugConfig.DebugLog("FB login cancelled or failed: " + result.Error);
                return;
            }
            bindFB(AccessToken.CurrentAccessToken.UserId, callback);
        });
    }

    private void bindFB(string fbid, Action<bool> callback)
    {
        WWWForm form = new WWWForm();
        form.AddField("fbid", fbid);
        // The first binding also adds the Login_BindFB coins on the server.
        GameBase.Instance.request(URLConfig.GetUrl(URLConfig.Binding), form,
            response =>
            {
                if (setUserInfo(response))
                {
                    WJAnalytics.wjAnalytics(WJAnalytics.BindFBSucess);
                    callback(true);
                }
                else
                {
                    WJAnalytics.wjAnalytics(WJAnalytics.BindFBFailed);
                }
            },
            response =>
            {
                WJAnalytics.wjAnalytics(WJAnalytics.BindFBFailed);
            }, true);
    }

    /// <summary>
    /// Takes the user from a sign-up or binding reply. False when the reply holds no user.
    /// </summary>
    private bool setUserInfo(string response)
    {
        try
        {
            NetResponseModel<UserInfo> result = JsonUtility.FromJson<NetResponseModel<UserInfo>>(response);
            if (result == null || result.data == null || string.IsNullOrEmpty(result.data.uid))
            {
                return false;
            }
            UserInfoManager.Instance.setUserInfo(result.data);
        }
        catch (Exception e)
        {
            DebugConfig.DebugLog("login reply error: " + e.Message);
            return false;
        }
        Global.eventDispatcher.dispatchEvent(new Event("LoginSuccess"));
        return true;
    }
}
