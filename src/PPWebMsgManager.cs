/*
 * Runs the websocket session for a player-versus-player match as a singleton and relays server
 * events to the PvpLevelController. Init opens the socket, and once it is open a two-second
 * heartbeat starts and a join message is sent with the user's uid. onMessage reads the ppevent
 * field of each message, deserializes the matching payload, updates gamePhase and posts the
 * controller call through Loom.QueueOnMainThread, so controller code runs on the main thread even
 * when reached from a timer thread. The Send helpers report reachability to the controller and
 * drop messages while the socket is down. Reconnect swaps in a new socket, and Dispose tears the
 * session down.
 */
using System;
using UnityEngine;
using WebSocketSharp;

public class PPWebMsgManager : IDisposable
{
  public static PPWebMsgManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PPWebMsgManager();
            }

            return _instance;
        }
    }

    public PvpLevelController pvpLevelController;

    private PPWebSocketProxy _socketProxy;

    /// <summary>
    /// Declaration order matters: onClose treats every phase declared before GameOk as a match
    /// still in progress.
    /// </summary>
    public enum GamePhase
    {
       None, //没有开始游戏
       Connected,  //Socket建立连接
       Join, //加入房间
       Reconnect, //重新连接ok
       CDStart,
       Start, //游戏开始
       GameOk, //游戏结束
       Quit, //离开游戏
       RoomInfo,
    }
    /// <summary>
    /// Written from the message and send paths and read in onClose to choose between reporting the
    /// close and resetting the session.
    /// </summary>
    public GamePhase gamePhase = GamePhase.None;

    //--断线重连字段 start
    private bool _reconnect = false;

    private RoomData _roomData;
    //--断线重连字段 end


    private static PPWebMsgManager _instance;

    private System.Threading.Timer _timer;
    private bool _inited = false;
    #region private

    private PPWebMsgManager()
    {
        
    }

    #endregion
    public void Init(PvpLevelController pvpLevelController)
    {
        // onMessage and onClose act only while this is true, that is, after Init and before
        // Dispose clears it.
        _inited = true;
        this.pvpLevelController = pvpLevelController;
        //心跳包

        _timer = new System.Threading.Timer(sendHeartbeat, null, -1, -1);

        //PP连接
        _socketProxy = new PPWebSocketProxy(URLConfig.PVPSocket);
        // The heartbeat timer created just above has a due time and period of -1, so it stays idle
        // until onOpen starts it.
        _socketProxy.Connect();
        
    }
    //--service callback start

    public void onOpen()
    {
        //开始心跳
        _timer.Change(2000, 2000);

        // The phase moves to Connected before the join request; Join is set only when the server's
        // Join reply reports success.
        gamePhase = GamePhase.Connected;

        //连接成功后加入房间
        Send(PPSendDataHelper.createJoinData(UserInfoManager.Instance.userInfo.uid));
    }

    public void heartBeat()
    {


    }

    public void JoinFailed()
    {

    }
    public void onClose(UInt16 code, string reason)
    {
        _timer.Change(-1, -1);
        DebugConfig.DebugLog(string.Format("WebSocket.onClose,Code:{0},Reason:{1}", code, reason));
        // A close before the result arrives hands the decision to the controller, e.g. a drop in
        // the Start phase calls socketClosed(true), while a close after SendQuit has set Quit,
        // which comes after GameOk, falls to the reset branch.
        if (_inited && gamePhase < GamePhase.GameOk)
        {
            //抛给游戏处理，是否重连，或者退出游戏
            Loom.QueueOnMainThread(() =>
            {
                pvpLevelController.socketClosed(true);
            });

        }
        else
        {
            //游戏结果票据已经收到后，连接掉掉无所谓
            GameOk();
        }
    }
    public void GameOk()
    {
        // Clears the session so a later close or reconnect starts from None with no room data.
        gamePhase = GamePhase.None;
        _roomData = null;
    }
    public void onError(String errorMsg)
    {
        DebugConfig.DebugLog(string.Format("WebSocket.onError, errorMsg:{0}", errorMsg));

    }
    public void onMessage(string msg)
    {
        // Messages that arrive before Init or after Dispose are ignored.
        if (!_inited)
        {
            return;
        }

        string serviceName = SimpleJSON.JSON.Parse(msg)["ppevent"];
        // Matching ignores case, so the lower-case strategy member matches too; a name with no
        // PPWebDataType member makes Enum.Parse throw an ArgumentException.
        PPWebDataType type = (PPWebDataType)Enum.Parse(typeof(PPWebDataType), serviceName,true);

        switch (type)
        {
            case PPWebDataType.Join:
                JoinData joinData = UnityEngine.JsonUtility.FromJson<JoinData>(msg);
                if (!joinData.sucess())
                {
                    JoinFailed();
                }
                else
                {
                    gamePhase = GamePhase.Join;
                }
                break;
            case PPWebDataType.Start:
                gamePhase = GamePhase.Start;
                // The room data is kept as well as passed on, so the session holds the match that
                // started.
                RoomData rd = UnityEngine.JsonUtility.FromJson<RoomData>(msg);
                _roomData = rd;
                Loom.QueueOnMainThread(() =>
                {
                    pvpLevelController.startMatch(rd);
                });

                break;
            case PPWebDataType.Reconnect:
                _reconnect = false;
        
                RoomData rrd = UnityEngine.JsonUtility.FromJson<RoomData>(msg);
                //数据有问题就当空处理

                if (rrd != null && rrd.data != null && rrd.data.players != null && rrd.data.getWords() != null)
                {
                    gamePhase = GamePhase.Start;
                    _roomData = rrd;
                    Loom.QueueOnMainThread(() =>
                    {
                        pvpLevelController.reconnectSucess(rrd);
                    });
                }
                else if (rrd == null)
                {//重连返回空则进入正常流程
                    gamePhase = GamePhase.Join;

                }
                break;
            case PPWebDataType.Update:

                RoundOk roundok = UnityEngine.JsonUtility.FromJson<RoundOk>(msg);
                Loom.QueueOnMainThread(() =>
                {
                    pvpLevelController.RoundOk(roundok);
                });
                break;
            case PPWebDataType.GameOk:

                GameOk gameOk = UnityEngine.JsonUtility.FromJson<GameOk>(msg);
                gamePhase = GamePhase.GameOk;
                Loom.QueueOnMainThread(() =>
                {
                    pvpLevelController.GameOk(gameOk);
                });
                break;
            case PPWebDataType.TempAnswer:

                TempAnswer tempAnswer = UnityEngine.JsonUtility.FromJson<TempAnswer>(msg);

                Loom.QueueOnMainThread(() =>
                {
                    pvpLevelController.TempAnswer(tempAnswer);
                });
                break;
            case PPWebDataType.HeartBeat:
                HeartBeat heartBeat = UnityEngine.JsonUtility.FromJson<HeartBeat>(msg);
                this.heartBeat();
                Loom.QueueOnMainThread(() =>
                {
                    pvpLevelController.HeartBeat(heartBeat);
                });
                break;
            case PPWebDataType.strategy:

                Strategy strategy = UnityEngine.JsonUtility.FromJson<Strategy>(msg);
               
                Loom.QueueOnMainThread(() => 
                {
                    pvpLevelController.Strategy(strategy);
                });
                break;
        }
    } 
   
    //--service callback end


    //--service methods start
    void Send(string msg)
    {
        // When the socket is not alive the message is dropped rather than queued, and the
        // controller is told the network is down.
        if (_socketProxy.isAlive())
        {
            Loom.QueueOnMainThread(() =>
            {
                pvpLevelController.showSocketNetStatus(true);
            });
            _socketProxy.Send(msg);
        }
        else
        {
            Loom.QueueOnMainThread(() =>
            {
                pvpLevelController.showSocketNetStatus(false);
            });
        }
    }
    public void SendRoundOk()
    {
        Send(PPSendDataHelper.createRoundOkData(UserInfoManager.Instance.userInfo.uid));
    }
    public void SendTempAnswer(string selectSeq)
    {
        Send(PPSendDataHelper.createTempAnswer(UserInfoManager.Instance.userInfo.uid, selectSeq));

    }
    public void SendStrategy(int tip = 0, int shuffle = 0)
    {
        Send(PPSendDataHelper.createStrategy(UserInfoManager.Instance.userInfo.uid, tip, shuffle));

    }
    public void SendQuit()
    {   
        // Set before sending, so a later close goes to the reset branch of onClose instead of
        // being reported to the controller.
        gamePhase = GamePhase.Quit;
        Send(PPSendDataHelper.createQuit(UserInfoManager.Instance.userInfo.uid));

    }

    //--service methods end
    public void sendHeartbeat(object state)
    {
        // Invoked by the timer on a thread-pool thread every 2000 ms once onOpen has started it.
        Send(PPSendDataHelper.createHeartBeat());
        
    }
    public void Reconnect()
    {

        // The old socket is closed before a new one connects; gamePhase and the room data are
        // kept, so the server's Reconnect reply decides whether the match resumes.
        _reconnect = true;
        _socketProxy.Close();
        _socketProxy = null;

        _socketProxy = new PPWebSocketProxy(URLConfig.PVPSocket);
        _socketProxy.Connect();
    }


    public void Dispose()
    {
        // Cleared first so any message or close still arriving during teardown is ignored, and the
        // heartbeat is stopped before the socket is dropped.
        _inited = false;
        _timer.Change(-1, -1);
        _socketProxy.Close();
        _socketProxy = null;
        pvpLevelController = null;
        _timer.Dispose();
    }



}
