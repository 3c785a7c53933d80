/*
 * Builds the JSON strings sent to the game server. Each static factory wraps a uid and any
 * event-specific fields in a serializable payload and passes it through JsonUtility.ToJson. Every
 * payload sets ppevent to an event name so the receiver can tell messages apart. Subclasses of
 * PPWebDataModel also carry cd and status. The heartbeat string is built once and then reused.
 */
using System;
using UnityEngine;

public class PPSendDataHelper
{
	/// <summary>
	/// These event names are public static fields, not constants, so reassigning one changes every
	/// payload built afterwards.
	/// </summary>
	public static string PVEEvent_Join = "join";
	public static string PVEEvent_RoundOk = "update";
	public static string PVEEvent_HeartBeat = "heartbeat";
	public static string PVEEvent_TempAnswer = "tempanswer";
	public static string PVEEvent_Strategy = "strategy";
	public static string PVEEvent_Reconnect = "reconnect";
	public static string PVEEvent_RoomInfo = "roominfo";

	public PPSendDataHelper ()
	{

	}

	public static string createJoinData(string uid)
	{
		var jsonData = new PPJoinData (uid, PPSendDataHelper.PVEEvent_Join);
		return JsonUtility.ToJson (jsonData);
	}

	public static string createReconnectData(string uid, string gamePhase, string roomId = null)
	{
		var jsonData = new PPReconnectData (uid,gamePhase,roomId);
		return JsonUtility.ToJson (jsonData);
	}

	public static string createRoundOkData(string uid)
	{
		var jsonData = new RoundOkNotifyInfo(uid,PPSendDataHelper.PVEEvent_RoundOk);
		return JsonUtility.ToJson (jsonData);
	}

	public static string createTempAnswer(string uid, string selectSeq)
	{
		var jsonData = new TempAnswer (uid,selectSeq);
		return JsonUtility.ToJson (jsonData);
	}

	/// <summary>
	/// tip and shuffle default to 0, so any count the caller leaves out is sent as 0.
	/// </summary>
	public static string createStrategy(string uid,int tip =0 , int shuffle =0)
	{
		var jsonData = new Strategy (uid,tip,shuffle);
		return JsonUtility.ToJson (jsonData);
	}

	public static string createCheckRoomInfo(string uid)
	{
		var jsonData = new CheckRoomInfo (uid);
		return JsonUtility.ToJson (jsonData);
	}

	/// <summary>
	/// Reuses the PPJoinData shape with the literal event "quit", which has no named constant.
	/// </summary>
	public static string createQuit(string uid)
	{
		var jsonData = new PPJoinData (uid, "quit");
		return JsonUtility.ToJson (jsonData);
	}

	public static string HeartBeatStr;

	public static string createHeartBeat()
	{
		// Built on the first call from the uid current at that moment and returned unchanged after
		// that, even if the user changes.
		if(HeartBeatStr == null)
		{
			HeartBeatStr =  JsonUtility.ToJson (new HeartBeat (UserInfoManager.Instance.userInfo.uid));
		}
  
	    return HeartBeatStr;
	}

}

[Serializable]
public class PPJoinData
{
	public string uid;

	public string ppevent;


	public PPJoinData (string uid, string ppevent)
	{
		this.uid = uid;
		this.ppevent = ppevent;
	}
}

[Serializable]
public class PPReconnectData
{
	public string uid;
	
	public string ppevent;
	
	public string gamePhase;

	public string roomId;
	
	public PPReconnectData (string uid, string gamePhase, string roomId)
	{
		this.uid = uid;
		this.ppevent = PPSendDataHelper.PVEEvent_Reconnect;
		this.gamePhase = gamePhase;
		this.roomId = roomId;
	}
}


[Serializable]
public class RoundOkNotifyInfo
{
	public string uid;
	
	public string ppevent;

	public RoundOkNotifyData data;

	public RoundOkNotifyInfo (string uid,string ppevent)
	{
		this.uid = uid;
		this.ppevent = ppevent;
		// The round is always 1 here, whatever the caller does.
		data = new RoundOkNotifyData(1);
	}
}

[Serializable]
public class RoundOkNotifyData
{
	public int round;

	public RoundOkNotifyData(int round)
	{
		this.round = round;
	}
}

[Serializable]
public class HeartBeat
{
	public string uid;

	/// <summary>
	/// cd is never assigned, so every heartbeat serializes it as 0.
	/// </summary>
	public int cd ;

	public string ppevent;

	public HeartBeat(string uid)
	{
		this.uid = uid;
		ppevent = PPSendDataHelper.PVEEvent_HeartBeat;
	}
}

/// <summary>
/// Inheriting PPWebDataModel adds cd and status to the JSON, both 0 unless set.
/// </summary>
[Serializable]
public class TempAnswer:PPWebDataModel
{
	public string selectSeq;

	public TempAnswer(string uid,string selectSeq)
	{
		this.uid = uid;
		this.selectSeq = selectSeq;
		this.ppevent = PPSendDataHelper.PVEEvent_TempAnswer;
	}
}

[Serializable]
public class Strategy:PPWebDataModel
{
	public int tip;
	public int shuffle;
	
	public Strategy(string uid, int tip,int shuffle)
	{
		this.uid = uid;
		this.tip = tip;
		this.shuffle = shuffle;
		ppevent = PPSendDataHelper.PVEEvent_Strategy;
	}
}

[Serializable]
public class CheckRoomInfo
{
	public string uid;
	
	public string ppevent;
	
	public CheckRoomInfo(string uid)
	{
		this.uid = uid;
		ppevent = PPSendDataHelper.PVEEvent_RoomInfo;
	}
}
