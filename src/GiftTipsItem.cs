/*
 * Shows a timed pop-up for the first message whose type is "free". Start picks that message and
 * asks the server for the sender's user record. The reply's fbid is used to fetch the Facebook
 * profile, which fills the label with the name and coin amount and starts loading the profile
 * picture. Only when the picture arrives does the tween play and isShow become true. After ten
 * seconds the pop-up is tweened back if it was shown and destroyed a second later. Tapping the
 * button does the same early and calls PanelHome's OnClickFB.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftTipsItem : MonoBehaviour {
    public Text textInfo;
    public Button buttonGetGift;
    public Image imageIcon;
    /// <summary>
    /// Set only when a free message is found; if none is, no request goes out and the label and
    /// icon keep their prefab content.
    /// </summary>
    private MsgInfo currInfo;
    /// <summary>
    /// Tells CloseSelf whether the show tween ever played, so a pop-up whose picture never loaded
    /// is destroyed without being tweened back.
    /// </summary>
    private bool isShow;

    private void Start () {
        isShow = false;
        buttonGetGift.onClick.AddListener(OnClickGetGift);
        gameObject.SetActive(true);
        // Passing false keeps the local position, rotation and scale, so the prefab's own layout
        // values apply under TipsRoot.
        transform.SetParent(PanelManager.Instance.TipsRoot, false);
        for (int i = 0; i < MsgInfoManager.Instance.msgInfos.Count; i++) {
            if (MsgInfoManager.Instance.msgInfos[i].type == "free") {
                currInfo = MsgInfoManager.Instance.msgInfos[i];
                // Only the first free message is handled; break skips any later ones.
                requestUserInfoByUid(MsgInfoManager.Instance.msgInfos[i].from);
                break;
            }
        }
        StartCoroutine(CloseSelf());
    }

    private void OnDestroy() {
        buttonGetGift.onClick.RemoveListener(OnClickGetGift);
        StopCoroutine(CloseSelf());
        Image[] images = transform.GetComponentsInChildren<Image>();
        for (int i = 0; i < images.Length; i++) {
            images[i].sprite = null;
            images[i] = null;
        }
        Resources.UnloadUnusedAssets();
    }

    private void OnClickGetGift() {
        transform.GetComponent<TweenMove>().Reverse();
        PanelHome.Instance.OnClickFB();
        // The one-second delay leaves time for the reversed tween to run before the object goes.
        Destroy(this.gameObject, 1f);
    }

    private IEnumerator CloseSelf() {
        yield return new WaitForSeconds(10);
        if (isShow) {
            transform.GetComponent<TweenMove>().Reverse();
        }
        Destroy(this.gameObject, 1f);
    }

    private void requestUserInfoByUid(string content) {
        WWWForm form = new WWWForm();
        // The uid is wrapped as a one-element JSON array, e.g. uid 42 becomes ["42"].
        content = "[\"" + content + "\"]";
        form.AddField("uids", content);
        GameBase.Instance.request(URLConfig.GetUrl("/users/info"), form, infoSucess, infoFailed, false, "GET");
    }

    private void infoSucess(string response) {
        NetResponseModel<UserInfo[]> info = JsonUtility.FromJson<NetResponseModel<UserInfo[]>>(response);
        // Only the first user in the reply is read, matching the single uid that was sent.
        UnityFB.getPlayerInfo(info.data[0].fbid, GetFriendInfo);
    }

    private void GetFriendInfo(FBUserInfo info) {
        textInfo.text = info.name + " +" + currInfo.coin;
        GameBase.Instance.loadTexture(info.headUrl, sucessLoadHead, failloadHead);
    }

    public void sucessLoadHead(Texture2D tex) {
        //照片加载到内存的时候创建精灵，替换image组件的sprite对象
        imageIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        transform.GetComponent<TweenMove>().Play();
        AudioManager.Instance.PlayEffect("panelPaper");
        isShow = true;
        DebugConfig.DebugLog("finish bingding");
    }

    public void failloadHead(string error) {
        DebugConfig.DebugLog("error:" + error);
    }

    private void infoFailed(string response) {
        DebugConfig.DebugLog(response);
    }


}
