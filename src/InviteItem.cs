/*
 * Runs the Facebook invite button and its once-a-day coin reward. OnEnter reads the date of the
 * last rewarded invite from PlayerPrefs and shows the reward tip unless that date is today. A
 * completed, uncancelled invite then grants the coins, stores today's date and calls OnEnter again
 * so the tip hides.
 */
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class InviteItem : MonoBehaviour {
    public const string INVITE_KEY = "InviteDate";

    public Button buttonInvite;
    public GameObject coinTips;
    public Text textCoin;

    private string inviteDate;

    private void Awake() {
        buttonInvite.onClick.AddListener(OnInviteClick);
    }

    public void OnEnter() {
        // The stored value is a short date string in the current culture, compared as text with
        // today's.
        inviteDate = PlayerPrefs.GetString(INVITE_KEY, string.Empty);
        if (inviteDate == DateTime.Now.ToShortDateString()) {
            coinTips.SetActive(false);
        } else {
            coinTips.SetActive(true);
            textCoin.text = "+" + GameServerConfigInfoManager.Instance.Get_Invite_RewardCoin();
        }
    }

    private void OnInviteClick() {
        UnityFB.invite(InviteCallback);
    }

    private void InviteCallback(IAppInviteResult result) {
        if (!string.IsNullOrEmpty(result.Error) || result.Cancelled) {
            return;
        }
        // inviteDate is the value read at the last OnEnter; once a reward has stored today and
        // OnEnter has rerun, further invites that day add nothing.
        if (inviteDate != DateTime.Now.ToShortDateString()) {
            Loom.QueueOnMainThread(() => {
                AnimationManager.Instance.PlayAddCoin(coinTips.transform, 3, 0, true);
                UserInfoManager.Instance.alterCoin(GameServerConfigInfoManager.Instance.Get_Invite_RewardCoin());
                PlayerPrefs.SetString(INVITE_KEY, DateTime.Now.ToShortDateString());
                OnEnter();
            });
        }
    }

    private void OnDestroy() {
        buttonInvite.onClick.RemoveListener(OnInviteClick);
    }
}
