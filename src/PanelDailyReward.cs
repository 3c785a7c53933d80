/*
 * Shows the consecutive-login reward. OnEnter picks today's coin amount from server config using
 * the user's alive_days, and lays out reward items for the current seven-day block with today's
 * item highlighted. Claiming through the Yes button or the highlighted item starts FinishReward,
 * which plays the coin animation, adds the coins and closes the panel after one second. A Facebook
 * login offer with its bonus is shown only while the user has no fbid, and the "LoginSuccess"
 * event hides it again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardContext : BaseContext
{
    public DailyRewardContext() : base(Constants.PanelConstants.DAILY_REWARD, "OnEnter", "OnExit")
    {
    }
}
public class PanelDailyReward : AnimateInOutPanel
{
    public Button buttonLogin;
    public Text textLoginCoin;
    public Button buttonYes;

    public DailyRewardItem[] rewardItems;

    public Sprite[] spriteCoins;

    /// <summary>
    /// Zero-based day of the login streak, derived from alive_days; currCoins holds the amount
    /// granted for that day.
    /// </summary>
    int currTimes;
    int currCoins;
    DailyRewardItem currRewardItem;

    protected override void Initialize()
    {
        base.Initialize();
        buttonYes.onClick.AddListener(OnClickYes);
        buttonLogin.onClick.AddListener(OnClickLogin);
        Global.eventDispatcher.addEventListener("LoginSuccess", LoginSuccess);
    }

    /// <summary>
    /// The coins are added at once; the one-second wait only lets the mask and animation play
    /// before the panel is popped.
    /// </summary>
    IEnumerator FinishReward()
    {
        AnimationManager.Instance.ShowPanelMask(1f);
        AnimationManager.Instance.PlayAddCoin(currRewardItem.transform, 3, 0, true);
        UserInfoManager.Instance.alterCoin(currCoins);
        yield return new WaitForSeconds(1f);
        PanelManager.Instance.PopPanel();
    }


    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        int[] rewards = GameServerConfigInfoManager.Instance.Get_Login_ContiSignupReward();

        // An alive_days value of 1 or less gives day 0. The rewards array must hold at least seven
        // entries, and from the eighth day on its last entry is paid every day.
        currTimes = UserInfoManager.Instance.userInfo.alive_days - 1;
        if (currTimes < 0)
            currTimes = 0;
        if (currTimes < 7)
            currCoins = rewards[currTimes];
        else
            currCoins = rewards[rewards.Length - 1];
        // Example: alive_days 10 gives currTimes 9 and block start 9/7*7 = 7, so the items read 8,
        // 9, 10 and onward. The item reading 10 gets the claim callback and becomes
        // currRewardItem.
        for (int i = 0; i < rewardItems.Length; i++)
        {
            int index = i + 1 + currTimes / 7 * 7;
            if (index == currTimes + 1)
            {
                rewardItems[i].SetData(index, spriteCoins, OnClickYes);
                currRewardItem = rewardItems[i];
            }
            else
            {
                rewardItems[i].SetData(index, spriteCoins, null);
            }
        }

        if (string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid))
        {
            buttonLogin.transform.parent.gameObject.SetActive(true);
            textLoginCoin.text = "+" + GameServerConfigInfoManager.Instance.Get_Login_BindFB();
            // With the login offer visible, the last reward item moves to x -172 instead of the
            // centred x 0 used otherwise.
            rewardItems[rewardItems.Length - 1].transform.localPosition = new Vector3(-172f, -182f, 0f);
        }
        else
        {
            buttonLogin.transform.parent.gameObject.SetActive(false);
            rewardItems[rewardItems.Length - 1].transform.localPosition = new Vector3(0f, -182f, 0f);
        }
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);

    }

    void OnClickLogin()
    {
        WJAnalytics.wjAnalytics(WJAnalytics.ClickHomeFB, 1);
        // Starts a Facebook login when there is no stored fbid or no active FB session; otherwise
        // it calls the callback directly with fromFB false.
        if (string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid) || !Facebook.Unity.FB.IsLoggedIn)
        {
            LoginManager.Instance.loginWithFB(loginWithFBCallBack);
        }
        else
        {
            loginWithFBCallBack(false);
        }
    }

    /// <summary>
    /// The avatar load starts only if PanelHome has neither started nor finished loading it.
    /// </summary>
    public void loginWithFBCallBack(bool fromFB = true)
    {
        if (!PanelHome.Instance._startLoadingFBHead && !PanelHome.Instance._finishLoadingFBHead)
        {
            PanelHome.Instance.loadUserFBAvtar();
        }
    }

    void OnClickYes()
    {
        StartCoroutine(FinishReward());
    }

    /// <summary>
    /// Applies the same layout as the already-bound branch of OnEnter.
    /// </summary>
    void LoginSuccess(Event evt)
    {
        buttonLogin.transform.parent.gameObject.SetActive(false);
        rewardItems[rewardItems.Length - 1].transform.localPosition = new Vector3(0f, -182f, 0f);
    }

    protected override void OnDestroy()
    {
        buttonYes.onClick.RemoveListener(OnClickYes);
        buttonLogin.onClick.RemoveListener(OnClickLogin);
        Global.eventDispatcher.removeEventListener("LoginSuccess", LoginSuccess);
        base.OnDestroy();
    }

}
