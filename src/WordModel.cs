/*
 * Serializable word entry; GameDataManager indexes these by id.
 */
using UnityEngine;

/// <summary>
/// 单词model
/// </summary>
[System.Serializable]
public class WordModel
{
    public string id;
    public int grade;
    public string[] letters;
    public string language;
    public string[] bonus_words;
    public string[] words;
}
