/*
 * Serializable chapter holding its levels; serialization skips isOpen.
 */
using UnityEngine;

/// <summary>
/// 章节model
/// </summary>
[System.Serializable]
public class ChapterModel
{
	public string chapter;
	public string chapterid;
	public LevelModel[] levels;
	[System.NonSerialized]
	public bool isOpen;
}
