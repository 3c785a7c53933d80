/// <summary>
/// Builds LevelData for play from three sources: a numbered level from GameDataManager, a bare word
/// entry, or a daily-challenge level. Current, previous and next use the player's level, minus or
/// plus one; a level of 0 or below gives null, as does a level whose word_id finds no word. Daily
/// levels get index -1 and id "-1", bare words 0 and null.
/// </summary>
public static class LevelHelper
{
	public static LevelData GetCurrentLevelData()
	{
		return GetLevelData(UserInfoManager.Instance.userInfo.level);
	}

	public static LevelData GetPreviousLevelData()
	{
		return GetLevelData(UserInfoManager.Instance.userInfo.level - 1);
	}

	public static LevelData GetNextLevelData()
	{
		return GetLevelData(UserInfoManager.Instance.userInfo.level + 1);
	}

	public static LevelData GetLevelData(int level)
	{
		if (level <= 0)
		{
			return null;
		}
		return ConvertToLevelData(GameDataManager.Instance.GetLevel(level));
	}

	public static LevelData GetLevelData(LevelModel model)
	{
		return ConvertToLevelData(model);
	}


	public static LevelData ConvertToLevelData(LevelModel model)
	{
		WordModel word = null;
		if (GameDataManager.Instance.TryGetWord(model.word_id, out word))
		{
			return new LevelData(model.index, model.id, word.letters, word.words, word.bonus_words, model.stars, model.butterflies);
		}
		return null;
	}

	public static LevelData ConvertToLevelData(WordModel word)
	{
		return new LevelData(0, null, word.letters, word.words, word.bonus_words, null, null);
	}

	public static LevelData ConvertToLevelData(DCLevelModel model)
	{
		return new LevelData( -1, "-1", model.letters, model.words, model.bonus_words, null, null);
	}

	public static LevelData GetDCLevelData(DCLevelModel model)
	{
		return ConvertToLevelData(model);
	}
}
