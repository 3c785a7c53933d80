/*
 * Shows the result screen after a won duel. On entry it refreshes the coin and level readouts,
 * plays two particle effects and starts a coin reward scaled by the rounds won. Every way out
 * (continue, quit, shop or level) runs through OnClickContinue or OnClickQuite. Each of these
 * either leaves at once or waits for the reward animation's onFinish before popping panels. The
 * isClickLeave flag is cleared on each entry, so only the first of those taps leaves. While the
 * panel exists, the coin and level text also follow the global coinsChanged and levelChanged
 * events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PanelPvpWin : AnimateInOutPanel {

    public Button continueButton;
    public Button quitButton;

    public Button shopButton;
    public Button levelButton;

    public PanelHome panelHome;

    /// <summary>
    /// PlayParticle uses entries 0 and 1, so the array needs at least two elements.
    /// </summary>
    public SeventyOneSquared.PDUnity[] particle;

    /// <summary>
    /// Reward animation started on entry. When it is null, both leave paths act at once instead of
    /// waiting for onFinish.
    /// </summary>
    private RewardCoins rewardCoins;

    /// <summary>
    /// Set by the first continue or quit, so a later tap can't leave the panel a second time.
    /// </summary>
    private bool isClickLeave;

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        isClickLeave = false;
        LevelManager.Instance.Controller.GetButterCount();
        panelHome = PanelHome.Instance;
        panelHome.HideButtons(false);

        OnCoinsChanged();
        OnLevelChanged();

        StartCoroutine(PlayParticle());

        // The context must be a PvpWinContext. The reward is the level-clear reward times the
        // rounds won: a reward of 10 with winnerRound 3 gives 30 coins.
        int round = (context as PvpWinContext).winnerRound;
        rewardCoins = AnimationManager.Instance.PlayCoinReward(transform, GameServerConfigInfoManager.Instance.Get_LevClearReward() * round, 3);
        AudioManager.Instance.PlayEffect("pvpWinning");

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
        quitButton.onClick.AddListener(OnClickQuite);

        // These subscriptions live from Initialize until OnDestroy, so the readouts update even
        // while the panel is not the one on top.
        Global.eventDispatcher.addEventListener("coinsChanged", OnCoinsChanged);
        Global.eventDispatcher.addEventListener("levelChanged", OnLevelChanged);
    }

    private void OnClickQuite() {
        if (isClickLeave) {
            return;
        }
        isClickLeave = true;
        if (rewardCoins != null) {
            // Leaving waits until the reward animation ends, so the coins are counted before the
            // panels close.
            rewardCoins.onFinish += onRewardFinishQuite;
            rewardCoins.Play();
        } else {
            // Pops this panel and the one beneath it, then drops the level controller before
            // handing control to the home panel.
            PanelManager.Instance.PopPanel();
            PanelManager.Instance.PopPanel();
            LevelManager.Instance.DestoryController();
            panelHome.OnClickHome();
        }
    }

    private void onRewardFinishQuite() {
        PanelManager.Instance.PopPanel();
        PanelManager.Instance.PopPanel();
        LevelManager.Instance.DestoryController();
        panelHome.OnClickHome();
    }

    protected override void OnDestroy()
    {
        shopButton.onClick.RemoveListener(OnClickShop);
        levelButton.onClick.RemoveListener(OnClickLevel);
        continueButton.onClick.RemoveListener(OnClickContinue);
        quitButton.onClick.RemoveListener(OnClickQuite);

        Global.eventDispatcher.removeEventListener("coinsChanged", OnCoinsChanged);
        Global.eventDispatcher.removeEventListener("levelChanged", OnLevelChanged);

        base.OnDestroy();
    }

    public void OnClickContinue() {
        if (isClickLeave) {
            return;
        }
        isClickLeave = true;
        if (rewardCoins != null) {
            rewardCoins.onFinish += onRewardFinish;
            rewardCoins.Play();
        } else {
            // Replaces this panel with a fresh duel panel.
            PanelManager.Instance.PopPanel();
            PanelManager.Instance.PushPanel(new PvpContext());
        }
    }


    private void onRewardFinish() {
        PanelManager.Instance.PopPanel();
        PanelManager.Instance.PushPanel(new PvpContext());
    }

    /// <summary>
    /// The null default lets one handler serve both the direct call on entry and dispatcher events.
    /// TweenText animates the shop label toward the current coin total.
    /// </summary>
    protected void OnCoinsChanged(Event evt=null)
    {
        shopButton.GetComponentInChildren<TweenText>().Play(UserInfoManager.Instance.userInfo.coin);

    }

    protected void OnLevelChanged(Event evt = null)
    {
        levelButton.GetComponentInChildren<Text>().text = string.Format("{0}", UserInfoManager.Instance.userInfo.level);
    }

    /// <summary>
    /// Leaves for a new duel first, then opens the shop over it; with a reward pending, once the
    /// reward animation has ended.
    /// </summary>
    public void OnClickShop()
    {
        // OnClickContinue runs first. With a reward pending it only subscribes, so the home shop
        // handler is chained on the same onFinish and opens after the new duel panel is pushed.
        // Removing before adding keeps at most one such subscription across repeated taps.
        OnClickContinue();
        if (rewardCoins != null) {
            rewardCoins.onFinish -= panelHome.OnClickShop;
            rewardCoins.onFinish += panelHome.OnClickShop;
        } else {
            panelHome.OnClickShop();
        }
    }

    public void OnClickLevel()
    {
        OnClickContinue();
        if (rewardCoins != null) {
            rewardCoins.onFinish -= panelHome.OnClickLevel;
            rewardCoins.onFinish += panelHome.OnClickLevel;
        } else {
            panelHome.OnClickLevel();
        }
    }

    /// <summary>
    /// Starts particle 1 at once and particle 0 0.3 seconds later.
    /// </summary>
    IEnumerator PlayParticle() {
        particle[1].reset();
        yield return new WaitForSeconds(0.3f);
        particle[0].reset();
    }
}
