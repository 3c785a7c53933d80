/*
 * Shows the result screen after a daily challenge level is cleared. OnEnter fills in the date, the
 * star and level counters, the progress slider and the coin count, then starts a coin reward
 * animation. The continue, shop and level buttons all go through OnClickContinue. If a reward
 * animation exists, that call plays it and the next level starts later in onRewardFinish;
 * otherwise it pops the panel and launches the current daily level at once. With a pending reward,
 * the shop and level buttons attach their own handlers to the animation's onFinish, so
 * onRewardFinish, subscribed first in OnEnter, runs before them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PanelDailyClear : AnimateInOutPanel
{
    public Button continueButton;
    public Button shopButton;
    public Button dailyButton;
    public Button settingButton;
    public Slider dailySlider;
    public Text textDate;

    public StarsItem stars;
    public StarsItem levels;

    public ShareItem shareItem;

    PanelHome panelHome;
    RewardCoins rewardCoins;

    /// <summary>
    /// Set by the first continue action so later clicks cannot replay the reward or launch the
    /// level twice; OnEnter resets it each time the panel opens.
    /// </summary>
    bool isClickContinue;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        isClickContinue = false;
        AudioManager.Instance.PlayEffect("levelClear");
        shareItem.OnEnter(ShareType.Share_DC_LevelClear);
        panelHome = PanelHome.Instance;
        panelHome.HideButtons(false);
        DateTime date = DailyChallengeManager.Instance.now;
        textDate.text = date.ToString("MMMM-dd");
        // The star display is 3 minus the stored star value for today's key, which uses the
        // yyyy-M-d format with no zero padding on month or day.
        stars.SetStars(3 - UserInfoManager.Instance.userInfo.getStar(StarInfo.DC, date.ToString("yyyy-M-d")));
        int index = DailyChallengeManager.Instance.CurrentIndex;
        int count = GameServerConfigInfoManager.Instance.dcConfigModel.DC_LevelCount;
        // This counter is 5 minus index, a fixed total that does not depend on DC_LevelCount.
        levels.SetStars(5 - index);
        // Example: index 2 with count 5 gives slider 0.4 and label "3/5"; index 5 gives 6, which
        // is clamped to "5/5".
        dailySlider.value = (float)index / (float)count;
        int curIndex = index + 1;
        if (curIndex > count)
            curIndex = count;
        dailyButton.GetComponentInChildren<Text>().text = curIndex + "/" + count;

        OnCoinsChanged();
        // The reward amount is read at CurrentIndex - 1, so CurrentIndex must be at least 1 when
        // this panel opens.
        rewardCoins = AnimationManager.Instance.PlayCoinReward(transform, GameServerConfigInfoManager.Instance.dcConfigModel.DC_LevelCoinReward[DailyChallengeManager.Instance.CurrentIndex - 1], 3);
        rewardCoins.onFinish += onRewardFinish;
        rewardCoins.transform.localPosition = new Vector3(0f, -174f, 0f);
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
        continueButton.onClick.AddListener(OnClickContinue);
        settingButton.onClick.AddListener(PanelHome.Instance.OnClickSettingsRed);

        Global.eventDispatcher.addEventListener("coinsChanged", OnCoinsChanged);
    }

    protected override void OnDestroy()
    {
        shopButton.onClick.RemoveListener(OnClickShop);
        dailyButton.onClick.RemoveListener(OnClickLevel);
        continueButton.onClick.RemoveListener(OnClickContinue);
        settingButton.onClick.RemoveListener(PanelHome.Instance.OnClickSettingsRed);

        Global.eventDispatcher.removeEventListener("coinsChanged", OnCoinsChanged);
        base.OnDestroy();
    }

    /// <summary>
    /// The flag is set even when only the reward animation was played, so the level launch itself
    /// is left to onRewardFinish.
    /// </summary>
    public void OnClickContinue()
    {
        if (isClickContinue)
            return;
        if (rewardCoins != null)
        {
            rewardCoins.Play();
        }
        else
        {
            PanelManager.Instance.PopPanel();
            LevelManager.Instance.PlayLevel(GameType.Daily, LevelHelper.GetDCLevelData(DailyChallengeManager.Instance.GetCurrentDCLevelModel()));
        }
        isClickContinue = true;
    }

    void onRewardFinish()
    {
        PanelManager.Instance.PopPanel();
        LevelManager.Instance.PlayLevel(GameType.Daily, LevelHelper.GetDCLevelData(DailyChallengeManager.Instance.GetCurrentDCLevelModel()));
    }

    protected void OnCoinsChanged(Event evt = null)
    {
        shopButton.GetComponentInChildren<TweenText>().Play(UserInfoManager.Instance.userInfo.coin);
    }

    /// <summary>
    /// Runs the continue logic first. With a pending reward, the shop opens from onFinish after the
    /// level launch, and removing the handler before adding it keeps repeated clicks from
    /// subscribing it twice. The handler is attached even if continue was already clicked. Without
    /// a reward, the level has already launched by the time the shop opens.
    /// </summary>
    public void OnClickShop()
    {
        OnClickContinue();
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
    /// Follows the same pattern as OnClickShop but opens the level view instead of the shop.
    /// </summary>
    public void OnClickLevel()
    {
        OnClickContinue();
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
