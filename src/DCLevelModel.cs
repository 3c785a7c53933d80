/*
 * Serializable daily challenge level as read from JSON: letters, target words, bonus words and
 * ids.
 */
using UnityEngine;

/// <summary>
/// 每日挑战关卡model
/// </summary>
[System.Serializable]
public class DCLevelModel
{
	public string[] bonus_words;
	public string[] words;
	public string[] letters;
	public string language;
	public int grade;
	public int daily_challenge_id;
	public string id;
}
