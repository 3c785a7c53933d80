/*
 * Turns a drag across letter tiles into a candidate word, draws the path as a curved line, and
 * judges the word when the drag ends. DrawLine grows or shrinks the chain of touched letters and
 * the string built from them, and reports each partial word through generateAnswer. ValidateAnswer
 * scores the final word, keeps a streak, fades the line in the result's colour and resets the
 * selection. The tags "Letter" and "LetterSelected" mark which tiles can still be picked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class LetterConnector : MonoBehaviour
{
    protected LevelController levelController;
    protected LevelData _levelData;
    protected WordGrid wordGrid;
    protected GameObject lastPoint;

    /// <summary>
    /// Line nodes in order: the selected letter objects, then lastPoint, which follows the pointer,
    /// as the trailing end.
    /// </summary>
    protected List<GameObject> wordsImage = new List<GameObject>();
    /// <summary>
    /// Each letter is the sprite name of the hit object's parent Image.
    /// </summary>
    protected StringBuilder currSelected = new StringBuilder();
    protected List<string> alreadyAnswers = new List<string>();
    /// <summary>
    /// Streak of new correct words, passed to AnimationManager.PlayCorrectTimes.
    /// </summary>
    protected int correctTimes;

    public void setLevelData(LevelData leveldata)
    {
        // ClearData runs first, while _levelData still holds the previous level.
        ClearData();
        _levelData = leveldata;
        levelController = LevelManager.Instance.Controller;
        refreshView();
    }

    public virtual void shuffle()
    {
        wordGrid.Shuffle();
    }

    public virtual void refreshView()
    {
           wordGrid = transform.Find("Grid").GetComponent<WordGrid>();
           lastPoint = wordGrid.transform.Find("Point").gameObject;

        // The grid is turned 180 degrees and each letter turned by another 180, so the letters
        // keep their upright look inside the rotated grid.
        wordGrid.transform.localEulerAngles = new Vector3(0, 0, 180);
        foreach(LetterPointItem letter in wordGrid.letterItem)
        {
            letter.transform.localEulerAngles = new Vector3(0, 0, 180);
        }

        wordGrid.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
        wordGrid.SetData(_levelData.letters);
    }


    public virtual void generateAnswer(string answer,bool temp = true)
    {
        // Partial words go to setNetAnswer here, while LetterConnectorDraw sends them to
        // setAnswer.
        levelController.setNetAnswer(answer, temp);

    }

    public void setAnswer(string answer, bool temp = true)
    {

    }


    public virtual void DrawLine(GameObject obj, Vector3 lastPos)
    {
        // 记录点击的letter,添加进行滑动的对象队列，当出现误差时去除滑动到前两个对象时去除中间到中间到对象
        if (obj != null)
        {
            // Only an unpicked tile adds a letter, and retagging it "LetterSelected" stops the
            // same tile being added twice in one drag.
            if (obj.tag == "Letter")
            {
                currSelected.Append(obj.transform.parent.GetComponent<UnityEngine.UI.Image>().sprite.name);
                generateAnswer(currSelected.ToString());
                wordsImage.Add(obj);
                // lastPoint is moved to the end so it stays after the newest letter.
                if (wordsImage.Contains(lastPoint))
                {
                    wordsImage.Remove(lastPoint);
                }
                wordsImage.Add(lastPoint);
                obj.tag = "LetterSelected";
            }
            // Entering the letter before the newest one backs up. With nodes [A, B, lastPoint],
            // hovering A removes B and its character, which leaves [A, lastPoint] and the word
            // "A", and B can be picked again.
            if (wordsImage.Count > 2 && obj == wordsImage[wordsImage.Count - 3])
            {
                currSelected.Remove(currSelected.Length - 1, 1);
                generateAnswer(currSelected.ToString());
                wordsImage[wordsImage.Count - 2].tag = "Letter";
                wordsImage.RemoveAt(wordsImage.Count - 2);
            }
        }

        //更新最后一个节点的位置
        Vector3 lastPosNew = Camera.main.ScreenToWorldPoint(new Vector3(lastPos.x, lastPos.y, 100));
        if (lastPoint != null)
        {
            lastPoint.transform.position = lastPosNew;
            if (!wordsImage.Contains(lastPoint))
            {
                wordsImage.Add(lastPoint);
            }
            // While the pointer is still over the newest letter, the trailing point is dropped so
            // the line ends on that letter; with fewer than two nodes left, the line is cleared.
            if (wordsImage.Contains(obj) && wordsImage.IndexOf(obj) == wordsImage.IndexOf(lastPoint) - 1)
            {
                wordsImage.Remove(lastPoint);
                if (wordsImage.Count < 2)
                {
                    wordGrid.GetComponent<LineRenderer>().positionCount = 0;
                }
            }
        }
        //重画所有
        Vector3[] nodes = new Vector3[wordsImage.Count];
        for (int i = 0; i < wordsImage.Count; i++)
        {
            nodes[i] = wordsImage[i].transform.position;
        }

        if (nodes.Length > 1)
        {
            LineRenderer line = wordGrid.GetComponent<LineRenderer>();
            Bezier bezier = new Bezier(line, 20);
            line.startColor = UITools.GetColorFromStr("#FFFFFF",0.9f) ;
            line.endColor = UITools.GetColorFromStr("#FFFFFF",0.7f);
            line.material.color = Color.white;
            bezier.DrawPathHelper(nodes);
        }
    }

    public virtual void ValidateAnswer(string answer)
    {
        Color colorStart, colorEnd;
        int answerIndex = 0;
        // There are three outcomes: a new answer raises the streak, a repeat resets it, and a
        // non-answer resets it only when longer than one letter, so tapping a single tile keeps
        // the streak.
        if (System.Array.IndexOf(_levelData.answers, answer) >= 0)
        {
            if (!alreadyAnswers.Contains(answer))
            {
                alreadyAnswers.Add(answer);
                answerIndex = System.Array.IndexOf(_levelData.answers, answer);
                AudioManager.Instance.PlayEffect("True");
                colorStart = UITools.GetColorFromStr("#37DC00", 1f);
                colorEnd = UITools.GetColorFromStr("#B7FF00", 1f);
                correctTimes++;
                AnimationManager.Instance.PlayCorrectTimes(correctTimes);
            }
            else
            {
                AudioManager.Instance.PlayEffect("Wrong");
                AnimationManager.Instance.PlayRemind("You've found this word already.");
                colorStart = UITools.GetColorFromStr("#00BAE1", 1f);
                colorEnd = UITools.GetColorFromStr("#00FAD0", 1f);
                correctTimes = 0;
            }

            if (alreadyAnswers.Count >= _levelData.answers.Length)
            {

            }
        }
        else
        {
            if (answer.Length > 1)
            {
                correctTimes = 0;
            }
            colorStart = UITools.GetColorFromStr("#E10014", 1f);
            colorEnd = UITools.GetColorFromStr("#FF3287", 1f);
            AudioManager.Instance.PlayEffect("Wrong");
        }
        // The final word is reported with temp false before ResetData reports an empty selection.
        generateAnswer(answer, false);
        // The fade starts before ResetData, which clears the nodes but leaves the drawn positions
        // for the fade to remove.
        StartCoroutine(SetLine(colorStart, colorEnd));
        ResetData();
    }


    public IEnumerator SetLine(Color colorStart, Color colorEnd)
    {
        LineRenderer line = wordGrid.GetComponent<LineRenderer>();
        if (line != null)
        {
            line.startColor = colorStart;
            line.endColor = colorEnd;
            float tempAlpha = 1.0f;
            // Alpha drops by 0.1 every 0.05 s, a fade of about half a second; the null checks stop
            // the loop if the renderer is destroyed meanwhile.
            while (tempAlpha > 0)
            {
                if (null == line)
                {
                    break;
                }

                tempAlpha -= 0.1f;
                line.material.color = new Color(1, 1, 1, tempAlpha);
                yield return new WaitForSeconds(0.05f);
            }
            if (line != null)
            {
                line.positionCount = 0;
                line.material.color = Color.white;
                line.startColor = UITools.GetColorFromStr("#FFFFFF", 0.9f);
                line.endColor = UITools.GetColorFromStr("#FFFFFF", 0.7f);
            }
        }
    }

    public virtual void ResetData()
    {
        foreach (LetterPointItem item in wordGrid.letterItem)
        {
            // The tagged object is each letter item's first child, the same object that DrawLine
            // checks and retags.
            item.transform.GetChild(0).gameObject.tag = "Letter";
        }
        currSelected = new StringBuilder();
        wordsImage.Clear();
        generateAnswer(currSelected.ToString(), false);
    }

    public virtual void SendLine(string answer)
    {

    }

    public virtual void SetTempAnswer(string answer)
    {

    }

    public virtual void ClearData()
    {
        // wordGrid is null until the first refreshView, so the first setLevelData skips this.
        if (wordGrid != null)
        {
            wordGrid.ClearData();
        }
        wordsImage.Clear();
        // correctTimes is not reset here, so the streak carries over into the next level.
        alreadyAnswers.Clear();
    }



}
