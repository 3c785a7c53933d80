/*
 * Drives a PvP match. InitLevel clears state and hands this controller to PPWebMsgManager, whose
 * callbacks pass room, round, result, timer and item data on to PanelPvp. setAnswer and
 * setNetAnswer show the local and opponent partial words, and the local one is also sent to the
 * server. Connection loss goes through socketClosed, which shows a reconnect panel, asks for a
 * reconnect and schedules reconnectFail to try again after 3 seconds. This repeats until
 * reconnectSucess stops it or the timer or game phase ends the attempts. isReconnectPanelShow
 * keeps that panel pushed at most once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PvpLevelController : LevelController {
	[SerializeField]
	private AnswerDisplayer _answerDisplayer;
	[SerializeField]
	private LetterConnector _letterConnector;
	[SerializeField]
	private LetterConnector _netLetterConnector;
	[SerializeField]
	private Figure _myFigure;
	[SerializeField]
	private Figure _rivalFigure;

    public bool isReconnectPanelShow = false;

    Coroutine reconnectFailCoroutine;

	public override void InitLevel(LevelData data)
	{
		ClearLevel();
        prepareMatch();
        isReconnectPanelShow = false;
        _socketClosing = false;
	}

	/// <summary>
	/// The empty body replaces the base setup, so PvP ignores these arguments.
	/// </summary>
	public override void InitData(GameType type,Text tipsText, RectTransform layout, SliderContext sliderDailyTarget)
	{
	}

    public void showSocketNetStatus(bool active)
    {
        if (active)
        {
            hideReconnectPanel();
        }
        else
        {
            showReconnectPanel();
        }
    }

    void showReconnectPanel()
    {
        if (!isReconnectPanelShow)
        {
            PanelManager.Instance.PushPanel(new ReconnectingContext());
            isReconnectPanelShow = true;
        }
    }

    void hideReconnectPanel()
    {
        if (isReconnectPanelShow)
        {
            PanelManager.Instance.PopPanel();
            isReconnectPanelShow = false;
        }
    }

    bool _socketClosing = false;

    public void socketClosed(bool fromOut = true)
    {
        // Outside calls are ignored while a close is already being handled; the retry coroutine
        // passes false to get past this guard.
        if (_socketClosing && fromOut)
        {
            return;
        }
        _socketClosing = true;

        // Once the clock runs out or the game has reached GameOk or a later phase, no
        // reconnect is tried and the failure message is shown instead.
        if (PanelPvp.Instance.timerItem.currTime <= 0 || (int)PPWebMsgManager.Instance.gamePhase >= (int)PPWebMsgManager.GamePhase.GameOk)
        {
            hideReconnectPanel();
            PanelManager.Instance.PushPanel(new MessageContext("Reconnect failure, please check the network."));
        }
        else
        {
            showReconnectPanel();
            PPWebMsgManager.Instance.Reconnect();
            // The handle is kept so reconnectSucess can stop the pending retry before it fires.
            reconnectFailCoroutine = StartCoroutine(reconnectFail());
        }
    }

    public void reconnectSucess(RoomData data)
    {
        if (reconnectFailCoroutine != null)
        {
            StopCoroutine(reconnectFailCoroutine);
            reconnectFailCoroutine = null;
        }
        _socketClosing = false;
        // isReconnectPanelShow is cleared with the pop, so a later hideReconnectPanel pops no
        // other panel and the next drop shows the reconnect panel again.
        if (isReconnectPanelShow)
        {
            PanelManager.Instance.PopPanel();
            isReconnectPanelShow = false;
        }
        PanelPvp.Instance.Reconnect(data);
    }

    public IEnumerator reconnectFail()
    {
        yield return new WaitForSeconds(3f);
        socketClosed(false);
    }

    private void prepareMatch()
    {
		PPWebMsgManager.Instance.Init(this);
    }

    public void startMatch(RoomData data) 
    {
        PanelPvp.Instance.InitData(data);
	}

    public void setRoomData(RoomData data)
    {
        PanelPvp.Instance.InitData(data);
    }

	public void RoundOk(RoundOk data){
        PanelPvp.Instance.SetRoundOK(data);
	}

	public void GameOk(GameOk data){

        if (data.data.draw) {
            PanelManager.Instance.PushPanel(new PvpDrawContext());
        } else if (data.data.winner == UserInfoManager.Instance.userInfo.uid) {
            PanelManager.Instance.PushPanel(new PvpWinContext(data.data.winnerRound));
        } else {
            PanelManager.Instance.PushPanel(new PvpLostContext());
        }
    }

	public void TempAnswer(TempAnswer data){

		//显示对方在下的字
        PanelPvp.Instance.SetTempAnswer(data);
	}

	public void HeartBeat(HeartBeat data){
        // Each heartbeat overwrites the local countdown with the server's value.
        PanelPvp.Instance.timerItem.SynTime(data.cd);
	}

    public void Strategy(Strategy data){
		//对方使用道具
        if(data.uid != UserInfoManager.Instance.userInfo.uid){
            if(data.tip > 0){
                AnimationManager.Instance.PlayRemind("对方使用了提示");
            }
            if(data.shuffle > 0){
                PanelPvp.Instance.opponentConnector.shuffle();
            }
        }
	}

    public override void setAnswer(string answer, bool temp = true){
		//显示自己的在下的字and发送自己的字
        PanelPvp.Instance.ShowUserCurrAnswer(answer);
        
        // A temporary word hides the local stars, and a final non-empty word goes to the answer
        // displayer; the word is sent to the server in every case, including empty.
        if (temp){
			PanelPvp.Instance.userStars.HideStars ();
		}else if(!string.IsNullOrEmpty(answer)){
			PanelPvp.Instance.answerDisplayer.setAnswer (answer);
		}
        PPWebMsgManager.Instance.SendTempAnswer(answer);
	}

    public override void setNetAnswer(string answer, bool temp = true){
        PanelPvp.Instance.ShowNetCurrAnswer(answer);

		if (temp){
            PanelPvp.Instance.opponentStars.HideStars ();
		}else{
			PanelPvp.Instance.answerDisplayer.setAnswer (answer);
			PanelPvp.Instance.opponentStars.gameObject.SetActive (true);
		}
    }

    public void setPlayerData(PlayerInfo playerData){
	}

    public void setNetPlayerData(PlayerInfo playerData){
	}

    public override bool ShowHint()
    {
		// Hints come from the shared answer displayer rather than the base controller.
		return PanelPvp.Instance.answerDisplayer.ShowHint();
    }
}
