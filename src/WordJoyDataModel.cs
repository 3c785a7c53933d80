using UnityEngine;

/// <summary>
/// wordJoy game data
/// </summary>
[System.Serializable]
public class WordJoyDataModel
{
    public string version;
    public WordModel[] words;
    /// <summary>
    /// Chapter order sets the 1-based level indexes assigned at load.
    /// </summary>
    public ChapterModel[] chapters;
}
