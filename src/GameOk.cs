/*
 * Serializable game-result message with base web fields, a draw flag, and winner and loser strings
 * with their rounds.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOk:PPWebDataModel
{
	public GameOkData data;
}

[Serializable]
public class GameOkData
{
	public bool draw = false;
	public string winner = null;
	public int winnerRound;
	public string loser = null;
	public int loserRound;
}
