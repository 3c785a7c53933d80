/*
 * Screen shown when the daily challenge is fully cleared. It plays the clear sound, shows the date
 * and the clamped level counter, and starts a coin reward animation. Unlike the per-level screen,
 * leaving it pops the panel and opens the level view through PanelHome instead of starting a
 * level. Collect plays the reward if one exists and finishes the exit in onRewardFinish. The shop
 * and level buttons defer their own action to the reward's onFinish in the same way. No flag
 * guards repeated clicks, so each Collect click calls Play again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyFinishContext : BaseContext
{
    /// <summary>
    /// Pairs the DAILY_FINISH panel id with the OnEnter and OnExit handler names.
    /// </summary>
    public DailyFinishContext() : base(Constants.PanelConstants.DAILY_FINISH, "OnEnter", "OnExit")
    {
    }
}

public class PanelDailyFinish : AnimateInOutPanel
{
    public Button collectButton;

    public Button shopButton;
    public Button dailyButton;
    public Button settingButton;

    public ShareItem shareItem;
    public Text textDate;


    PanelHome panelHome;
    RewardCoins rewardCoins;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        AudioManager.Instance.PlayEffect("chapterClear");
        shareItem.OnEnter(ShareType.Share_DC_AllClear);
        panelHome = PanelHome.Instance;
        panelHome.HideButtons(false);
        DateTime date = DailyChallengeManager.Instance.now;
        textDate.text = date.ToString("MMMM-dd");

        int index = DailyChallengeManager.Instance.CurrentIndex;
        int count = GameServerConfigInfoManager.Instance.dcConfigModel.DC_LevelCount;
        // The next-level label is clamped to the total, so index 5 with count 5 reads "5/5" rather
        // than "6/5".
        int curIndex = index + 1;
        if (curIndex > count)
            curIndex = count;
        dailyButton.GetComponentInChildren<Text>().text = curIndex + "/" + count;

        OnCoinsChanged();
        // The reward entry is read at CurrentIndex - 1, so CurrentIndex must be at least 1. The
        // animation sits lower here (y -270) than on the per-level clear panel (y -174).
        rewardCoins = AnimationManager.Instance.PlayCoinReward(transform, GameServerConfigInfoManager.Instance.dcConfigModel.DC_LevelCoinReward[DailyChallengeManager.Instance.CurrentIndex - 1], 3);
        rewardCoins.onFinish += onRewardFinish;
        rewardCoins.transform.localPosition = new Vector3(0f, -270f, 0f);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        panelHome.HideButtons(true);
    }

    protected override void Initialize()
    {
        base.Initialize();

        shopButton.onClick.AddListener(OnClickShop);
        dailyButton.onClick.AddListener(OnClickLevel);
        collectButton.onClick.AddListener(OnClickCollect);
        settingButton.onClick.AddListener(PanelHome.Instance.OnClickSettingsRed);

        Global.eventDispatcher.addEventListener("coinsChanged", OnCoinsChanged);
    }

    protected override void OnDestroy()
    {
        shopButton.onClick.RemoveListener(OnClickShop);
        dailyButton.onClick.RemoveListener(OnClickLevel);
        collectButton.onClick.RemoveListener(OnClickCollect);
        settingButton.onClick.RemoveListener(PanelHome.Instance.OnClickSettingsRed);

        Global.eventDispatcher.removeEventListener("coinsChanged", OnCoinsChanged);
        base.OnDestroy();
    }

    /// <summary>
    /// With a reward, the exit waits for onRewardFinish; without one, the panel is popped and the
    /// level view opened at once.
    /// </summary>
    public void OnClickCollect()
    {
        if (rewardCoins != null)
        {
            rewardCoins.Play();
        }
        else
        {
            PanelManager.Instance.PopPanel();
            panelHome.OnClickLevel();
        }
    }

    void onRewardFinish()
    {
        PanelManager.Instance.PopPanel();
        panelHome.OnClickLevel();
    }

    protected void OnCoinsChanged(Event evt = null)
    {
        shopButton.GetComponentInChildren<TweenText>().Play(UserInfoManager.Instance.userInfo.coin);
    }

    /// <summary>
    /// Collect runs first; the -= before += keeps repeated clicks from stacking duplicate shop
    /// handlers on onFinish.
    /// </summary>
    public void OnClickShop()
    {
        OnClickCollect();
        if (rewardCoins != null)
        {
            rewardCoins.onFinish -= onRewardFinishOpenShop;
            rewardCoins.onFinish += onRewardFinishOpenShop;
        }
        else
            panelHome.OnClickShop();
    }

    void onRewardFinishOpenShop()
    {
        panelHome.OnClickShop();
    }

    /// <summary>
    /// Same flow as OnClickShop. Without a reward, OnClickLevel on PanelHome is reached twice: once
    /// from OnClickCollect and once here.
    /// </summary>
    public void OnClickLevel()
    {
        OnClickCollect();
        if (rewardCoins != null)
        {
            rewardCoins.onFinish -= onRewardFinishOpenLevel;
            rewardCoins.onFinish += onRewardFinishOpenLevel;
        }
        else
            panelHome.OnClickLevel();
    }

    void onRewardFinishOpenLevel()
    {
        panelHome.OnClickLevel();
    }

}
