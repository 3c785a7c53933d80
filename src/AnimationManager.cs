/*
 * Plays the game's UI feedback effects: coins and butter icons flying to counters, streak praise
 * animations, reminders, reward and guide popups, and a timed mask that blocks input. Awake
 * publishes the instance and runs Init, which builds two pools of five CoinItem objects and
 * subscribes PlayCoinChange to the "coinsChanged" event, so the pools exist before any Play call.
 * Coin and butter bursts are coroutines that reuse the pooled items one after another. Most other
 * effects load a fresh object from ResourceManager on each call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SeventyOneSquared;

public class AnimationManager : MonoBehaviour
{

    public GameObject maskPanel;
    public Transform canvasRoot;
    public Transform coinTarget;
    /// <summary>
    /// Five pooled coin icons reused by PlayCoin; a burst uses the first count entries, so count is
    /// expected to be at most five.
    /// </summary>
    List<CoinItem> listCoin;
    public Transform butterTarget;
    /// <summary>
    /// Butter icons use the CoinItem behaviour and the same pool size of five, consumed by
    /// PlayButter.
    /// </summary>
    List<CoinItem> listButter;

    /// <summary>
    /// Cached praise animations, one slot per streak tier chosen in PlayCorrectTimes; each is
    /// loaded on first use and replayed afterwards.
    /// </summary>
    AnswerAnimation[] answerAnimation = new AnswerAnimation[5];

    RemindItem remindItem;
    /// <summary>
    /// Number of mask requests still running; the mask hides only when this returns to zero.
    /// </summary>
    int maskCount;
    private static AnimationManager _instance;
    /// <summary>
    /// Set in Awake with no lazy creation, so it is null until this component has awoken.
    /// </summary>
    public static AnimationManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        Init();
    }

    public void Init()
    {
        maskPanel.SetActive(false);
        remindItem = ResourceManager.Instance.GetObject("Item/RemindItem").GetComponent<RemindItem>();
        listCoin = new List<CoinItem>();
        for (int i = 0; i < 5; i++)
        {
            GameObject coinItem = ResourceManager.Instance.GetObject("Item/CoinItem");
            // SetParent with false keeps the prefab's local layout under this object instead of
            // its world position.
            coinItem.transform.SetParent(transform, false);
            listCoin.Add(coinItem.GetComponent<CoinItem>());
            coinItem.SetActive(false);
        }

        listButter = new List<CoinItem>();
        for (int i = 0; i < 5; i++)
        {
            GameObject butterItem = ResourceManager.Instance.GetObject("Item/ButterItem");
            butterItem.transform.SetParent(transform, false);
            listButter.Add(butterItem.GetComponent<CoinItem>());
            butterItem.SetActive(false);
        }


        // Every "coinsChanged" event spawns a new CoinChange effect on the coin counter.
        Global.eventDispatcher.addEventListener("coinsChanged", PlayCoinChange);
    }

    public IEnumerator PlayCoin(Transform parent,int count,int number = 0, bool isShowShop = false)
    {

        GameObject go = null;

        // Moving the source and then the target to last sibling draws both over their siblings, so
        // the coins fly above the other UI.
        parent.SetAsLastSibling();
        if (isShowShop)
        {
            go = ResourceManager.Instance.GetObject("Item/ShopAddItem");
            go.transform.SetParent(canvasRoot.Find("Pop").transform, false);
            // The popup first shows the current coin total and starts its TweenText from it; after
            // the first coin is launched it tweens to the coin value read at that moment.
            go.GetComponentInChildren<UnityEngine.UI.Text>().text = UserInfoManager.Instance.userInfo.coin.ToString();
            go.GetComponentInChildren<TweenText>().startPos = UserInfoManager.Instance.userInfo.coin;
        }

        coinTarget.SetAsLastSibling();
        for (int i = 0; i < count; i++)
        {

            listCoin[i].Play(parent, coinTarget);
            // Each 0.04 s wait staggers the coins, so five coins leave over 0.2 s.
            yield return new WaitForSeconds(0.04f);

            if (isShowShop && i == 0)
            {
                go.GetComponentInChildren<TweenText>().Play(UserInfoManager.Instance.userInfo.coin);
            }
        }

        if (isShowShop)
        {
            // The popup is removed 1.2 s after the last coin leaves.
            Destroy(go, 1.2f);
        }
    }

    public void PlayAddCoin(Transform parent,int count, int number = 0, bool isShowShop = false)
    {
        StartCoroutine(PlayCoin(parent, count, number, isShowShop));
    }

    public IEnumerator PlayButter(Transform parent, Transform target,int count,int number = 0)
    {
        butterTarget.gameObject.SetActive(true);
        butterTarget.SetAsLastSibling();

        for (int i = 0; i < count; i++)
        {

            // Each butter icon carries number as its label and flies to target, not to
            // butterTarget.
            listButter[i].Play(parent, target,number.ToString());
            yield return new WaitForSeconds(0.05f);

        }

        // The counter text is set only after the last icon has left and its 0.05 s wait has
        // passed; the value comes from the level controller's ButterCount.
        butterTarget.GetComponentInChildren<UnityEngine.UI.Text>().text = LevelManager.Instance.Controller.ButterCount.ToString();
    }

    public void PlayBonus()
    {
        GameObject go = ResourceManager.Instance.GetObject("Item/BonusItem");
        // A new BonusItem is created for each call, and it destroys itself after its tweens
        // finish.
        go.transform.SetParent(canvasRoot, false);
        go.GetComponent<BonusItem>().Play();

    }

    public void PlayRemind(string context)
    {
        remindItem.ShowRemind(context);
        AudioManager.Instance.PlayEffect("Remind");
    }


    public void PlayCorrectTimes(int times)
    {
        // Maps the streak to a tier: 2 plays slot 0, 3 slot 1, 4 slot 2 and 5 slot 3, while 0 and
        // 1 play nothing. Any other value falls to the default, so a streak of 7 plays slot 4.
        switch (times)
        {
            case 0:
            case 1:
                return;

            case 2:
                GetAnswerAnima(0, "AnimaGood");
                AudioManager.Instance.PlayEffect("good");
                break;
            case 3:
                GetAnswerAnima(1, "AnimaGreat");
                AudioManager.Instance.PlayEffect("great");
                break;
            case 4:
                GetAnswerAnima(2, "AnimaAwsome");
                AudioManager.Instance.PlayEffect("awsome");
                break;
            case 5:
                GetAnswerAnima(3, "AnimaAmazing");
                AudioManager.Instance.PlayEffect("exellent");
                break;
            default:
                GetAnswerAnima(4, "AnimaExellent");
                AudioManager.Instance.PlayEffect("exellent");
                break;
        }

    }

    void GetAnswerAnima(int index,string animaPath)
    {
        if (null == answerAnimation[index])
        {
            // Loaded only the first time a slot is used, so repeated streaks replay one object
            // instead of stacking new ones.
            answerAnimation[index] = ResourceManager.Instance.GetObject("Effect/"+ animaPath).GetComponent<AnswerAnimation>();
            answerAnimation[index].transform.SetParent(canvasRoot, false);
        }
        answerAnimation[index].Play();
        
    }

    public void PlayCoinChange(Event evt)
    {
        // Each call makes a new CoinChange effect under the coin counter.
        GameObject go = ResourceManager.Instance.GetObject("Effect/CoinChange");
        go.transform.SetParent(coinTarget, false);
        go.GetComponent<CoinChange>().Play();
    }


    public void ShowPanelMask(float time)
    {
        StartCoroutine(OnAnimationFinish(time));
    }

    /// <summary>
    /// Puts the mask on top to block input for time seconds. With overlapping calls it stays until
    /// the last of them ends.
    /// </summary>
    IEnumerator OnAnimationFinish(float time)
    {
        // Example: calls of 1 s and 3 s overlap, so the count goes 1 then 2, drops to 1 after 1 s
        // and to 0 after 3 s, and only then does the mask hide.
        maskCount++;
        // Last sibling puts the mask above the other children of its parent so it catches the
        // input.
        maskPanel.transform.SetAsLastSibling();
        maskPanel.SetActive(true);
        yield return new WaitForSeconds(time);
        if (--maskCount == 0)
        {
            maskPanel.SetActive(false);
        }
    }

    /// <summary>
    /// The caller must run this as a coroutine; the particle object is destroyed after two seconds.
    /// </summary>
    public IEnumerator PlayTips(GameObject parent)
    {
        GameObject particle = ResourceManager.Instance.GetObject("Effect/ParticleTips", false);
        particle.transform.SetParent(parent.transform, false);
        particle.transform.localPosition = new Vector3(0, 85, -10);
        particle.transform.localScale = new Vector3(10, 10, 1);
        particle.GetComponent<PDUnity>().reset();

        yield return new WaitForSeconds(2f);
        Destroy(particle);

    }
    public RewardCoins PlayCoinReward(Transform parent,int addCoins, int num =3)
    {
        // The reward effect aims at coinTarget, and the returned RewardCoins lets the caller act
        // on it after SetData.
        GameObject go = ResourceManager.Instance.GetObject("Effect/RewardCoin");
        go.transform.SetParent(parent, false);
        RewardCoins reward = go.GetComponent<RewardCoins>();
        reward.SetData(coinTarget, addCoins, num);

        return reward;
    }

    public RewardCoins PlayStarReward(Transform parent, int addCoins, int num = 3)
    {
        GameObject go = ResourceManager.Instance.GetObject("Effect/RewardStar");
        go.transform.SetParent(parent, false);
        RewardCoins reward = go.GetComponent<RewardCoins>();
        // The star reward uses the same coin counter as its target.
        reward.SetData(coinTarget, addCoins, num);
        return reward;
    }

    public void ShowGiftTips()
    {
        // The loaded tip object is neither kept nor parented here.
        ResourceManager.Instance.GetObject("Item/GiftTipsItem", false);
    }


    /// <summary>
    /// Each tip is its own prefab, named after its type; FirstGuideTips lifts the given objects
    /// into its slots over a shadow until the next press.
    /// </summary>
    public void ShowFirstGuideTips(FirstGuideType type,params GameObject[] go)
    {
        GameObject tips = ResourceManager.Instance.GetObject("Item/" + type);
        tips.GetComponent<FirstGuideTips>().SetData(go);
    }


}
