/*
 * Shows the level-clear result and moves the player on to the next level, optionally after a
 * coin-reward animation. OnEnter reads the coin and star counts from the LevelClearContext, picks
 * a win sound and, when coins were earned, creates the RewardCoins animation that later calls
 * onRewardFinish. Continue, shop and level taps all go through OnClickContinue, which acts only on
 * the first tap. With a reward, the next level and any shop or level screen wait for the
 * animation's onFinish. Without one, they happen at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/**
 * game clear panel.
**/
public class PanelLevelClear : AnimateInOutPanel
{
    public Button continueButton;
    public Button shopButton;
    public Button levelButton;
    public Button settingButton;
    public ShareItem shareItem;

    private PanelHome panelHome;

    public SeventyOneSquared.PDUnity[] particle;

    private RewardCoins rewardCoins;

    /// <summary>
    /// Set by the first continue-style tap and cleared in OnEnter, so repeated taps during one
    /// showing do nothing.
    /// </summary>
    private bool isClickContinue;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);

        // Reset here because the panel object can be entered again after an earlier tap set the
        // flag.
        isClickContinue = false;

        LevelManager.Instance.Controller.GetButterCount();

        panelHome = PanelHome.Instance;
        // Called with false here; OnExit calls it with true using the panelHome cached here.
        panelHome.HideButtons(false);

        shareItem.OnEnter(ShareType.Share_LevelClear);

        // Called directly with no event so the labels are right on entry, not only after the next
        // coinsChanged or levelChanged dispatch.
        OnCoinsChanged();
        OnLevelChanged();

        int coinCount = (context as LevelClearContext).coinCount;
        int starCount = (context as LevelClearContext).starCount;
        // Fewer than three stars plays "winL1" and three or more plays "winL3"; for example, 2
        // stars gives "winL1".
        if (starCount < 3)
        {
            AudioManager.Instance.PlayEffect("winL1");
        }
        else
        {
            AudioManager.Instance.PlayEffect("winL3");
        }
        
        // When coins were earned, the reward is the configured level-clear reward times coinCount;
        // a config value of 10 with coinCount 3 gives 30. onRewardFinish is subscribed so the next
        // level starts when the animation ends.
        if (coinCount > 0)
        {
            StartCoroutine(PlayParticle());
            rewardCoins = AnimationManager.Instance.PlayStarReward(transform, GameServerConfigInfoManager.Instance.Get_LevClearReward() * coinCount, starCount);
            rewardCoins.onFinish += onRewardFinish;
            rewardCoins.transform.localPosition = new Vector3(0, -160, 0);
        }
        else
        {
            // Cleared so a reward object from an earlier showing cannot be played; continue then
            // goes straight to the next level.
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
        // The settings button is wired straight to PanelHome's handler and is not routed through
        // this panel.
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

    /// <summary>
    /// Only the first call does anything. With a reward pending, it starts the animation and leaves
    /// the level change to onRewardFinish. Otherwise it closes this panel, shows an interstitial
    /// and plays the level whose index is one past the current one.
    /// </summary>
    public void OnClickContinue()
    {
        if (isClickContinue)
        {
            return;
        }
        else if (rewardCoins != null)
        {
            rewardCoins.Play();
        }
        else
        {
            PanelManager.Instance.PopPanel();
            WordjoyAdManager.Instance.showInterstitialAd();
            LevelManager.Instance.PlayLevel(GameType.Normal, LevelHelper.GetLevelData(LevelManager.Instance.Controller.CurrLevelData.index + 1));
        }
        // Set in both branches, so even the reward path ignores later taps.
        isClickContinue = true;
    }

    /// <summary>
    /// Runs from rewardCoins.onFinish. It does the same as the no-reward branch of OnClickContinue:
    /// pop, ad, then the next level by index + 1.
    /// </summary>
    private void onRewardFinish()
    {
        PanelManager.Instance.PopPanel();
        WordjoyAdManager.Instance.showInterstitialAd();
        LevelManager.Instance.PlayLevel(GameType.Normal, LevelHelper.GetLevelData(LevelManager.Instance.Controller.CurrLevelData.index + 1));
    }

    protected void OnCoinsChanged(Event evt = null)
    {
        // Animates the shop button's text toward the current coin total.
        shopButton.GetComponentInChildren<TweenText>().Play(UserInfoManager.Instance.userInfo.coin);
    }

    protected void OnLevelChanged(Event evt = null)
    {
        // Prefers the running controller's level index. It falls back to the saved user level when
        // there is no controller or no current level data.
        if (LevelManager.Instance.Controller != null && LevelManager.Instance.Controller.CurrLevelData != null)
        {
            levelButton.GetComponentInChildren<Text>().text = LevelManager.Instance.Controller.CurrLevelData.index.ToString();
        }
        else
        {
            levelButton.GetComponentInChildren<Text>().text = string.Format("{0}", UserInfoManager.Instance.userInfo.level);
        }
    }
    /// <summary>
    /// Starts the continue flow first, then opens the shop either now or after the reward animation
    /// ends.
    /// </summary>
    public void OnClickShop()
    {
        OnClickContinue();
        if (rewardCoins != null)
        {
            // Added after continue has already started the animation, so this handler runs after
            // onRewardFinish; a repeat tap replaces it rather than adding it again.
            rewardCoins.onFinish -= onRewardFinishOpenShop;
            rewardCoins.onFinish += onRewardFinishOpenShop;
        }
        else
        {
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
            // Same remove-then-add pairing as in OnClickShop, so repeated taps leave exactly one
            // level-screen handler.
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

    /// <summary>
    /// Needs at least two entries in particle. The second one starts at once and the first 0.3
    /// seconds later.
    /// </summary>
    private IEnumerator PlayParticle()
    {
        particle[1].reset();
        yield return new WaitForSeconds(0.3f);
        particle[0].reset();
    }

}
