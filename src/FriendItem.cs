using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One row in the friends list: shows a friend's name and picture and a single button that either
/// sends today's gift or collects gifts this friend sent.
/// </summary>
public class FriendItem : MonoBehaviour {

    /// <summary>
    /// coin button or than gift button
    /// </summary>
    public Button buttonSend;
    /// <summary>
    /// send text
    /// </summary>
    public Text textCoin;
    /// <summary>
    /// friend icon
    /// </summary>
    public Image imageIcon;
    /// <summary>
    /// friend name
    /// </summary>
    public Text textName;
    /// <summary>
    /// send get coin
    /// </summary>
    public GameObject imageDot;
    /// <summary>
    /// send get coin
    /// </summary>
    public Text textDot;
    /// <summary>
    /// send gift image
    /// </summary>
    public GameObject imageSend;
    /// <summary>
    /// send gift text
    /// </summary>
    public Text textSend;

    /// <summary>
    /// this friend's info
    /// </summary>
    public FriendsInfo friendInfo;
    /// <summary>
    /// count of send gift from this friend
    /// </summary>
    private int sendCoin;
    /// <summary>
    /// current data
    /// </summary>
    private string currentDate;
    /// <summary>
    /// last time of sending gift
    /// </summary>
    private string lastSendDate;
    /// <summary>
    /// id of current friend
    /// </summary>
    private string friendId;
    /// <summary>
    /// ids of send message
    /// </summary>
    private List<int> msgIds = new List<int>();

    /// <summary>
    /// awake
    /// </summary>
    private void Awake() {
        //add send button listener
        buttonSend.onClick.AddListener(OnSendClick);
    }

    /// <summary>
    /// init data
    /// </summary>
    /// <param name="info"></param>
    public void InitData(FriendsInfo info) {
        //set current date
        currentDate = DateTime.Now.Date.ToShortDateString();
        //save friend info
        friendInfo = info;
        //set name
        textName.text = info.name;
        //set button and text state
        SetFriendState();
        //set icon of friend
        GameBase.Instance.loadTexture(info.picture.data.url, sucessLoadHead, failloadHead);
        //add refresh listener
        Global.eventDispatcher.addEventListener("refreshMsg", RefreshState);
    }

    /// <summary>  
    ///  sucess get head  
    /// </summary>  
    /// <param name="tex">  
    ///  text  
    /// </param>  
    public void sucessLoadHead(Texture2D tex) {
        //load icon of friend
        imageIcon.gameObject.SetActive(true);
        // Pivot (0,0) puts the sprite origin at the bottom-left corner; the rect covers the whole
        // downloaded texture.
        imageIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
        DebugConfig.DebugLog("finish bingding");
    }

    /// <summary> 
    ///  fail get head  
    /// </summary>  
    /// <param name="error">  
    ///  error  
    /// </param>  
    public void failloadHead(string error) {
        // A failed picture load only logs; the icon object stays in whatever active state the
        // prefab gave it.
        DebugConfig.DebugLog("error:" + error);
    }

    /// <summary>
    /// click send button
    /// </summary>
    public void OnSendClick() {
        //if have gift message
        if (sendCoin > 0) {
            //consume message
            ConsumeMessage();
        } else {
            //send message
            SendMessage();
        }
    }

