/*
 * Runs the Facebook share button with a once-a-day coin reward. OnEnter picks the link from server
 * config by ShareType, using the Wordjoy link for Share_Wordjoy and any unlisted type, and sets
 * isShowShop only for Share_Wordjoy. It shows the reward tip unless today's date is already
 * stored. A share whose raw result parses with posted true grants the coins, stores today and
 * reruns OnEnter with the same type. ShareInfo is the shape that raw JSON is read into.
 */
using Facebook.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShareItem : MonoBehaviour {
    public const string SHARE_KEY = "ShareDate";

    public Button buttonShare;
    public GameObject coinTips;
    public Text textCoin;

    private string shareDate;
    private string shareUrl;
    private string sharePng;
    /// <summary>
    /// Kept so the reward step can rerun OnEnter with the same link choice.
    /// </summary>
    private ShareType type;
    /// <summary>
    /// Handed to PlayAddCoin with the reward; true only after OnEnter with Share_Wordjoy.
    /// </summary>
    private bool isShowShop = false;

    private void Awake() {
        buttonShare.onClick.AddListener(OnShareClick);
    }

    public void OnEnter(ShareType type) {
        isShowShop = false;
        this.type = type;
        switch (type) {
            case ShareType.Share_LevelClear:
                shareUrl = GameServerConfigInfoManager.Instance.Get_Share_LevelClear();
                break;
            case ShareType.Share_ChapterClear:
                shareUrl = GameServerConfigInfoManager.Instance.Get_Share_ChapterClear();
                break;
            case ShareType.Share_DC_LevelClear:
                shareUrl = GameServerConfigInfoManager.Instance.Get_Share_DC_LevelClear();
                break;
            case ShareType.Share_DC_AllClear:
                shareUrl = GameServerConfigInfoManager.Instance.Get_Share_DC_AllClear();
                break;
            case ShareType.Share_Wordjoy:
                shareUrl = GameServerConfigInfoManager.Instance.Get_Share_Wordjoy();
                isShowShop = true;
                break;
            default:
                shareUrl = GameServerConfigInfoManager.Instance.Get_Share_Wordjoy();
                break;
        }
        // The preview image is the same for every share type.
        sharePng = GameServerConfigInfoManager.Instance.Get_Invite_Wordjoy_PreviewImage();

        shareDate = PlayerPrefs.GetString(SHARE_KEY, string.Empty);
        if (shareDate == DateTime.Now.ToShortDateString()) {
            coinTips.SetActive(false);
        } else {
            coinTips.SetActive(true);
            textCoin.text = "+" + GameServerConfigInfoManager.Instance.Get_Share_RewarCoin();
        }
    }
    public void OnShareClick() {
        UnityFB.share(shareUrl, "ShareLink", "Look I'm sharing a link", sharePng, ShareCallback);
    }

    private void ShareCallback(IShareResult result) {
        // Success is judged by the posted flag in the raw JSON, not by the result's error or
        // cancel properties.
        ShareInfo info = JsonUtility.FromJson<ShareInfo>(result.RawResult);
        if (info.posted) {
            // shareDate is what OnEnter read last; after a reward OnEnter reloads it as today, so
            // further shares that day add nothing.
            if (shareDate != DateTime.Now.ToShortDateString()) {
                Loom.QueueOnMainThread(() => {
                    AnimationManager.Instance.PlayAddCoin(coinTips.transform, 3, 0, isShowShop);
                    UserInfoManager.Instance.alterCoin(GameServerConfigInfoManager.Instance.Get_Share_RewarCoin());
                    PlayerPrefs.SetString(SHARE_KEY, DateTime.Now.ToShortDateString());
                    OnEnter(type);
                });
            }
        }
    }

    private void OnDestroy() {
        buttonShare.onClick.RemoveListener(OnShareClick);
    }
}
/// <summary>
/// JsonUtility fills fields by matching names to JSON keys; a missing key leaves the default, so
/// posted stays false.
/// </summary>
[Serializable]
public class ShareInfo {
    public string callback_id;
    public bool cancelled;
    public bool posted;
}
