/*
 * Drives a two-tab social panel that shows either the player's friends or a leaderboard. It builds
 * the rows under the context transform from ResourceManager objects. Each tab first clears the old
 * rows through ClearContext and then toggles the share, invite, sign-out, stars and tip widgets.
 * Data loads lazily: each stage calls the network only when its cached manager value is missing,
 * and otherwise calls its continuation directly. isAssigned is shared between ClearContext and
 * InitLeaderData.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelFriend : AnimateInOutPanel
{
    public Button buttonFriend;
    public Button buttonLeader;
    public Button buttonClose;
    public Button buttonSignOut;
    public ShareItem shareItem;
    public InviteItem inviteItem;
    public Text textUserName;
    public Text textUserStars;
    public Text textTip;
    public Transform context;

    /// <summary>
    /// Set once leader rows are built and reset by ClearContext. While it is true, InitLeaderData
    /// returns without adding rows.
    /// </summary>
    protected bool isAssigned;
    /// <summary>
    /// Wires the four buttons; OnDestroy removes these same listeners, so the two lists must be
    /// kept in step.
    /// </summary>
    protected override void Initialize()
    {
        base.Initialize();
        buttonFriend.onClick.AddListener(OnFriendClick);
        buttonLeader.onClick.AddListener(OnLeaderClick);
        buttonClose.onClick.AddListener(OnCloseClick);
        buttonSignOut.onClick.AddListener(OnSingOutClick);
    }

    private void OnSingOutClick()
    {
        UnityFB.logout(null);
    }

    public override void OnEnter(BaseContext context)
    {
        // The friend tab is always the one shown first, each time the panel opens. Shown before:
        // a closed panel is inactive, and its old rows are looked up to be cleared.
        SetActive(true);
        OnFriendClick();
        base.OnEnter(context);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
    }

    protected override void OnDestroy()
    {
        buttonFriend.onClick.RemoveListener(OnFriendClick);
        buttonLeader.onClick.RemoveListener(OnLeaderClick);
        buttonClose.onClick.RemoveListener(OnCloseClick);
        buttonSignOut.onClick.RemoveListener(OnSingOutClick);
        base.OnDestroy();
    }

    public void OnFriendClick()
    {
        // Old rows are removed before any widget changes, so friend rows never mix with leader
        // rows.
        ClearContext();
        // As first sibling, the leader button is drawn beneath the other children of its parent;
        // the leader tab does the reverse with the friend button.
        buttonLeader.transform.SetAsFirstSibling();
        shareItem.gameObject.SetActive(false);
        inviteItem.gameObject.SetActive(true);
        inviteItem.OnEnter();
        buttonSignOut.gameObject.SetActive(false);
        textUserStars.transform.parent.gameObject.SetActive(false);
        textTip.gameObject.SetActive(false);
        requestFriendINfo();
    }

    public void OnLeaderClick()
    {
        // The server is asked only when the manager has not completed or has no list. Otherwise
        // the cached list is used and the tab builds at once, inside this click.
        if(LeaderManager.Instance.IsCompleted==false || LeaderManager.Instance.LeaderList == null)
        {
            LeaderManager.Instance.RequestLeaderInfos(OnRequestLeaderInfos);
        }
        else
        {
            OnRequestLeaderInfos();
        }
        
    }

    /// <summary>
    /// Last leader list read from LeaderManager, kept for the build that follows.
    /// </summary>
    NetResponseModel<LeaderInfo[]> leaderInfo;

    void OnRequestLeaderInfos()
    {
        leaderInfo = LeaderManager.Instance.LeaderList;
        ClearContext();
        buttonFriend.transform.SetAsFirstSibling();
        shareItem.gameObject.SetActive(true);
        shareItem.OnEnter(ShareType.Share_Wordjoy);
        inviteItem.gameObject.SetActive(false);
        buttonSignOut.gameObject.SetActive(false);
        textUserStars.transform.parent.gameObject.SetActive(true);
        // The star count comes from the cached user info, not from the leader list.
        textUserStars.text = UserInfoManager.Instance.userInfo.star.ToString();
        textTip.gameObject.SetActive(true);
        InitLeaderData(leaderInfo);
    }



    void OnCloseClick()
    {


        PanelManager.Instance.PopPanel();
    }
    /// <summary>
    /// First step of a chain: Facebook friends, then game user info looked up by their Facebook
    /// ids, then row building. Any step whose data is already cached runs the next one immediately.
    /// </summary>
    void requestFriendINfo()
    {
        if (FriendManager.Instance.FbFriends == null)
        {
            UnityFB.getFBFriends(onRequestFBFriendInfoSucess);
        }
        else {
            onRequestFBFriendInfoSucess();
        }
    }

    void onRequestFBFriendInfoSucess() {
        if (FriendManager.Instance.FriendsInfo == null)
        {
            FriendManager.Instance.requestUserInfoByFBIds(onRequestGameFriendInfoSucess);
        }
        else {
            onRequestGameFriendInfoSucess();
        }
    }

    void onRequestGameFriendInfoSucess() {
        InitFriendData(FriendManager.Instance.FbFriends);
    }

    /// <summary>
    /// Builds one FriendItem per entry. A null response adds no rows and skips loading the player's
    /// name, but info.data itself must be non-null.
    /// </summary>
    void InitFriendData(NetResponseModel<FriendsInfo[]> info) {
        if (info != null)
        {
            for (int i = 0; i < info.data.Length; i++)
            {
                GameObject item = ResourceManager.Instance.GetObject("Item/FriendItem", false);
                item.transform.SetParent(context, false);
                FriendItem friendItem = item.GetComponent<FriendItem>();
                friendItem.InitData(info.data[i]);
            }
            // The name is filled only once the player's own Facebook info arrives.
            UnityFB.getMeInfo(loadPlayerInfo);
        }
    }

    void loadPlayerInfo() {
        textUserName.text = LoginManager.Instance.fbUserInfo.name;
        textTip.text = " ";
    }

    void InitLeaderData(NetResponseModel<LeaderInfo[]> info) {

        if (isAssigned)
        {
            return;
        }
        isAssigned = true;
        // Without Facebook user info, the name field shows a login prompt instead.
        if (LoginManager.Instance.fbUserInfo != null)
        {
            textUserName.text = LoginManager.Instance.fbUserInfo.name;
        }
        else
        {
            textUserName.text = "Plase Login";
        }

        textTip.text = " ";
        for (int i = 0; i < info.data.Length; i++)
        {
            GameObject item = ResourceManager.Instance.GetObject("Item/LeaderItem", false);

            item.transform.SetParent(context, false);
            LeaderItem leaderItem = item.GetComponent<LeaderItem>();
            // Each row also receives its index in the list, so the first entry gets 0.
            leaderItem.SetupData(info.data[i], i);

        }
    }

    /// <summary>
    /// GetComponentsInChildren is called without includeInactive, so only active rows are found and
    /// destroyed. Resetting isAssigned lets InitLeaderData build rows again.
    /// </summary>
    public void ClearContext()
    {

        LeaderItem[] leaderItems = context.GetComponentsInChildren<LeaderItem>();
        foreach (var leaderItem in leaderItems)
        {
            Destroy(leaderItem.gameObject);
        }

        FriendItem[] friendsItems = context.GetComponentsInChildren<FriendItem>();
        foreach (var friendItem in friendsItems)
        {
            Destroy(friendItem.gameObject);
        }
        isAssigned = false;
    }
}
