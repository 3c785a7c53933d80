/*
 * Serializable level record; GameDataManager overwrites index with the level's 1-based position
 * across chapters.
 */
using UnityEngine;

/// <summary>
/// 关卡model
/// </summary>
[System.Serializable]
public class LevelModel
{
	public string[] known_words;
	public string[] stars;
	public string[] butterflies;
	public string chapter_id;
	public string id;
	public string name;
	public int grade;
	public string word_id;
	public int index;
}
