/*
 * Lays out one WordFrame per level answer inside layoutRect and reveals frames when their word is
 * found. setLevelData clears the old frames and builds new ones. refreshView then derives a column
 * count, a row count and a single cell size from the rect and the answer lengths, and
 * SetFramesPosition places every frame from those shared fields. Frames fill each column from top
 * to bottom, one column after another.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnswerDisplayer : MonoBehaviour
{
    public RectTransform layoutRect;
    protected int numWords;
    protected int numCol;
    protected int numRow;
    protected float cellSize;
    protected float startFirstColX;
    protected bool hasLongLine;
    protected LevelData _levelData;
    protected List<WordFrame> frames = new List<WordFrame>();
    /// <summary>
    /// Filled in GenerateFrame with every answer set to 0; a repeated answer keeps a single key,
    /// while tips keeps every copy.
    /// </summary>
    protected Dictionary<string, int> hintWord = new Dictionary<string, int>();
    protected List<string> tips = new List<string>();

    public virtual void Awake()
    {


    }


    public virtual void setLevelData(LevelData leveldata)
    {
        ClearData();
        _levelData = leveldata;
        GenerateFrame();
        refreshView();
    }

    public virtual void refreshView()
    {
        numWords = _levelData.answersCount;
        // One column for up to 4 words, two for 5 to 10, and three above that; numRow rounds up,
        // so 7 words give 2 columns of 4 rows.
        numCol = numWords <= 4 ? 1 : (numWords <= 10 ? 2 : 3);
        numRow = (int)Mathf.Ceil(numWords / (float)numCol);

        int allAnswerLength = 0;
        // Adds the length of the last word in each full column (indexes numRow-1, 2*numRow-1 and
        // so on), plus the final word when the count is not a multiple of numCol. With 7 words and
        // 4 rows this adds answers[3] and answers[6].
        for (int i = numRow; i <= numWords; i += numRow)
        {
            allAnswerLength += _levelData.answers[i - 1].Length;
        }
        if (numWords % numCol != 0)
        {
            allAnswerLength += _levelData.answers[numWords - 1].Length;
        }

        if (numCol > 1)
        {
            // The width in cells counts every letter, a gap between the letters inside each of the
            // numCol words, and a gap between columns. For words of 5 and 4 letters this is 9 +
            // 7*CELL_GAP_COEF + COL_GAP_COEF.
            float numCell = allAnswerLength + (allAnswerLength - numCol) * LayoutConst.CELL_GAP_COEF + (numCol - 1) * LayoutConst.COL_GAP_COEF;
            cellSize = layoutRect.rect.width / numCell;
            // The height needs numRow cells plus a gap above, below and between the rows; the
            // smaller of the two sizes wins so the grid fits both ways.
            float cellSizeH = layoutRect.rect.height / (numRow + (numRow + 1) * LayoutConst.CELL_GAP_COEF);
            if (cellSizeH < cellSize)
            {
                cellSize = cellSizeH;
            }
            // When height limits the size the columns are centred; when width does, this is 0.
            startFirstColX = (layoutRect.rect.width - cellSize * numCell) / 2;
        }
        else
        {
            // For one column the height holds the rows, the gaps between them and 0.8 of a cell of
            // margin, which SetFramesPosition places as 0.4 below the bottom row.
            cellSize = layoutRect.rect.height / (numRow + (numRow - 1) * LayoutConst.CELL_GAP_COEF + 0.8f);
            float cellSizeW = layoutRect.rect.width / (allAnswerLength + (allAnswerLength - 1) * LayoutConst.CELL_GAP_COEF);
            hasLongLine = false;
            // hasLongLine records that width, not height, limited the size, which switches
            // SetFramesPosition to even vertical spacing.
            if (cellSizeW < cellSize)
            {
                hasLongLine = true;
                cellSize = cellSizeW;
            }
        }

        foreach (WordFrame frame in frames)
        {
            frame.transform.localScale = Vector3.one;
            frame.transform.localPosition = Vector3.zero;
            frame.RefreshFrame(cellSize);
        }
        SetFramesPosition();

    }

    protected virtual void SetFramesPosition()
    {

        if (numCol >= 2)
        {
            float[] firstWordsPos = new float[numCol];
            firstWordsPos[0] = startFirstColX;
            for (int i = 1; i < numCol; i++)
            {
                // Each column starts after the previous column's last frame, whose lineWidth gives
                // that column's width, plus one column gap.
                firstWordsPos[i] = firstWordsPos[i - 1] + frames[(numRow * i) - 1].lineWidth + cellSize * LayoutConst.COL_GAP_COEF;
            }
            for (int i = 0; i < frames.Count; i++)
            {
                int indexCol = i / numRow;
                // The row index is flipped so the first frame of each column gets the largest y
                // and sits on top.
                int indexRow = (numRow - 1) - i % numRow;
                float xPos = firstWordsPos[indexCol];
                float spacingHeight = (layoutRect.rect.height - cellSize * numRow) / (numRow + 1);
                // Rows are spread with equal spacing above, between and below them over the rect's
                // height.
                float yPos = (indexRow + 1) * spacingHeight + indexRow * cellSize;
                frames[i].transform.localPosition = new Vector2(xPos, yPos);
            }
        }
        else
        {
            for (int i = 0; i < frames.Count; i++)
            {
                // Each single-column frame is centred horizontally by its own lineWidth.
                float xPos = layoutRect.rect.width / 2 - frames[i].lineWidth / 2;
                float yPos;
                if (hasLongLine)
                {
                    float spacingHeight = (layoutRect.rect.height - numRow * cellSize) / (numRow + 1);
                    yPos = spacingHeight + (cellSize + spacingHeight) * (numRow - i - 1);
                }
                else
                {
                    // Without a long line, rows start 0.4 cells above the bottom with one gap
                    // coefficient between them, and frame 0 is highest.
                    yPos = 0.4f * cellSize + (cellSize + cellSize * LayoutConst.CELL_GAP_COEF) * (numRow - i - 1);
                }
                frames[i].transform.localPosition = new Vector2(xPos, yPos);
            }
        }

    }

    public virtual void setAnswer(string answer)
    {
        // Every frame whose word matches is revealed, not only the first.
        foreach (WordFrame frame in frames)
        {

            if (frame.word == answer)
            {

                frame.ShowWord();

            }
        }
    }




    protected virtual void GenerateFrame()
    {
        for (int i = 0; i < _levelData.answersCount; i++)
        {
            WordFrame frame = ResourceManager.Instance.GetObject("Item/FrameItem").GetComponent<WordFrame>();
            frame.transform.SetParent(layoutRect.transform, false);
            frame.InitFrame(_levelData.answers[i], 1);
            hintWord[_levelData.answers[i]] = 0;
            tips.Add(_levelData.answers[i]);
            frames.Add(frame);
            frame.gameObject.SetActive(true);
        }
    }

    public virtual bool ShowHint()
    {
        // The base display offers no hints; AnswerDisplayerPvp overrides this.
        return false;
    }


    public virtual void ClearData()
    {
        if (null != frames)
        {
            foreach (WordFrame frame in frames)
            {
                // Frame objects are destroyed before the lists are cleared so none remain in the
                // layout.
                Destroy(frame.gameObject);
            }
        }
        frames.Clear();
        hintWord.Clear();
        tips.Clear();
    }



}
