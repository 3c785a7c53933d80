/*
 * Keeps one shared cache of server messages, polls the server for new ones and reports gift sends
 * and consumption. receiveMsg sends the user id along with the ids already cached as an exclude
 * list. Its success handler appends the returned messages, shows a gift tip if any free message
 * carries coins, and dispatches "refreshMsg". consumeGift asks the server to consume message ids,
 * and its handler drops the ids the server marks "success" from the cache, then dispatches
 * "consumeMsg". update drives the polling on a 30-second timer, and the failure handlers are
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;
using WordJoy;

public class MsgInfoManager {
    /// <summary>
    /// Set while a batch of received messages contains a coin-bearing free message, and cleared
    /// once the tip is shown, so the tip appears at most once per batch.
    /// </summary>
    private bool isReceiveGift;

    private static MsgInfoManager _instance;
    public List<MsgInfo> msgInfos;

    public MsgInfoManager()
    {
        msgInfos = new List<MsgInfo>();

        isReceiveGift = false;
    }

    public static MsgInfoManager Instance
    {
        get
        {
            // Created on first access and reused afterwards, so every caller sees the same
            // msgInfos list.
            if (_instance == null) {
                _instance = new MsgInfoManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Builds a JSON-like id list by appending "id," for each cached message and then dropping the
    /// final comma; ids 3 and 7 give "[3,7," then "[3,7]", while an empty cache stays "[" (length
    /// 1, no trim) and becomes "[]".
    /// </summary>
    private string getMsgIds() 
    {
        string strMids = "[";
        foreach (MsgInfo msg in msgInfos) {
            strMids += msg.id + ",";
        }
        if (strMids.Length > 1) {
            strMids = strMids.Substring(0, strMids.Length - 1);
        }
        strMids += "]";
        return strMids;
    }

    public void receiveMsg()
    {
        WWWForm form = new WWWForm();
        form.AddField("uid", UserInfoManager.Instance.userInfo.uid);
        // Passing the cached ids lets the server skip messages already held, so repeated polls do
        // not add duplicates to the list.
        form.AddField("exclude", getMsgIds());
        GameBase.Instance.request(URLConfig.GetUrl("/msg/receive/all"), form,
            MSGReceiveAllResponseSucess, MSGReceiveAllResponseFail, false, "GET");
    }

    private void MSGReceiveAllResponseSucess(string response)
    {
        NetResponseModel<MsgInfo[]> netResponse = JsonUtility.FromJson<NetResponseModel<MsgInfo[]>>(response);
        if (netResponse.data != null) {
            foreach (MsgInfo msg in netResponse.data) {
                msgInfos.Add(msg);
                // Only "free" messages with a positive coin amount count as gifts for the tip.
                if (msg.type == "free" && msg.coin > 0) {
                    isReceiveGift = true;
                }
            }
        }
        if (isReceiveGift) {
            AnimationManager.Instance.ShowGiftTips();
            isReceiveGift = false;
        }
        Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("refreshMsg", true));
    }

    private void MSGReceiveAllResponseFail(string response)
    {
    }

    public void sendGift(MsgInfo[] msgs)
    {
        string strMsgs = JsonHelper.arrayToArrayJson(msgs);

        WWWForm form = new WWWForm();
        form.AddField("msgs", strMsgs);

        GameBase.Instance.request(URLConfig.GetUrl("/msg/send"), form,
            MSGSendGiftSucess, MSGSendGiftFail, false, "GET");
    }

    private void MSGSendGiftSucess(string response)
    {
        AnimationManager.Instance.PlayRemind("Success");
    }

    private void MSGSendGiftFail(string response)
    {
    }

    public void consumeGift(int[] mids)
    {
        string strMids = JsonHelper.arrayToArrayJson(mids);
        WWWForm form = new WWWForm();
        form.AddField("uid", UserInfoManager.Instance.userInfo.uid);
        form.AddField("mids", strMids);
        GameBase.Instance.request(URLConfig.GetUrl("/msg/consume"), form,
            MSGConsumeSucess, MSGConsumeFail, false, "GET");
    }

    private void MSGConsumeSucess(string response)
    {
        List<int> successConsumeMids = new List<int>();
        NetResponseModel<ConsumeMsgInfo[]> netResponse = JsonUtility.FromJson<NetResponseModel<ConsumeMsgInfo[]>>(response);
        if (netResponse.data != null) {
            foreach (ConsumeMsgInfo consumeMsg in netResponse.data) {
                if (consumeMsg.info == "success") {
                    successConsumeMids.Add(consumeMsg.mid);
                }
            }
        }
        // When an element is removed, j and the bound i both step back, so the element that
        // shifted into slot j is still checked; with ids [4,5,6] and 4 and 5 consumed, slot 0 is
        // checked twice before 6 remains.
        for (int i = msgInfos.Count, j = 0; j < i; j++) {
            if (successConsumeMids.Contains(msgInfos[j].id)) {
                msgInfos.RemoveAt(j);
                j--;
                i--;
            }
        }
        Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("consumeMsg", true));
    }

    private void MSGConsumeFail(string response)
    {
    }

    float elapsedTime;
    /// <summary>
    /// Each call adds the frame's deltaTime in seconds, and once 30 seconds have built up it resets
    /// the timer and polls through receiveMsg.
    /// </summary>
    public void update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= 30) {
            elapsedTime = 0;
            receiveMsg();
        }
    }
}
