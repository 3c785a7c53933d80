/*
 * Turns the daily challenge settings, which arrive as comma-separated strings in the server
 * config, into int arrays and a word-score map; the two plain counts are copied unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// daily challenge配置model
/// </summary>
public class DCConfigModel
{
	public int[] DC_StarLevels;
	public int DC_LevelCount;
	public int DC_HistoryLong;
	public int[] DC_MedalRequire;
	public int[] DC_LevelCoinReward;
	public Dictionary<int, int> DC_WordScore;
	public int[] DC_PassScore;
	public int[] DC_WordLengthLimit;

	public DCConfigModel(GameServerConfigInfoModel serverInfo)
	{
		DC_StarLevels = ParseIntList(serverInfo.DC_StarLevels);
		DC_LevelCount = serverInfo.DC_LevelCount;
		DC_HistoryLong = serverInfo.DC_HistoryLong;
		DC_MedalRequire = ParseIntList(serverInfo.DC_MedalRequire);
		DC_LevelCoinReward = ParseIntList(serverInfo.DC_LevelCoinReward);

		// Entries are key:value pairs, e.g. "3:10,4:20" gives 3→10 and 4→20; a repeated key makes
		// Add throw.
		DC_WordScore = new Dictionary<int, int>();
		foreach (var entry in serverInfo.DC_WordScore.Split(','))
		{
			var pair = entry.Split(':');
			DC_WordScore.Add(int.Parse(pair[0]), int.Parse(pair[1]));
		}

		DC_PassScore = ParseIntList(serverInfo.DC_PassScore);
		DC_WordLengthLimit = ParseIntList(serverInfo.DC_WordLengthLimit);
	}

	/// <summary>
	/// "1,2,3" gives [1,2,3]; an empty or non-numeric piece makes int.Parse throw.
	/// </summary>
	private static int[] ParseIntList(string text)
	{
		return Array.ConvertAll(text.Split(','), int.Parse);
	}
}
