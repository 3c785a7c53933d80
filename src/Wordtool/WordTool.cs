/*
 * Splits a fixed stock of words, counted by word length, into chapters of ten levels and writes
 * the layout to a text file. start repeatedly picks the shortest length still in stock.
 * FillChapter splits the ten slots into three bands of consecutive lengths using getDistribution,
 * and takeAndFill draws from the stock and decrements it. disorganize reorders each full chapter
 * in a fixed way. The loop ends when finishAssign reports the stock empty, and then
 * saveDistributionFile writes one line per chapter.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Wordtool
{
public class WordTool
{
	public WordTool ()
	{
        // Keys are word lengths and values are how many words of that length remain to be placed;
        // takeAndFill decrements them as levels are assigned.
        WordsAmount = new Dictionary <int, int> ();
        WordsAmount.Add(3, 21);
        WordsAmount.Add(4, 77);
        WordsAmount.Add(5, 530);
        WordsAmount.Add(6, 995);
        WordsAmount.Add(7, 1156);
        WordsAmount.Add(8, 104);
        WordsAmount.Add(9, 3);
        WordsAmount.Add(10, 1);
        WordsAmount.Add(11, 2);
        ChapLength = 10;
        ChapList = new List<List<int>> ();
        fillStep = 3;
        // Three bands per chapter, taking shares 0.45, 0.35 and 0.2 of the ten slots;
        // getDistribution turns them into 4, 3 and 3.
        chaDistribution = new float[]{0.45f, 0.35f, 0.2f};
    }


    private Dictionary<int, int> WordsAmount;

    private int ChapLength;

    private List<List<int>> ChapList;

    private int CurFillLen;

    private int fillStep;

    private float[] chaDistribution;

    private static WordTool _instance;

    public static WordTool Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new WordTool ();
            }
            return _instance;
        }
    }

    public void start()
    {
        while (true)
        {
            int startLen = getStartLen ();
            if (startLen > 0)
            {
                // Each chapter starts at the shortest remaining length, so chapters move toward
                // longer words as shorter lengths run out.
                List<int> chapter = FillChapter(startLen);
                disorganize (chapter);
                ChapList.Add(chapter);
            }
            if (finishAssign())
            {
                break;
            }
        }
        saveDistributionFile (ChapList);
    }


    //填补关卡的词汇
    public List<int> FillChapter(int _startFillLen)
    {
        // Band i draws from length start+i. With start 3, the bands ask for 4 words of length 3, 3
        // of length 4 and 3 of length 5, moving to longer lengths when one runs short.
        int[] distribution = getDistribution (ChapLength, fillStep, chaDistribution);
        List<int> levels = new List<int> ();
        for (int i = 0; i < distribution.Length; i++)
        {
            int count = distribution [i];
            takeAndFill(count, _startFillLen + i, levels);
        }
        return levels;
    }


    //参数为step所确定的长度
    public void takeAndFill(int count, int _curFillLen, List<int> _levels)
    {
        // Asked for 4 words of length 3 when only 2 remain, it takes those 2, moves on to length 4
        // and takes 2 more there.
        int curLen = _curFillLen;
        bool isDone = false;
        while (!isDone)
        {
            while (count > 0)
            {
                if (WordsAmount.ContainsKey (curLen) && (WordsAmount [curLen] > 0))
                {
                    _levels.Add (curLen);
                    WordsAmount [curLen] = WordsAmount [curLen] - 1;
                    count--;
                    continue;
                }
                else
                {
                    break;
                }
            }

            curLen++;
            // Past the longest key, the search wraps to the shortest length that still has words.
            if (!WordsAmount.ContainsKey (curLen))
            {
                curLen = getStartLen ();
            }
            // Stops when the band is full or the whole stock is gone, so the final chapter may
            // hold fewer than ten levels.
            if (finishAssign () || count <= 0)
            {
                isDone = true;
            }

        }

    }



    //剩余的词汇中最小的长度
    public int getStartLen()
    {
        // 100 is larger than every key, and it is returned unchanged when no length has words
        // left.
        int minLen = 100;
        foreach (int key in WordsAmount.Keys)
        {
            if (WordsAmount [key] > 0 && key < minLen)
                minLen = key;
        }
        return minLen;
    }

    //计算在规定区间的词汇数量
    public int[] getDistribution(int _chapLength, int _fillStep, float[] _distribution)
    {
        int[] chapterCount = new int[_fillStep];
        int tmpCount = 0;
        for (int i = 0; i < _fillStep; i++)
        {
            if (i == (_fillStep - 1))
            {
                // The last band takes the remainder, so truncation never drops slots: for 10 and
                // {0.45, 0.35, 0.2} the products truncate to 4 and 3, and the last band gets 10 -
                // 7 = 3.
                chapterCount [i] = _chapLength - tmpCount;
            } else
            {
                chapterCount [i] = (int)(_chapLength * _distribution [i]);
                tmpCount += chapterCount [i];
            }

        }
        return chapterCount;
    }

    //是否已经用完
    public bool finishAssign()
    {
        bool finish = true;
        foreach (int key in WordsAmount.Keys)
        {
            if (WordsAmount [key] > 0)
            {
                finish = false;
            }
        }
        return finish;
    }

    //调整关卡的字符顺序
    public void disorganize(List<int> chapter)
    {
        // Only full ten-level chapters are reordered, by swapping positions 3 and 8, 2 and 4, and
        // 6 and 7; a shorter final chapter keeps its fill order.
        if (chapter.Count == 10)
        {
            int tmp = chapter [3];
            chapter [3] = chapter [8];
            chapter [8] = tmp;
            tmp = chapter [4];
            chapter [4] = chapter [2];
            chapter [2] = tmp;
            tmp = chapter [6];
            chapter [6] = chapter [7];
            chapter [7] = tmp;
        }


    }

    public void saveAsFile(List<List<int>> ll)
    {
        string content = string.Empty;
        // Writes a transposed table: row i lists the i-th level of every chapter, separated by " |
        // ", and any chapter with i or fewer levels is left out of that row.
        for (int i = 0; i < ChapLength; i++)
        {
            for (int j = 0; j < ll.Count; j++)
            {
                List<int> chapter = ll [j];
                if (chapter.Count > i)
                {
                    content += (chapter [i] + " | ");
                }

            }
            content += "\n";
        }
        AssetUtil.SaveTextToPersistent("assets/wordlayout.txt", content);
    }

    public void saveDistributionFile(List<List<int>> ll)
    {
        string content = string.Empty;
        for (int i = 0; i < ll.Count; i++)
        {
            List<int> chapter = ll[i];
            for (int j = 0; j < chapter.Count; j++)
            {
                // Each chapter becomes one line of comma-separated lengths ending with ';'.
                if (j == chapter.Count - 1)
                {
                    content += (chapter[j] + ";");
                }
                else 
                {
                    content += (chapter[j] + ",");
                }
            }
            content += "\n";
        }
        AssetUtil.SaveTextToPersistent("assets/WordDistrubution.txt", content);
    }

}
}
