/*
 * Holds one level's letters, answers and bonus answers, with the answers sorted from shortest to
 * longest. The longer constructor also records the shortest and longest answer lengths. It parses
 * colon-separated star and butterfly entries, which IsStar and IsButter then look up by answer id.
 * IsLastOneInChapter reads the chapter list through GameDataManager to tell whether this level's
 * index belongs to its chapter's final level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelData
{
    public string id;
    public int index;
    public string[] letters;
    public string[] answers;
    public string[] bonusAnswers;
    public int LettersCount;
    public int answersCount;
    public int minAnswer;
    public int maxAnswer;
    public StarsData[] starsData;
    public ButterfliesData butterflyData;
    public int dailyScore;
    public LevelData(int index, string id,string[] letters, string[] answers, string[] bonusAnswers)
    {
        this.index = index;
        this.id = id;
        this.letters = letters;
        this.bonusAnswers = bonusAnswers;
        this.answers = answers;
        // Sorts the caller's array in place, since this.answers is the same reference, so shortest
        // answers come first; the order among answers of equal length is not guaranteed.
        Array.Sort(this.answers, new StringComparer());
        LettersCount = letters.Length;
        answersCount = this.answers.Length;
        
    }
    public LevelData(int index, string id,string[] letters, string[] answers, string[] bonusAnswers,string[] stars,string[] butter)
        :this(index,id,letters,answers,bonusAnswers)
    {
        // Runs after the chained constructor has sorted answers, and needs at least one answer, or
        // answers[0] throws.
        GetAnswerLength();
        GetStars(stars);
        GetButterflies(butter);
    }

    /// <summary>
    /// For star data
    /// </summary>
    /// <param name="source"></param>
    void GetStars(string[] source)
    {
        if (source != null && source.Length>0)
        {
            starsData = new StarsData[source.Length];
            for (int i = 0; i < source.Length; i++)
            {
                // Each entry is an id followed by indices, e.g. "3:0:2" gives Id 3 with Index [0,
                // 2]; empty parts from doubled colons are dropped, and a non-numeric part makes
                // int.Parse throw.
                string[] temp = source[i].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                starsData[i] = new StarsData(int.Parse(temp[0]), new int[temp.Length - 1]);
                for (int j = 0; j < starsData[i].Index.Length; j++)
                {
                    starsData[i].Index[j] = int.Parse(temp[j + 1]);
                }
            }
        }
    }

    /// <summary>
    /// returns is answer stars or not
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool IsStar(int id,out int[] index)
    {
        if (starsData != null)
        {
            for (int i = 0; i < starsData.Length; i++)
            {
                // The first entry with a matching id wins, so later entries with the same id are
                // never reached.
                if (id == starsData[i].Id)
                {
                    index = starsData[i].Index;
                    return true;
                }
            }
        }

        index = null;
        return false;
    }

    /// <summary>
    /// for Butterfly data
    /// </summary>
    /// <param name="source"></param>
    void GetButterflies(string[] source)
    {
        if (source != null && source.Length > 0)
        {           
            // Only the first entry is read, as "id:index", so "5:1" gives Id 5 and Index 1;
            // further parts or entries are ignored.
            string[] temp = source[0].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            butterflyData = new ButterfliesData(int.Parse(temp[0]), int.Parse(temp[1]));
        }
    }

    /// <summary>
    /// return if answer is butterfly or nor
    /// return -1 if not
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public int IsButter(int id)
    {
        // Without butterfly data, or when the id does not match, the result is -1.
        if (butterflyData!=null && id == butterflyData.Id)
        {
            return butterflyData.Index;
        }

        return -1;
    }

    void GetAnswerLength()
    {
        // Both bounds start from the first answer and widen over the loop; e.g. lengths 3, 5, 4
        // give minAnswer 3 and maxAnswer 5.
        minAnswer = (answers[0]).Length;
        maxAnswer = (answers[0]).Length; 
        foreach (string answer in answers)
        {
            if (answer.Length < minAnswer)
            {
                minAnswer = answer.Length;
            }

            if (answer.Length > maxAnswer)
            {
                maxAnswer = answer.Length;
            }
        }
    }



    /// <summary>
    /// Returns true if this level is the last one in its chapter
    /// </summary>
    /// <returns></returns>
    public bool IsLastOneInChapter()
    {
        ChapterModel[] chapters = GameDataManager.Instance.wordJoyDataModel.chapters;
        string chapterId = GameDataManager.Instance.GetLevelById(id).chapter_id;
        foreach (ChapterModel chapter in chapters)
        {
            // Matches the chapter by id, then checks whether that chapter's final level has this
            // level's index; the chapter must have at least one level.
            if(chapterId == chapter.chapterid && chapter.levels[chapter.levels.Length - 1].index == index)
            {
                return true;
            }
        }
        return false;      
    }

    /// <summary>
    /// Orders strings by length alone, so two different words of the same length compare as equal;
    /// inside LevelData this name hides System.StringComparer.
    /// </summary>
    private class StringComparer : IComparer<string>
    {
        /// <summary>
        /// compare string in increasing order according to length of string
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(string x, string y)
        {
            return x.Length - y.Length;
        }
    }
}

/// <summary>
/// Star entry: the answer id plus the indices parsed after it in GetStars.
/// </summary>
public class StarsData
{
    public int Id;
    public int[] Index;
    public StarsData(int id, int[] index)
    {
        Id = id;
        Index = index;
    }
}

/// <summary>
/// Butterfly entry: the answer id plus the single index parsed after it in GetButterflies.
/// </summary>
public class ButterfliesData
{
    public int Id;
    public int Index;
    public ButterfliesData(int id, int index)
    {
        Id = id;
        Index = index;
    }
}
