/*
 * Drives one button whose sprite and click action follow the user's state. While ads are not
 * removed, it offers a rewarded ad when the user's level is below the configured level and an ad
 * is ready, and otherwise the no-ads purchase. Once ads are removed, it offers the FB action while
 * no fbid is stored, and a rewarded ad after that. The state is recomputed on every coinsChanged
 * event and after each reward, while share and invite grant their configured coins at most once
 * per stored day.
 */
using SeventyOneSquared;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class CenterButtonState : MonoBehaviour
{
    public Button button;
    public Image imageState;
    public Sprite[] spriteStates;

    public GameObject dot;
    public Text textCoin;

    string shareDate;
    string inviteDate;
    // Use this for initialization
    void Start()
    {
        Global.eventDispatcher.addEventListener("coinsChanged", SetState);
    }

    void OnDestroy()
    {
        Global.eventDispatcher.removeEventListener("coinsChanged", SetState);
    }

    public void SetState(Event evt = null)
    {
        // Listeners are cleared first so repeated refreshes do not stack click actions.
        button.onClick.RemoveAllListeners();
        // spriteStates needs at least six entries, in pairs of normal then pressed: 0/1 no-ads,
        // 2/3 FB and 4/5 reward ad. Only the pressed sprite goes into the button's SpriteState.
        SpriteState st = new SpriteState();
        if (!UserInfoManager.Instance.userInfo.noads)
        {
            if (UserInfoManager.Instance.userInfo.level < GameServerConfigInfoManager.Instance.serverInfo.AD_RateUp_Start && WordjoyAdManager.Instance.RewardAdIsReady())
            {
                button.onClick.AddListener(OnClickFreeCoin);
                imageState.sprite = spriteStates[4];
                st.pressedSprite = spriteStates[5];
                button.spriteState = st;
            }
            else
            {
                button.onClick.AddListener(OnClickNoADS);
                imageState.sprite = spriteStates[0];
                st.pressedSprite = spriteStates[1];
                button.spriteState = st;
            }
        }
        else if (string.IsNullOrEmpty(UserInfoManager.Instance.userInfo.fbid))
        {
            button.onClick.AddListener(OnClickFB);
            imageState.sprite = spriteStates[2];
            st.pressedSprite = spriteStates[3];
            button.spriteState = st;
        }
        else
        {
            button.onClick.AddListener(OnClickFreeCoin);
            imageState.sprite = spriteStates[4];
            st.pressedSprite = spriteStates[5];
            button.spriteState = st;
        }


    }

    public void OnClickFB()
    {
        PanelHome.Instance.OnClickFB();
    }

    public void OnClickNoADS()
    {
        Purchaser.GetInstance().purchase("melrovan_noads");
        WJAnalytics.wjAnalytics(WJAnalytics.ClickHomeNoads, 1);
    }

    public void OnClickShare()
    {
        // The stored date is read at click time; ShareCallback compares it with today's short date
        // string to allow one reward per day.
        shareDate = PlayerPrefs.GetString("ShareDate", string.Empty);
        string _shareLink = GameServerConfigInfoManager.Instance.Get_Share_Wordjoy();
        string _imgLink = GameServerConfigInfoManager.Instance.Get_Invite_Wordjoy_PreviewImage();
        UnityFB.share(_shareLink, "ShareLink", "Look I'm sharing a link",
            _imgLink, ShareCallback);
    }

    public void OnClickInvite()
    {
        inviteDate = PlayerPrefs.GetString("InviteDate", string.Empty);
        UnityFB.invite(InviteCallback);
    }
    public void OnClickFreeCoin()
    {
        WJAnalytics.wjAnalytics(WJAnalytics.WatchRewardAds, 1);
        WordjoyAdManager.Instance.showRewardAd();
    }
    void ShareCallback(IShareResult result)
    {
        // RawResult is parsed as JSON into ShareInfo, and only a posted share can pay out.
        ShareInfo _shareInfo = JsonUtility.FromJson<ShareInfo>(result.RawResult);
        if (_shareInfo.posted)
        {
            if (shareDate != System.DateTime.Now.ToShortDateString())
            {
                Loom.QueueOnMainThread(() =>
                {
                    AnimationManager.Instance.PlayAddCoin(dot.transform, 3,0, true);
                    UserInfoManager.Instance.alterCoin(GameServerConfigInfoManager.Instance.Get_Share_RewarCoin());
                    // Storing today's date after adding coins makes the next check fail for the
                    // rest of the day; ToShortDateString follows the current culture, so the key
                    // is the day as formatted there.
                    PlayerPrefs.SetString("ShareDate", System.DateTime.Now.ToShortDateString());
                    SetState();
                });
            }
        }
    }

    void InviteCallback(IAppInviteResult result)
    {
        // Errors and cancelled invites give no reward.
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled)
        {
            return;
        }
        if (inviteDate != System.DateTime.Now.ToShortDateString())
        {
            Loom.QueueOnMainThread(() =>
            {
                AnimationManager.Instance.PlayAddCoin(dot.transform, 3,0, true);
                UserInfoManager.Instance.alterCoin(GameServerConfigInfoManager.Instance.Get_Invite_RewardCoin());
                PlayerPrefs.SetString("InviteDate", System.DateTime.Now.ToShortDateString());
                SetState();
            });
        }
    }
}
