/*
 * Room snapshot with base fields, time values, room id, players, words and per-player round
 * progress. RoomWordsPlayes.getWords trims words in place once.
 */
using System;

[Serializable]
public class RoomData:PPWebDataModel
{
	/// <summary>
	/// 当前关卡相关游戏的信息
	/// </summary>
	public RoomWordsPlayes data;
	/// <summary>
	/// 总时间
	/// </summary>
	public int totalTime;
	/// <summary>
	/// 剩余时间
	/// </summary>
	public int leftTime;

	public RoomInfo room;
}

[Serializable]
public class RoomInfo
{
	public string roomId;
}



[Serializable]
public class PlayerInfo
{
	public string uid;

	public string fbid;

	public string wcid;

	public int win = 0;

	public int draw = 0;

	public int lose = 0;
}

[Serializable]
public class RoomWordsPlayes
{
	//房间人员
	public PlayerInfo[] players;
    //游戏本关单词实际信息
	public WordModel[] words;
	//每个人完成是否完成的信息。
	public PlayerRoundInfo[] playerInfo;
	
	/// <summary>
	/// Because this flag is not serialized, a freshly deserialized instance starts untrimmed.
	/// </summary>
	[NonSerialized]
	private bool trim = false;

	public WordModel[] getWords()
	{
		if(!trim)
		{

		  foreach (WordModel w in words)
		  {
			var s = string.Empty;
			foreach (string e in w.words)
			{
				// The strict comparison keeps the first longest entry, so {"cat","dogs","bird"}
				// becomes {"DOGS"}, while an empty array yields an empty string and bonus words
				// are cleared.
				if (e.Length > s.Length) {
					s = e.ToUpper();
				}
			}
			w.words = new String[] {s};
			w.bonus_words = new string[]{};
		  }
		  trim = true;
		}

		return words;
	}
}

[Serializable]
public class PlayerRoundInfo
{
	public string uid;
	public int roundOk;
}
