/*
 * Builds and lays out one word-puzzle level. InitData stores the UI references. InitLevel clears
 * the previous level, sorts the answers shortest first, builds the letter grid through
 * GenerateLetter, and builds one hidden WordFrame per answer through GenerateFrame. GetLayoutArray
 * decides which row and column each answer occupies. RefreshFrame turns that grid into a cell
 * size, table lines and frame positions. All of these methods share numRow, numCol, frames and
 * cellSize, so RefreshFrame must run only after GenerateFrame has filled frames for the current
 * level. The other virtual methods return defaults or do nothing here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spacing constants measured in units of one cell: CELL_GAP_COEF is the gap between letters and
/// rows, COL_GAP_COEF the gap between columns, and MAX_CELLSIZE caps the computed cell size.
/// </summary>
public class LayoutConst
{
    /// <summary>
    /// item's gap and width
    /// </summary>
    public const float CELL_GAP_COEF = 0.12f;
    /// <summary>
    /// column's gap and width
    /// </summary>
    public const float COL_GAP_COEF = 0.36f;
    /// <summary>
    /// item's max size
    /// </summary>
    public const float MAX_CELLSIZE = 100;
}

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Answers recorded for the current level; ClearLevel empties it.
    /// </summary>
    public List<string> alreadyAnswers = new List<string>();
    /// <summary>
    /// count of wrong answers
    /// </summary>
    protected int wrongTime;
    //add on 20 Apr 2017
    public SliderContext sliderDailyTarget;

    /// <summary>
    /// word grid
    /// </summary>
    public WordGrid wordGrid;
    /// <summary>
    /// tips text
    /// </summary>
    public Text tipsText;
    /// <summary>
    /// grid layout rect transform
    /// </summary>
    public RectTransform layoutRect;
    /// <summary>
    /// number of words
    /// </summary>
    public int numWords;
    /// <summary>
    /// number of column
    /// </summary>
    public int numCol;
    /// <summary>
    /// number of row
    /// </summary>
    public int numRow;
    /// <summary>
    /// size of each cell
    /// </summary>
    protected float cellSize;
    /// <summary>
    /// the x position of first column's first frame
    /// </summary>
    protected float startFirstColX;
    /// <summary>
    /// long line flag
    /// </summary>
    protected bool hasLongLine;
    /// <summary>
    /// Bonus words recorded for the current level; ClearLevel empties it.
    /// </summary>
    public List<string> alreadyBonus = new List<string>();
    /// <summary>
    /// word frame group
    /// </summary>
    public WordFrame[][] frames;
    /// <summary>
    /// hintWord
    /// </summary>

    public Dictionary<string, int> hintWord = new Dictionary<string, int>();

    /// <summary>
    /// Every placed answer in layout order, one entry per frame created by GenerateFrame;
    /// ClearLevel empties it.
    /// </summary>
    public List<string> tips = new List<string>();
    /// <summary>
    /// current level data
    /// </summary>
    private LevelData currLevelData;
    /// <summary>
    /// hit count of butter
    /// </summary>
    private int butterCount;
    /// <summary>
    /// letter parent
    /// </summary>
    private Transform letterParent;
    /// <summary>
    /// Game type passed to InitData.
    /// </summary>
    public GameType gameType;
    /// <summary>
    /// drag enabled flag
    /// </summary>
    public bool IsDrag = false;
    /// <summary>
    /// key num for hint
    /// </summary>
    protected int hintKeys;
    /// <summary>
    /// time of push correct word
    /// </summary>
    protected int correctTimes = 0;
    /// <summary>
    /// key(letter) number
    /// </summary>
    int keys = 0;
    /// <summary>
    /// Separator line objects made by GenerateTableLine; both GenerateTableLine and ClearLevel
    /// destroy them before the list is cleared.
    /// </summary>
    protected List<GameObject> listTableLine = new List<GameObject>();

    public int WrongTime
    {
        get
        {
            return wrongTime;
        }
    }

    public LevelData CurrLevelData
    {
        get
        {
            return currLevelData;
        }
        set
        {
            currLevelData = value;
        }
    }

    public int ButterCount
    {
        get
        {
            return butterCount;
        }
        set
        {
            butterCount = value;
        }
    }

    /// <summary>
    /// add on 20 Apr 2017
    /// </summary>
    public virtual void setAnswer(string answer, bool temp)
    {

    }

    /// <summary>
    /// Empty here; does nothing unless overridden.
    /// </summary>
    public virtual void setNetAnswer(string answer, bool temp) { }


    /// <summary>
    /// Init Level properties
    /// </summary>
    /// <param name="type"> game type</param>
    /// <param name="tipsText">Text of tips</param>
    /// <param name="layout"></param>
    /// <param name="sliderDailyTarget"></param>
    public virtual void InitData(GameType type, Text tipsText, RectTransform layout, SliderContext sliderDailyTarget)
    {
        gameType = type;
        this.tipsText = tipsText;
        this.tipsText.text = " ";
        // The parent of the tips text is hidden, not only the text, so the whole tip box starts
        // invisible.
        this.tipsText.transform.parent.gameObject.SetActive(false);//Hide tips
        layoutRect = layout;
        this.sliderDailyTarget = sliderDailyTarget;
        IsDrag = false;

        //hide star
        PanelPuzzle.Instance.HideStar();
        //mark as 1
        correctTimes = 1;
    }

    /// <summary>
    /// Load a Level
    /// </summary>
    public virtual void InitLevel(LevelData data)
    {
        // Frames, grid data and lists from the previous level are destroyed or cleared before the
        // new data is stored.
        ClearLevel();
        currLevelData = data;
        //sort answers
        List<string> listAnswer = new List<string>(currLevelData.answers);
        // Orders answers by length only, shortest first. List.Sort is not stable, so words of
        // equal length may change their relative order.
        System.Comparison<string> comparison = (string x, string y) =>
        {
            if (x.Length < y.Length)
                return -1;
            else if (x.Length == y.Length)
                return 0;
            else
                return 1;
        };
        listAnswer.Sort(comparison);
        // The sorted order is written back into the LevelData object itself. GetLayoutArray relies
        // on the answers being shortest first.
        currLevelData.answers = listAnswer.ToArray();
        //generate   letter  GameObject
        GenerateLetter();
        //generate Word frame
        GenerateFrame();
        correctTimes = 0;
        gameObject.SetActive(true);
        //Show Level
        IsDrag = true;
    }

    /// <summary>
    /// generate letter button
    /// </summary>
    protected void GenerateLetter()
    {
        // While a banner is shown, the letter area is scaled to 95 percent; otherwise the banner
        // is hidden and the scale is reset to 1.
        bool barShow = WordjoyAdManager.Instance.showBaner();
        if (null == letterParent)
        {
            // Needs an active object tagged "Grid". Its parent is cached as the letter area for
            // later calls.
            letterParent = GameObject.FindWithTag("Grid").transform.parent;
        }
        if (barShow)
        {
            letterParent.transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
        }
        else
        {
            WordjoyAdManager.Instance.hideBaner();
            letterParent.transform.localScale = Vector3.one;
        }

        // The line drawer is placed 20 units above the end position of the letter area's move
        // tween, so it lines up with where the grid settles rather than where it starts.
        LineDrawer.instance.GetComponent<RectTransform>().anchoredPosition =
            letterParent.GetComponent<TweenMove>().endPos + new Vector2(0, 20);

        wordGrid = GameObject.FindWithTag("Grid").GetComponent<WordGrid>();
        // play ease ani
        wordGrid.transform.parent.GetComponent<TweenMove>().Play();
        wordGrid.SetData(CurrLevelData.letters);

        LineDrawer.instance.SetActive(true);
        // The line drawer receives the grid's letter positions and a reference back to this
        // controller.
        LineDrawer.instance.letterPositions = wordGrid.letterPositions;
        LineDrawer.instance.levelController = this;
    }

    /// <summary>
    /// get layout arry
    /// </summary>
    /// <param name="answers"></param>
    /// <returns></returns>
    public virtual string[][] GetLayoutArray(string[] answers)
    {
        // Column count is 1 for up to 4 words, 2 for 5 to 10 words, and 3 above that. Rows are the
        // ceiling of words divided by columns; for example, 5 words give 2 columns and 3 rows.
        numWords = answers.Length;//total words
        numCol = numWords <= 4 ? 1 : numWords <= 10 ? 2 : 3;//calculate column
        numRow = (int)Mathf.Ceil((float)numWords / numCol);//calculate row
        //create word length 2d array
        int[][] wordLenArr = new int[numRow][];
        for (int i = 0; i < numRow; i++)
        {
            wordLenArr[i] = new int[numCol];
        }
        //create answer string 2d array
        string[][] layOutArr = new string[numRow][];
        for (int i = 0; i < numRow; i++)
        {
            layOutArr[i] = new string[numCol];
        }
        //when one column , donot need to change order
        if (numCol < 2)
        {
            for (int i = 0; i < layOutArr.Length; i++)
            {
                layOutArr[i][0] = answers[i];
            }
            return layOutArr;
        }
        //word len array, for ordeinary style
        int[] lenArr = new int[numRow * numCol];
        int num = lenArr.Length - 1;
        //save num of word len
        for (int i = numWords - 1; i >= 0; i--)
        {
            lenArr[num] = answers[i].Length;
            num--;
        }
        //calculate first column and last column word len
        for (int i = numRow - 1; i >= 0; i--)
        {
            int[] wordLenColLs = wordLenArr[i];
            for (int j = 0; j < lenArr.Length; j++)
            {
                if (lenArr[j] >= 0)
                {
                    wordLenColLs[0] = lenArr[j];
                    lenArr[j] = -1;
                    break;
                }
            }
            if (numCol < 2) continue;
            for (int j = lenArr.Length - 1; j >= 0; j--)
            {
                if (lenArr[j] >= 0)
                {
                    wordLenColLs[wordLenColLs.Length - 1] = lenArr[j];
                    lenArr[j] = -1;
                    break;
                }
            }
        }
        //calculate middle column len
        if (numCol >= 3)
        {
            //use inverted query to ensure not to select the same len of word
            for (int i = numRow - 1; i >= 0; i--)
            {
                int[] wordLenColLs = wordLenArr[i];
                for (int j = 0; j < lenArr.Length; j++)
                {
                    if (lenArr[j] >= 0)
                    {
                        wordLenColLs[1] = lenArr[j];
                        lenArr[j] = -1;
                        break;
                    }
                }
            }
        }
        //copy array
        string[] array = new string[answers.Length];
        answers.CopyTo(array, 0);
        //calculate answer word order
        for (int i = 0; i < numRow; i++)
        {
            for (int j = 0; j < numCol; j++)
            {
                int len = wordLenArr[i][j];
                //find same len word
                for (int k = 0; k < array.Length; k++)
                {
                    if ((array[k] != null) && array[k].Length == len)
                    {
                        layOutArr[i][j] = array[k];
                        array[k] = null;
                        break;
                    }
                }
            }
        }
        //adjust to descending order
        for (int i = 0; i < numRow; i++)
        {
            if (layOutArr[i][0] == null)
            {
                System.Array.Sort(layOutArr[i], new StringLengthComparer());
                System.Array.Reverse(layOutArr[i]);
            }
        }

        return layOutArr;
    }

    /// <summary>
    /// Adjust the size of frame before show
    /// </summary>
    protected virtual void RefreshFrame()
    {
        //calculate column's max word count
        int maxLen = 0;
        // maxLen is the largest number of letters in any single row, adding all of its words
        // together.
        for (int i = 0; i < numRow; i++)
        {
            int sum = 0;
            for (int j = 0; j < numCol; j++)
            {
                if (frames[i][j] != null)
                {
                    sum += frames[i][j].word.Length;
                }
            }
            //calculate max
            if (maxLen < sum)
            {
                maxLen = sum;
            }
        }

        if (numCol > 1)
        {
            //calculate cellSize
            float boardW = maxLen + (maxLen - numCol) * LayoutConst.CELL_GAP_COEF +
                           (numCol - 1) * LayoutConst.COL_GAP_COEF;
            cellSize = layoutRect.rect.width / boardW;
            // Despite its name, boardH is the largest cell size that fits the height, with
            // numRow+1 row gaps. For a height of 400 and 3 rows it is 400/3.48, about 114.9, so
            // the width limit of 58.8 wins.
            float boardH = layoutRect.rect.height / (numRow + (numRow + 1) * LayoutConst.CELL_GAP_COEF);
            //choose min
            if (boardH < cellSize)
            {
                cellSize = boardH;
            }
            //check max
            if (cellSize > LayoutConst.MAX_CELLSIZE)
            {
                cellSize = LayoutConst.MAX_CELLSIZE;
            }
            //calculate first column of x position
            startFirstColX = (layoutRect.rect.width - cellSize * boardW) / 2;
        }
        else
        {
            // For a single column the height is shared by numRow cells, numRow−1 gaps and an extra
            // 0.8 cell. If the longest word is then too wide, hasLongLine is set and the
            // width-based size is used instead.
            cellSize = layoutRect.rect.height / (numRow + (numRow - 1) * LayoutConst.CELL_GAP_COEF + 0.8f);
            float boardW = layoutRect.rect.width / (maxLen + (maxLen - 1) * LayoutConst.CELL_GAP_COEF);
            if (boardW < cellSize)
            {
                hasLongLine = true;
                cellSize = boardW;
            }
            //check max
            if (cellSize > LayoutConst.MAX_CELLSIZE)
            {
                cellSize = LayoutConst.MAX_CELLSIZE;
            }
        }

        //refresh letter GameObject
        for (int i = 0; i < numRow; i++)
        {
            for (int j = 0; j < numCol; j++)
            {
                if (null != frames[i][j])
                {
                    //reinit position and scale
                    frames[i][j].transform.localScale = Vector3.one;
                    frames[i][j].transform.localPosition = Vector3.zero;
                    frames[i][j].RefreshFrame(cellSize);
                }
            }
        }
        GenerateTableLine();
        //Set position
        SetFramesPosition();
    }

    /// <summary>
    /// Generate table line
    /// </summary>
    protected virtual void GenerateTableLine()
    {
        //Generate table line
        Transform tableLineParent = GameObject.Find("TableLineParent").transform;
        for (int i = 0; i < listTableLine.Count; i++)
        {
            Destroy(listTableLine[i]);
        }
        listTableLine.Clear();
        // There is one separator between each pair of rows, spaced evenly by height. For example,
        // 3 rows in a 300-unit parent put lines at y = 100 and y = 200.
        for (int i = 0; i < numRow - 1; i++)
        {
            GameObject tableLine = ResourceManager.Instance.GetObject("Item/TableLineItem", false);
            tableLine.transform.SetParent(tableLineParent, false);
            tableLine.GetComponent<RectTransform>().anchoredPosition =
                new Vector3(0, (tableLineParent.GetComponent<RectTransform>().rect.height / numRow) * (i + 1), 0);
            listTableLine.Add(tableLine);
        }

    }

    /// <summary>
    /// Set position off wordFrame
    /// </summary>
    protected virtual void SetFramesPosition(WordFrame[][] wordFrame = null)
    {
        if (numCol >= 2)
        {
            for (int i = 0; i < numRow; i++)
            {
                for (int j = 0; j < numCol; j++)
                {
                    bool isMiddleCol = false;
                    if (null != frames[i][j])
                    {
                        float offsetX = 0;
                        //choose anchor depend on col
                        if (frames[i].Length == 2)
                        {
                            if (j == 0)
                            {
                                frames[i][j].GetComponent<RectTransform>().anchorMin = Vector2.up;
                                frames[i][j].GetComponent<RectTransform>().anchorMax = Vector2.up;
                                offsetX = frames[i][j].GetComponent<RectTransform>().rect.width / 2;
                            }
                            else
                            {
                                frames[i][j].GetComponent<RectTransform>().anchorMin = Vector2.one;
                                frames[i][j].GetComponent<RectTransform>().anchorMax = Vector2.one;
                                offsetX = -frames[i][j].GetComponent<RectTransform>().rect.width / 2;
                            }
                        }
                        else if (j == 0)
                        {
                            frames[i][j].GetComponent<RectTransform>().anchorMin = Vector2.up;
                            frames[i][j].GetComponent<RectTransform>().anchorMax = Vector2.up;
                            offsetX = frames[i][j].GetComponent<RectTransform>().rect.width / 2;
                        }
                        else if (j == frames[i].Length - 1)
                        {
                            frames[i][j].GetComponent<RectTransform>().anchorMin = Vector2.one;
                            frames[i][j].GetComponent<RectTransform>().anchorMax = Vector2.one;
                            offsetX = -frames[i][j].GetComponent<RectTransform>().rect.width / 2;
                        }
                        else if (frames[i][2] != null)
                        {
                            isMiddleCol = true;
                            frames[i][j].GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 1);
                            frames[i][j].GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 1);
                            float offsetTemp = (layoutRect.rect.width - frames[i][0].GetComponent<RectTransform>().rect.width - frames[i][2].GetComponent<RectTransform>().rect.width) / 2 + frames[i][0].GetComponent<RectTransform>().rect.width;
                            float offset = layoutRect.rect.width / 2 - offsetTemp;
                            offsetX = -offset;
                            Debug.Log(offsetX + "........................");
                        }
                        else
                        {
                            frames[i][j].GetComponent<RectTransform>().anchorMin = Vector2.one;
                            frames[i][j].GetComponent<RectTransform>().anchorMax = Vector2.one;
                            offsetX = -frames[i][j].GetComponent<RectTransform>().rect.width / 2;
                        }
                        // Each row is centred in an equal band of the height. With 300 units and 3
                        // rows, the offsets are −50, −150 and −250.
                        float offsetY = (layoutRect.rect.height / numRow) * -(i + 0.5f);
                        if (!isMiddleCol)
                        {
                            frames[i][j].GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, offsetY);
                        }
                        else
                        {
                            // The middle frame copies its y from the left frame in the same row.
                            // That frame was positioned earlier in this loop because j = 0 runs
                            // first.
                            offsetY = frames[i][0].transform.localPosition.y;
                            frames[i][j].transform.localPosition = new Vector2(offsetX, offsetY);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < numRow; i++)
            {
                for (int j = 0; j < numCol; j++)
                {
                    if (null != frames[i][j])
                    {
                        float offsetX = 0;
                        float offsetY = (layoutRect.rect.height / numRow) * -(i + 0.5f);
                        frames[i][j].GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, offsetY);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Generate word frames
    /// </summary>
    protected virtual void GenerateFrame()
    {
        //get answers array
        string[][] layOutArr = GetLayoutArray(CurrLevelData.answers);
        //Init frame array
        frames = new WordFrame[numRow][];
        for (int i = 0; i < numRow; i++)
        {
            frames[i] = new WordFrame[numCol];
        }
        for (int i = 0; i < numRow; i++)
        {
            for (int j = 0; j < numCol; j++)
            {
                if (!string.IsNullOrEmpty(layOutArr[i][j]))
                {
                    WordFrame frame = ResourceManager.Instance.GetObject("Item/FrameItem", false).GetComponent<WordFrame>();
                    frame.transform.SetParent(layoutRect, false);
                    frame.InitFrame(layOutArr[i][j], 1f);
                    //area star data
                    int[] starIndexes;
                    // Star and butter data are looked up by the cell index i*numCol+j, not by the
                    // answer's position in the sorted list.
                    if (CurrLevelData.IsStar(i * numCol + j, out starIndexes))
                    {
                        frame.InitStart(starIndexes);
                    }
                    //area butter data
                    int butterIndex = CurrLevelData.IsButter(i * numCol + j);
                    if (butterIndex != -1)
                    {
                        frame.InitButter(butterIndex);
                    }
                    //add on 19 Apr 2017 
                    hintWord[layOutArr[i][j]] = 0;
                    tips.Add(layOutArr[i][j]);
                    //add on 19 Apr 2017
                    frames[i][j] = frame;
                    // Frames start hidden.
                    frame.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// clear current level
    /// </summary>
    public virtual void ClearLevel()
    {
        //clear frame
        if (null != frames)
        {
            // The frame objects are destroyed, but the frames array itself is kept until
            // GenerateFrame replaces it.
            for (int i = 0; i < frames.Length; i++)
            {
                for (int j = 0; j < frames[i].Length; j++)
                {
                    if (frames[i][j] != null)
                    {
                        Destroy(frames[i][j].gameObject);
                    }
                }
            }
        }
        //clear butter hit count
        butterCount = 0;
        alreadyAnswers.Clear();
        alreadyBonus.Clear();
        //Clear up Dictionay and List
        hintWord.Clear();
        tips.Clear();
        //clear grid
        if (wordGrid != null)
        {
            wordGrid.ClearData();
        }
        //clear table line
        for (int i = 0; i < listTableLine.Count; i++)
        {
            Destroy(listTableLine[i]);
        }
        listTableLine.Clear();
        hintKeys = 0;
    }

    /// <summary>
    /// Empty here; answers are not checked unless a subclass does it.
    /// </summary>
    public virtual void Validate(string answer)
    {

    }

    /// <summary>
    /// Set Line color with Fade Out
    /// </summary>
    /// <param name="colorStart"></param>
    /// <param name="colorEnd"></param>
    /// <returns></returns>
    public virtual IEnumerator SetLine(Color colorStart, Color colorEnd)
    {
        LineRenderer line = LineDrawer.instance.lineRenderer;
        line.startColor = colorStart;
        line.endColor = colorEnd;
        // Alpha drops by 0.1 every 0.05 seconds, so the fade takes about half a second. Then the
        // line's points are cleared and its colours are reset to opaque white for the next drag.
        float alpha = 1.0f;
        while (alpha > 0)
        {
            alpha -= 0.1f;
            line.material.color = new Color(1, 1, 1, alpha);
            yield return new WaitForSeconds(0.05f);
        }
        line.positionCount = 0;
        line.material.color = Color.white;
        line.startColor = UITools.GetColorFromStr("#FFFFFF", 1f);
        line.endColor = UITools.GetColorFromStr("#FFFFFF", 1f);
    }

    /// <summary>
    /// Only waits one second here.
    /// </summary>
    public virtual IEnumerator LevelClear()
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Show hint in game
    /// </summary>
    public virtual bool ShowHint()
    {
        // Returns false here, meaning no hint was shown.
        return false;
    }

    /// <summary>
    /// play butterfly animation
    /// </summary>
    /// <param name="frame">word frame</param>
    public virtual void ShowButterfly(WordFrame frame)
    {

    }

    /// <summary>
    /// Returns false here.
    /// </summary>
    public virtual bool GetButterCount()
    {
        return false;
    }

    /// <summary>
    /// Coroutine for Tips anim
    /// </summary>
    public virtual IEnumerator ShowTipText(bool isTrue)
    {
        // Stops at once if no tips text has been assigned.
        if (null == tipsText)
        {
            yield break;
        }
        if (isTrue)
        {
            tipsText.GetComponent<Animator>().Play("TextFade");

            yield return new WaitForSeconds(0.3f);
        }
        else
        {
            tipsText.GetComponent<Animator>().Play("TextSwing");
            yield return new WaitForSeconds(0.8f);
        }
        tipsText.text = " ";
        tipsText.transform.parent.gameObject.SetActive(false);//Hide tips
        // The star count passed on is the integer quotient wrongTime / GetPlayStarToMis, capped at
        // 2. With a ratio of 3, 7 wrong answers give 2, and 10 wrong answers give 3, which is
        // capped to 2. The ratio must not be 0, or the division throws.
        if ((wrongTime / GameServerConfigInfoManager.Instance.GetPlayStarToMis()) > 2)
        {
            PanelPuzzle.Instance.SetStars(2);
        }
        else
        {
            PanelPuzzle.Instance.SetStars(wrongTime / GameServerConfigInfoManager.Instance.GetPlayStarToMis());
        }
    }
    /// <summary>
    /// find Wordframe 
    /// </summary>
    /// <param name="answer"></param>
    /// <returns></returns>
    public WordFrame GetWordFrame(string answer)
    {
        // Returns the first frame whose word equals the answer, scanning row by row, or null if
        // there is none. frames must already have been built by GenerateFrame.
        for (int i = 0; i < frames.Length; i++)
        {
            for (int j = 0; j < frames[i].Length; j++)
            {
                if (frames[i][j] != null && frames[i][j].word == answer)
                {
                    return frames[i][j];
                }
            }
        }
        return null;
    }
}
