/*
 * Runs a two-player word match whose state is the RoomData received from the network. OnEnter
 * shows a loading animation, resets both players' connectors, stars and answers, and starts a Pvp
 * level. InitData or Reconnect then stores the room and runs InitLevel. That coroutine sets
 * avatars, hides loading, runs the ready countdown on a fresh match only, gives each player the
 * word for their completed round count, and syncs the timer. Later messages go through SetRoundOK,
 * SetTempAnswer and ShowNetCurrAnswer. Stars always show 5 minus rounds done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/**
 * Pvp Panel.
**/
public class PvpContext : BaseContext
{
    public PvpContext()
        : base(Constants.PanelConstants.PVP, "OnEnter", "OnExit")
    {
    }
}

public class PanelPvp : AnimateInOutPanel
{
    public GameObject loading;
    public GameObject topGroup;
    public CountDownItem countDown;
    
    public Button buttonOpponentInfo;
    public Button buttonUserInfo;
    public Button buttonHint;
    public Text textHint;
    public Button buttonShuffle;
    public TimerItem timerItem;
    public Text textOpponentAnswer;
    public Text textUserAnswer;
    public Figure opponent;
    public Figure user;
    public StarsItem opponentStars;
    public StarsItem userStars;

    public LetterConnector opponentConnector;
    public LetterConnector userConnector;
    public AnswerDisplayer answerDisplayer;

    /// <summary>
    /// Set in Initialize, so it refers to the most recently initialized match panel.
    /// </summary>
    public static PanelPvp Instance;

    public RoomData roomData;

    private LevelData currLevelData;

    /// <summary>
    /// Cleared in OnEnter and set only by Reconnect; InitLevel reads it to skip the countdown.
    /// </summary>
    private bool isReconnect;

    protected override void Initialize()
    {
        base.Initialize();
        Instance = this;
        buttonHint.onClick.AddListener(OnClickHint);
        // Shuffle goes straight to the local player's connector.
        buttonShuffle.onClick.AddListener(userConnector.shuffle);
        buttonUserInfo.onClick.AddListener(OnClickUserInfo);
        buttonOpponentInfo.onClick.AddListener(OnClickOpponentInfo);

        textOpponentAnswer.text = " ";
        textUserAnswer.text = " ";
        loading.SetActive(false);
    }
    protected override void OnDestroy()
    {
        buttonHint.onClick.RemoveListener(OnClickHint);
        buttonShuffle.onClick.RemoveListener(userConnector.shuffle);
        buttonUserInfo.onClick.RemoveListener(OnClickUserInfo);
        buttonOpponentInfo.onClick.RemoveListener(OnClickOpponentInfo);
        base.OnDestroy();
    }

    void OnClickOpponentInfo()
    {
        // Pushes a user-info panel for every player whose uid differs from the local user's.
        foreach (PlayerInfo info in roomData.data.players)
        {
            if (info.uid != UserInfoManager.Instance.userInfo.uid)
            {
                PanelManager.Instance.PushPanel(new UserInfoContext(info));
            }
        }
    }

    void OnClickUserInfo()
    {
        foreach (PlayerInfo info in roomData.data.players)
        {
            if (info.uid == UserInfoManager.Instance.userInfo.uid)
            {
                PanelManager.Instance.PushPanel(new UserInfoContext(info));
            }
        }
    }

    public override void OnEnter(BaseContext context)
    {
        transform.SetParent(PanelHome.Instance.puzzleParent, false);


        base.OnEnter(context);
        loading.SetActive(true);
        loading.GetComponent<Animator>().Play("PvpLoading");
        opponentStars.Play(true);
        // The local player starts with 5 stars; the opponent's stars play their animation until
        // InitLevel stops it.
        userStars.SetStars(5);
        // The top group is moved under the loading object while it shows. InitLevel and OnExit
        // move it back to this panel, each time as first sibling so it draws behind the other
        // children.
        topGroup.transform.SetParent(loading.transform, false);
        topGroup.transform.SetAsFirstSibling();
        timerItem.SynTime(0);
        answerDisplayer.ClearData();
        opponentConnector.ClearData();
        userConnector.ClearData();
        isReconnect = false;
        LevelManager.Instance.PlayLevel(GameType.Pvp, LevelHelper.GetCurrentLevelData());
    }

    public override void OnExit(BaseContext context)
    {
        topGroup.transform.SetParent(transform, false);
        topGroup.transform.SetAsFirstSibling();
        loading.SetActive(false);
        base.OnExit(context);
    }

    public void InitData(RoomData data)
    {
        // A null room is ignored, leaving the loading screen up.
        if (data != null)
        {
            roomData = data;
            StartCoroutine(InitLevel());
        }
    }

