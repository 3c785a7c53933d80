/*
 * Shows the chapter-clear screen after a chapter's final level, with ChapterClearContext carrying
 * the coins and stars earned. OnEnter plays a win sound chosen by the star count; when coins were
 * earned, it starts a reward animation whose finish pops this panel and starts the next level.
 * Continue, Shop and Level all go through OnClickContinue, which acts only once per entry. Shop
 * and Level defer their own action until the reward animation ends, or run it at once when there
 * is no reward. Button and event listeners are added in Initialize and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterClearContext : BaseContext
{
    public int coinCount;
    public int starCount;
    public ChapterClearContext(int coinCount, int starCount) : base(Constants.PanelConstants.CHAPTER_CLEAR, "OnEnter", "OnExit")
    {
        this.coinCount = coinCount;
        this.starCount = starCount;
    }
}


public class PanelChapterClear : AnimateInOutPanel
{
    public SeventyOneSquared.PDUnity effect;

    public Button continueButton;
    public Button shopButton;
    public Button levelButton;
    public Button settingButton;

    public ShareItem shareItem;

    private PanelHome panelHome;
    private RewardCoins rewardCoins;
    /// <summary>
    /// Reset on each entry; it makes the first Continue, Shop or Level click the only one that
    /// starts the reward or the next level.
    /// </summary>
    private bool isClickContinue;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        isClickContinue = false;
        LevelManager.Instance.Controller.GetButterCount();
        panelHome = PanelHome.Instance;
        // Paired with HideButtons(true) in OnExit.
        panelHome.HideButtons(false);
        shareItem.OnEnter(ShareType.Share_ChapterClear);
        // Fills the coin and level labels at once instead of waiting for the next coinsChanged or
        // levelChanged event.
        OnCoinsChanged();
        OnLevelChanged();

        // The context must be a ChapterClearContext; any other type makes the cast yield null.
        int coin = (context as ChapterClearContext).coinCount;
        int star = (context as ChapterClearContext).starCount;

        // Fewer than three stars plays winC1; three or more plays winC3.
        if (star < 3)
        {
            AudioManager.Instance.PlayEffect("winC1");
        }
        else
        {
            AudioManager.Instance.PlayEffect("winC3");
        }

        if (coin > 0)
        {
            effect.gameObject.SetActive(true);
            effect.reset();

            // The amount shown is the server-configured chapter reward times coin; for example, a
            // reward of 10 and coin 2 give 20.
            rewardCoins = AnimationManager.Instance.PlayStarReward(transform, GameServerConfigInfoManager.Instance.Get_ChaClearReward() * coin, star);

            rewardCoins.onFinish += onRewardFinish;
            rewardCoins.transform.localPosition = new Vector3(0, -140, 0);
        }
        else
        {
            // A null reward tells the click handlers to move on at once instead of waiting for
            // onFinish.
            rewardCoins = null;
        }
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
        levelButton.onClick.AddListener(OnClickLevel);
        continueButton.onClick.AddListener(OnClickContinue);
        settingButton.onClick.AddListener(PanelHome.Instance.OnClickSettingsRed);

        Global.eventDispatcher.addEventListener("coinsChanged", OnCoinsChanged);
        Global.eventDispatcher.addEventListener("levelChanged", OnLevelChanged);

    }

    protected override void OnDestroy()
    {
        shopButton.onClick.RemoveListener(OnClickShop);
        levelButton.onClick.RemoveListener(OnClickLevel);
        continueButton.onClick.RemoveListener(OnClickContinue);
        settingButton.onClick.RemoveListener(PanelHome.Instance.OnClickSettingsRed);

        Global.eventDispatcher.removeEventListener("coinsChanged", OnCoinsChanged);
        Global.eventDispatcher.removeEventListener("levelChanged", OnLevelChanged);
        base.OnDestroy();
    }

    public void OnClickContinue()
    {
        if (isClickContinue)
        {
            return;
        }
        // With a reward, playing it is enough, because onRewardFinish pops the panel and starts
        // level index + 1 when it ends.
        if (rewardCoins != null)
        {
            rewardCoins.Play();
        }
        else
        {
            PanelManager.Instance.PopPanel();
            LevelManager.Instance.PlayLevel(GameType.Normal, LevelHelper.GetLevelData(LevelManager.Instance.Controller.CurrLevelData.index + 1));
        }
        // Set after either branch, so every later click returns early.
        isClickContinue = true;
    }

    private void onRewardFinish()
    {
        PanelManager.Instance.PopPanel();
        LevelManager.Instance.PlayLevel(GameType.Normal, LevelHelper.GetLevelData(LevelManager.Instance.Controller.CurrLevelData.index + 1));
    }

    protected void OnCoinsChanged(Event evt = null)
    {
        // TweenText animates the shop label to the player's current coin total.
        shopButton.GetComponentInChildren<TweenText>().Play(UserInfoManager.Instance.userInfo.coin);
    }

    protected void OnLevelChanged(Event evt = null)
    {
        // Without a running controller or level data, the label falls back to the player's saved
        // level.
        if (LevelManager.Instance.Controller != null && LevelManager.Instance.Controller.CurrLevelData != null)
        {
            levelButton.GetComponentInChildren<Text>().text = LevelManager.Instance.Controller.CurrLevelData.index.ToString();
          
        }
        else
        {
            levelButton.GetComponentInChildren<Text>().text = UserInfoManager.Instance.userInfo.level.ToString();
        }
    }

    public void OnClickShop()
    {
        OnClickContinue();
        if (rewardCoins != null)
        {
            // Only the first click starts playback, because later ones return early in
            // OnClickContinue; a repeat click replaces the handler rather than adding another.
            rewardCoins.onFinish -= onRewardFinishOpenShop;
            rewardCoins.onFinish += onRewardFinishOpenShop;
        }
        else
        {
            // With no reward, OnClickContinue has already popped this panel and started the next
            // level before the shop opens.
            panelHome.OnClickShop();

        }

    }

    private void onRewardFinishOpenShop()
    {

        panelHome.OnClickShop();
    }

    public void OnClickLevel()
    {
        OnClickContinue();
        if (rewardCoins != null)
        {
            // Same pattern as OnClickShop: removing before adding keeps a single level-opening
            // handler on the reward.
            rewardCoins.onFinish -= onRewardFinishOpenLevel;
            rewardCoins.onFinish += onRewardFinishOpenLevel;
        }
        else
        {
            panelHome.OnClickLevel();

        }
    
    }

    private void onRewardFinishOpenLevel()
    {
        panelHome.OnClickLevel();
    }
  

}
