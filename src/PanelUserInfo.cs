/*
 * Shows a player's profile card. The context's PlayerInfo supplies the avatar id and the win, loss
 * and draw counts. Star and coin totals are fetched from the server by uid and filled in by the
 * success or failure callback. The follow button closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfoContext : BaseContext
{
    public PlayerInfo playerInfo;
    public UserInfoContext(PlayerInfo playerInfo): 
        base(Constants.PanelConstants.USER_INFO,"OnEnter", "OnExit")
    {
        this.playerInfo = playerInfo;
    }
}

public class PanelUserInfo : AnimateInOutPanel
{
    public Figure figure;
    public Text textStars;
    public Text textCoins;
    public Text textWinPro;
    public Button buttonFollow;
    public Button buttonGood;
    public Button buttonDiss;
    public Button buttonLove;
    public Button buttonFlower;
    public Button buttonGift;

    protected override void Initialize()
    {
        base.Initialize();
        buttonFollow.onClick.AddListener(OnClickClose);
    }

    protected override void OnDestroy()
    {
        buttonFollow.onClick.RemoveListener(OnClickClose);
        base.OnDestroy();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        InitData((context as UserInfoContext).playerInfo);
    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    public void InitData(PlayerInfo info)
    {
        figure.setplayerData(info.fbid);
        requestUserInfoByUid(info.uid);

        int total = info.win + info.lose + info.draw;
        // Win rate is wins over all games as a percentage: 3 wins, 1 loss and 0 draws give 75.00%.
        // With no games played it shows 0.00% rather than dividing by zero.
        float winRate = total > 0 ? (float)info.win / (float)total * 100 : 0f;
        textWinPro.text = winRate.ToString("f2") + "%";

    }

    private void requestUserInfoByUid(string content)
    {
        WWWForm form = new WWWForm();
        // The uid is sent as a one-element JSON array string, so abc becomes ["abc"].
        content = "[\"" + content + "\"]";
        form.AddField("uids", content);
        GameBase.Instance.request(URLConfig.GetUrl("/users/info"), form, infoSucess, infoFailed, true, "GET");
    }

    void infoFailed(string response){
        DebugConfig.DebugLog(response);
        // On failure the totals are blanked rather than left showing values from a previously
        // viewed player.
        textStars.text = " ";
        textCoins.text = " ";
    }

    void infoSucess(string response){
        NetResponseModel<UserInfo[]> data = JsonUtility.FromJson<NetResponseModel<UserInfo[]>>(response);
        // Only the first returned user is read, which matches the single uid requested.
        textStars.text = data.data[0].star.ToString();
        textCoins.text = data.data[0].coin.ToString();
    }

    public void OnClickClose()
    {
        PanelManager.Instance.PopPanel();
    }
}