    public void Reconnect(RoomData data)
    {
        // Set before InitLevel starts so the coroutine skips the countdown.
        isReconnect = true;
        if (data != null)
        {
            roomData = data;
            StartCoroutine(InitLevel());
        }
    }

    public void SetRoundOK(RoundOk data)
    {
        // roundok is both the index of the next word and the number of rounds done. For example,
        // roundok 2 loads word 2 and shows 3 stars.
        LevelData levelData = GetLevelData(data.data.roundok);
        if (data.uid == UserInfoManager.Instance.userInfo.uid)
        {
            userConnector.setLevelData(levelData);
            userStars.SetStars(5 - data.data.roundok);
            // Only the local player's answer display is updated, one second later.
            StartCoroutine(SetAnswerDisplay(levelData));
        }
        else
        {
            opponentConnector.setLevelData(levelData);
            opponentStars.SetStars(5 - data.data.roundok);
        }
    }

    private LevelData GetLevelData(int roundOk)
    {
        // roundOk must be a valid index into the room's word list.
        WordModel model = roomData.data.getWords()[roundOk];
        return LevelHelper.ConvertToLevelData(model);
    }

    public IEnumerator InitLevel()
    {
        foreach (PlayerInfo v in roomData.data.players)
        {
            // Avatars are matched on fbid here, while round progress below is matched on uid.
            if (v.fbid == UserInfoManager.Instance.userInfo.fbid)
            {
                user.setplayerData(v.fbid);
            }
            else
            {
                opponent.setplayerData(v.fbid);
            }
        }

        yield return new WaitForSeconds(0.1f);

        opponentStars.Play(false);
        opponentStars.SetStars(5);
        topGroup.transform.SetParent(transform, false);
        topGroup.transform.SetAsFirstSibling();
        loading.SetActive(false);

        if (!isReconnect)
        {
            countDown.gameObject.SetActive(true);
            countDown.Play();
            // Waits the configured ready time before the first words appear.
            yield return new WaitForSeconds(GameServerConfigInfoManager.Instance.GetPP_ReadyTime());
            countDown.gameObject.SetActive(false);
        }

        foreach (PlayerRoundInfo v in roomData.data.playerInfo)
        {
            if (v.uid == UserInfoManager.Instance.userInfo.uid)
            {
                userConnector.setLevelData(GetLevelData(v.roundOk));
                userStars.SetStars(5 - v.roundOk);
                StartCoroutine(SetAnswerDisplay(GetLevelData(v.roundOk)));
            }
            else
            {
                opponentConnector.setLevelData(GetLevelData(v.roundOk));
                opponentStars.SetStars(5 - v.roundOk);
            }
        }
        // The timer is synced to the room's remaining time only after both players' words are set.
        timerItem.SynTime(roomData.leftTime);

        SetHintCoin();
    }

    public IEnumerator SetAnswerDisplay(LevelData data)
    {
        yield return new WaitForSeconds(1f);
        answerDisplayer.setLevelData(data);
    }

    public void ShowUserCurrAnswer(string answer = null)
    {
        // A null or empty answer leaves the current text unchanged.
        if (string.IsNullOrEmpty(answer))
        {

        }
        else
        {
            textUserAnswer.text = answer;
        }
    }

    public void OnClickHint()
    {
        AnimationManager.Instance.ShowPanelMask(0.5f);

        if (LevelManager.Instance.Controller.ShowHint())
        {
            StartCoroutine(AnimationManager.Instance.PlayTips(buttonHint.gameObject));
        }
    }

    public void ShowNetCurrAnswer(string answer)
    {
        if (string.IsNullOrEmpty(answer))
        {
            // A single space is used as the blank value, as elsewhere in this panel.
            textOpponentAnswer.text = " ";
        }
        else
        {
            textOpponentAnswer.text = answer;
        }
    }

    public void SetHintCoin()
    {
        // Shows the hint cost as a negative number; a tipCost of 20 gives "-20".
        textHint.text = "-" + GameServerConfigInfoManager.Instance.serverInfo.tipCost.ToString();
    }

    public void SetTempAnswer(TempAnswer data)
    {
        // Only the opponent's in-progress selection is drawn; the local player's own echo is
        // ignored.
        if (data.uid != UserInfoManager.Instance.userInfo.uid)
        {
            opponentConnector.SetTempAnswer(data.selectSeq);
        }
    }

    public virtual IEnumerator ShowTipText(bool isTrue)
    {
        // A correct answer fades for 0.5 seconds and a wrong one swings for 0.8 seconds. In both
        // cases the text is then blanked and the stars are shown.
        if (isTrue)
        {
            textUserAnswer.GetComponent<Animator>().Play("TextFade");
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            textUserAnswer.GetComponent<Animator>().Play("TextSwing");
            yield return new WaitForSeconds(0.8f);
        }
        textUserAnswer.text = " ";
        userStars.gameObject.SetActive(true);
    }
}