    /// <summary>
    /// set friend state according to gift message
    /// </summary>
    public void SetFriendState() {
        // Totals are rebuilt from scratch on every call, so this can run again after each refresh
        // event without counting a gift twice.
        sendCoin = 0;
        msgIds.Clear();
        if (MsgInfoManager.Instance.msgInfos != null && MsgInfoManager.Instance.msgInfos.Count > 0) {
            foreach (MsgInfo msg in MsgInfoManager.Instance.msgInfos) {
                // Only "free" messages from this friend's uid count; other message types never
                // change the button.
                if (msg.from == friendInfo.uid && msg.type == "free") {
                    // Several pending gifts add up, e.g. two gifts of 5 coins show "+10" and are
                    // all collected with one click.
                    sendCoin += msg.coin;
                    msgIds.Add(msg.id);
                }
            }
            //if have gift message
            if (sendCoin > 0) {
                //change to collect coin state
                buttonSend.GetComponent<Image>().color = Color.white;
                textCoin.color = Color.white;
                textCoin.text = "Collect";
                imageDot.SetActive(true);
                textDot.text = "+" + sendCoin;
                //hide snd image and text
                imageSend.SetActive(false);
                // Rows with coins to collect are moved to the top of the list.
                transform.SetAsFirstSibling();
            } else {
                textCoin.text = "Send";
                imageDot.gameObject.SetActive(false);
                friendId = friendInfo.id;
                // The last send day is stored in PlayerPrefs under the friend's id, one key per
                // friend, as a short date string.
                lastSendDate = PlayerPrefs.GetString(friendId, string.Empty);
                //if today send gift
                if (lastSendDate == currentDate) {
                    //change to dim state
                    buttonSend.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
                    textCoin.color = new Color(1f, 1f, 1f, 0.8f);
                    //hide send image and text
                    imageSend.SetActive(false);
                } else {
                    //normal state
                    buttonSend.GetComponent<Image>().color = Color.white;
                    textCoin.color = Color.white;
                    //show send image and text
                    imageSend.SetActive(true);
                    // The gift amount shown comes from the server config, so it matches the amount
                    // SendMessage puts in the message.
                    textSend.text = GameServerConfigInfoManager.Instance.GetSocial_Send_Gift().ToString();
                }
            }
        } else {
            // Reached when there are no messages at all; the send state below then resolves the
            // same way as when no messages are from this friend.
            textCoin.text = "Send";
            imageDot.gameObject.SetActive(false);
            //show send image and text
            imageSend.SetActive(true);
            textSend.text = GameServerConfigInfoManager.Instance.GetSocial_Send_Gift().ToString();

            friendId = friendInfo.id;
            // Dates are compared as ToShortDateString text of local time, so the daily limit
            // resets at local midnight and follows the device's date format.
            lastSendDate = PlayerPrefs.GetString(friendId, string.Empty);
            //if today send gift
            if (lastSendDate == currentDate) {
                //change to dim state
                buttonSend.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
                textCoin.color = new Color(1f, 1f, 1f, 0.8f);
                //hide send image and text
                imageSend.SetActive(false);
            } else {
                //normal state
                buttonSend.GetComponent<Image>().color = Color.white;
                textCoin.color = Color.white;
                //show send image and text
                imageSend.SetActive(true);
                textSend.text = GameServerConfigInfoManager.Instance.GetSocial_Send_Gift().ToString();
            }
        }
    }

    /// <summary>
    /// send message
    /// </summary>
    public void SendMessage() {
        // The date is read again here instead of trusting the displayed state, so a second click
        // on the same day shows the reminder and sends nothing.
        friendId = friendInfo.id;
        lastSendDate = PlayerPrefs.GetString(friendId, string.Empty);
        //if today haven't send gift
        if (lastSendDate != currentDate) {
            MsgInfo msg = new MsgInfo();
            msg.type = "free";
            msg.coin = GameServerConfigInfoManager.Instance.GetSocial_Send_Gift();
            msg.from = UserInfoManager.Instance.userInfo.uid;
            msg.to = friendInfo.uid;
            // sendGift takes an array; one gift goes to one friend per click.
            MsgInfo[] msgs = new MsgInfo[] { msg };
            //send gift
            MsgInfoManager.Instance.sendGift(msgs);
            //add today send gift flag
            PlayerPrefs.SetString(friendId, currentDate);
            //set friend state
            SetFriendState();
        } else {
            //tips
            AnimationManager.Instance.PlayRemind("You've sent gifts today.");
        }
    }

    /// <summary>
    /// consume message
    /// </summary>
    public void ConsumeMessage() {
        //add consume message listener
        Global.eventDispatcher.addEventListener("consumeMsg", ClearMsgInfo);
        //consume message
        MsgInfoManager.Instance.consumeGift(msgIds.ToArray());
    }

    /// <summary>
    /// clear message info
    /// </summary>
    /// <param name="et"></param>
    public void ClearMsgInfo(Event et = null) {
        //remove consume message listener, added again by the next collect
        Global.eventDispatcher.removeEventListener("consumeMsg", ClearMsgInfo);
        //get coin
        UserInfoManager.Instance.alterLocalCoin(sendCoin);
        //coin animation
        AnimationManager.Instance.PlayAddCoin(imageDot.transform, 3, 0, true);
        //refresh state
        SetFriendState();
    }

    /// <summary>
    /// refresh users state
    /// </summary>
    /// <param name="et"></param>
    public void RefreshState(Event et = null) {
        // Called for every "refreshMsg" event, so each row recomputes its own state from the
        // shared message list.
        SetFriendState();
    }

    /// <summary>
    /// on destroy
    /// </summary>
    private void OnDestroy() {
        //remove click listener
        buttonSend.onClick.RemoveListener(OnSendClick);
        //remove consume message listener
        Global.eventDispatcher.removeEventListener("consumeMsg", ClearMsgInfo);
        //remove refresh listener
        Global.eventDispatcher.removeEventListener("refreshMsg", RefreshState);
        //release all images
        Image[] imgs = transform.GetComponentsInChildren<Image>();
        // Clears sprite references on all child images before asking Unity to unload assets that
        // are no longer referenced.
        for (int i = 0; i < imgs.Length; i++) {
            imgs[i].sprite = null;
            imgs[i] = null;
        }
        //unload unused assets
        Resources.UnloadUnusedAssets();
    }
}
