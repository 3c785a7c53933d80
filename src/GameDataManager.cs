/*
 * Lazily created singleton that loads the word game data from JSON and indexes it. initWordsData
 * must run before any lookup: it fills a flat level list and a word map keyed by id, and numbers
 * levels from 1 across chapters in file order. The lookups then scan that list or read the map,
 * and return null or false when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// 游戏数据管理器
/// </summary>
public class GameDataManager
{
    private List<LevelModel> levels = new List<LevelModel>();
    private Dictionary<string, WordModel> words = new Dictionary<string, WordModel>();
    private static GameDataManager _instance;
	public WordJoyDataModel wordJoyDataModel;
    public static GameDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameDataManager();
            }
            return _instance;
        }
    }

    public void initWordsData()
    {
        string textConent = string.Empty;
        // Uses the embedded resource when the flag allows it; otherwise it uses the persistent
        // copy, and falls back to the embedded resource if that text is null or empty.
        if (LocalDataManager.Instance.validEmbedWord)
        {
            textConent = ResourceManager.Instance.LoadResource<TextAsset>("GameData/words", false).text;
        }
        else
        {
            textConent = AssetUtil.ReadTextFromPersistent(LocalDataManager.WordsPath);
            if (string.IsNullOrEmpty(textConent))
            {
                textConent = ResourceManager.Instance.LoadResource<TextAsset>("GameData/words", false).text;
            }
        }

        if (!string.IsNullOrEmpty(textConent))
        {
			wordJoyDataModel = JsonUtility.FromJson<WordJoyDataModel>(textConent);
			foreach (var chapter in this.wordJoyDataModel.chapters)
			{
				// Each chapter takes its id from its first level, so a chapter with no levels
				// throws here.
				chapter.chapterid = chapter.levels[0].chapter_id;
				foreach (var level in chapter.levels)
				{
					levels.Add(level);
				}
			}
            // Numbering runs on across chapters: with chapters of 3 and 2 levels, the second
            // chapter's levels get 4 and 5.
            int index = 1;
            foreach (var level in levels)
            {
                level.index = index++;
            }

            foreach (var word in this.wordJoyDataModel.words)
            {
                // Add throws on a repeated word id.
                words.Add(word.id, word);
            }
        }

    }
    public ChapterModel GetChapterById(string chapterId)
    {
        foreach (var chapter in this.wordJoyDataModel.chapters)
        {
            if (chapter.chapterid == chapterId)
            {
                return chapter;
            }
        }
        return null;
    }

    public LevelModel GetLevelByIndex(int levelIndex)
    {
        foreach (var level in levels)
        {
            if (level.index == levelIndex)
            {
                return level;
            }
        }
        return null;
    }


    public LevelModel GetLevelById(string levelid)
    {
        foreach (var level in levels)
        {
            if (level.id == levelid)
            {
                return level;
            }
        }
        return null;
    }



    /// <summary>
    /// Positional lookup, where 1 returns levels[0]; a value below 1 or above the level count
    /// throws.
    /// </summary>
    public LevelModel GetLevel(int level)
    {
        return levels[level - 1];
    }

    public bool TryGetWord(string wordId, out WordModel word)
    {
        return words.TryGetValue(wordId, out word);
    }
}
