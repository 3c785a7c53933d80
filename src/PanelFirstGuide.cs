/*
 * Runs the first-level swipe tutorial on top of the live puzzle. SetupData lifts the panel onto
 * PanelHome and moves the level's word grid and the hand pointer into the guide; ResetData
 * restores all three parents. For the current answer, InitData moves its grid frames into
 * answerParent, writes the coloured tip, and orders the matching letter tiles by their place in
 * the answer. HandMove then loops an iTween of the hand along those tiles while DrawLine traces a
 * Bezier line behind it. Gameplay events drive the rest: starting a swipe hides the line,
 * cancelling restarts the demo for a given answer index, and "FirstGruidOver" returns the frames
 * and pops the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class FirstGuideContext : BaseContext
{
    public FirstGuideContext() : base(Constants.PanelConstants.FIRST_GUIDE, "OnEnter", "OnExit")
    {
    }
}

public class PanelFirstGuide : AnimateInOutPanel
{
    /// <summary>
    /// The tip is assembled as TipsDrawF + answer + TipsDrawS, so the answer appears inside the
    /// rich-text color tag.
    /// </summary>
    public const string TipsDrawF = "Swipe the word \"<color= #00FF01FF>";
    public const string TipsDrawS = "</color>\" to display answer ";
    public Transform hand;
    public Transform gridParent;
    public Transform answerParent;
    public Text textTips;

    /// <summary>
    /// Tiles the hand has reached, in order, with the hand itself kept as the last point so the
    /// line ends at the pointer.
    /// </summary>
    List<Transform> linePoints = new List<Transform>();
    LineRenderer line;
    Transform[] pos;
    List<Vector3> path;
    Bezier bezier;
    int answerIndex;
    bool isDraw;
    LevelController level;
    /// <summary>
    /// Original parents captured in Initialize (self and hand) or in SetupData (grid) so ResetData
    /// can restore them.
    /// </summary>
    Transform selfParent;
    Transform gridReParent;
    Transform handParent;
    /// <summary>
    /// Kept so ResetData can stop a pending InitData.
    /// </summary>
    Coroutine initDataCoroutine;

    protected override void Initialize()
    {
        base.Initialize();
        Global.eventDispatcher.addEventListener("FirstGruidDraw", HideGuideLine);
        Global.eventDispatcher.addEventListener("FirstGruidUnDraw", ShowGuideLine);
        Global.eventDispatcher.addEventListener("FirstGruidOver", GuideFinish);
        Global.eventDispatcher.addEventListener("FirstGruidSetParent", SetParent);

        selfParent = transform.parent;
        handParent = hand.parent;
    }

    /// <summary>
    /// Every frame returns to level.layoutRect, including those InitData or SetParent moved into
    /// answerParent, before the panel is popped.
    /// </summary>
    void GuideFinish(Event evt)
    {
        for (int i = 0; i < level.numRow; i++)
        {
            for (int j = 0; j < level.numCol; j++)
            {
                level.frames[i][j].transform.SetParent(level.layoutRect, false);
            }
        }
        PanelManager.Instance.PopPanel();
    }

    void ShowGuideLine(Event evt)
    {
        // evt.data must be a boxed int; an index at or past answersCount ends the demo without
        // restarting it.
        answerIndex = (int)evt.data;
        if (answerIndex >= level.CurrLevelData.answersCount)
            return;
        initDataCoroutine = StartCoroutine(InitData());
        AnimationStart();
    }

    void HideGuideLine(Event evt)
    {
        AnimationEnd();
    }


    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
		LineDrawer.instance.SetActive (true);

        SetupData();

        initDataCoroutine = StartCoroutine(InitData());
    }

    public override void OnExit(BaseContext context)
    {
        ResetData();
        base.OnExit(context);
    }

    void ResetData()
    {
        bezier = null;
        answerIndex = 0;
        // Parents are restored in the reverse of SetupData; false keeps the local layout values.
        transform.SetParent(selfParent, false);
        level.wordGrid.transform.parent.SetParent(gridReParent, false);
        hand.SetParent(handParent, false);

        if (null != initDataCoroutine)
        {
            StopCoroutine(initDataCoroutine);
        }
        // Calling iTween.Stop() with no arguments stops every iTween in the scene, not only the
        // hand's.
        iTween.Stop();
    }

    void SetupData()
    {
        answerIndex = 0;
        level = LevelManager.Instance.Controller;
        transform.SetParent(PanelHome.Instance.transform, false);
        // Sets the guide's sibling index to childCount - 2, which places it directly before the
        // last child of PanelHome.
        transform.SetSiblingIndex(transform.parent.childCount - 2);

        gridReParent = level.wordGrid.transform.parent.parent;
        level.wordGrid.transform.parent.SetParent(gridParent, false);
        hand.SetParent(level.wordGrid.transform, false);

        line = hand.GetComponent<LineRenderer>();
        // Matches the answer area to the end state of the answer display's zoom and move tweens,
        // shrunk by 30 by 10.
        answerParent.GetComponent<RectTransform>().sizeDelta = PanelPuzzle.Instance.answerDisplay.GetComponent<TweenZoom>().endPos - new Vector2(30f, 10f);
        answerParent.GetComponent<RectTransform>().anchoredPosition = PanelPuzzle.Instance.answerDisplay.GetComponent<TweenMove>().endPos;
    }

    IEnumerator InitData()
    {
        iTween.Stop();
        // Frames holding the current answer's word move into answerParent so they sit inside the
        // guide's answer area.
        for (int i = 0; i < level.numRow; i++)
        {
            for (int j = 0; j < level.numCol; j++)
            {
                if (level.frames[i][j].word == level.CurrLevelData.answers[answerIndex])
                {
                    level.frames[i][j].transform.SetParent(answerParent, false);
                }

            }
        }
        textTips.text = TipsDrawF + level.CurrLevelData.answers[answerIndex] + TipsDrawS;
        // Waits one second before reading tile positions; the hand path uses the positions at that
        // moment.
        yield return new WaitForSeconds(1f);
        pos = new Transform[level.wordGrid.letterItem.Count];
        for (int i = 0; i < level.wordGrid.letterItem.Count; i++)
        {
            // Each tile whose sprite name occurs in the answer is stored at that letter's first
            // index in the answer. Example: for "CAT", C goes to slot 0, A to 1 and T to 2. A
            // repeated letter lands on the same slot, which leaves a later slot null.
            if (level.CurrLevelData.answers[answerIndex].Contains(level.wordGrid.letterItem[i].GetComponent<Image>().sprite.name))
            {
                pos[level.CurrLevelData.answers[answerIndex].IndexOf(level.wordGrid.letterItem[i].GetComponent<Image>().sprite.name)] = level.wordGrid.letterItem[i].transform;
            }
        }
        HandMove();
    }

    /// <summary>
    /// evt.data must be a string word; matching frames join answerParent, as InitData does for the
    /// demo answer.
    /// </summary>
    void SetParent(Event evt)
    {
        for (int i = 0; i < level.numRow; i++)
        {
            for (int j = 0; j < level.numCol; j++)
            {
                if (level.frames[i][j].word == (string)evt.data)
                {
                    level.frames[i][j].transform.SetParent(answerParent, false);
                }

            }
        }
    }

    void HandMove()
    {
        // Null slots are dropped so that path and pos hold the same tiles in answer order.
        path = new List<Vector3>();
        List<Transform> temp = new List<Transform>();
        for (int i = 0; i < pos.Length; i++)
        {
            if (pos[i] != null)
            {
                path.Add(pos[i].position);
                temp.Add(pos[i]);
            }
        }
        pos = temp.ToArray();

        // Sets up a looping linear move with a 0.3 s delay. The callbacks are sent by name to this
        // object, so AnimationStart, AnimationEnd and AnimationUpdate must keep those names.
        Hashtable hash = new Hashtable();
        hash.Add("path", path.ToArray());
        hash.Add("easeType", iTween.EaseType.linear);
        hash.Add("speed", 10f);
        hash.Add("time", 5f);
        hash.Add("movetopath", false);
        hash.Add("delay", 0.3f);
        hash.Add("loopType", "loop");
        hash.Add("onstart", "AnimationStart");
        hash.Add("onstarttarget", gameObject);
        hash.Add("oncomplete", "AnimationEnd");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("onupdate", "AnimationUpdate");
        hash.Add("onupdatetarget", gameObject);
        iTween.MoveTo(hand.gameObject, hash);
    }

    void DrawLine()
    {
        // A new Bezier is built on every tween update. A tile within 0.1 units of the hand is
        // added once, and the hand is moved to the end of the list.
        if (isDraw)
        {
            bezier = new Bezier(line, 20);
            foreach (Transform t in pos)
            {
                if (Vector3.Distance(hand.position, t.position) < 0.1f)
                {
                    if (!linePoints.Contains(t))
                    {
                        linePoints.Add(t);
                    }

                    if (linePoints.Contains(hand))
                    {
                        linePoints.Remove(hand);
                    }
                    linePoints.Add(hand);
                }
            }
            Vector3[] points = new Vector3[linePoints.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = linePoints[i].position;
            }
            // Nothing is drawn until the hand has reached the first tile.
            if (points.Length > 0)
            {
                bezier.DrawPathHelper(points);
            }
        }

    }

    void AnimationUpdate()
    {
        DrawLine();
    }

    void AnimationStart()
    {
        isDraw = true;
    }

    /// <summary>
    /// Clearing linePoints and positionCount removes the traced line so that a restart begins
    /// empty.
    /// </summary>
    void AnimationEnd()
    {
        isDraw = false;
        linePoints.Clear();
        line.positionCount = 0;
    }

    protected override void OnDestroy()
    {
        Global.eventDispatcher.removeEventListener("FirstGruidDraw", HideGuideLine);
        Global.eventDispatcher.removeEventListener("FirstGruidUnDraw", ShowGuideLine);
        Global.eventDispatcher.removeEventListener("FirstGruidOver", GuideFinish);
        Global.eventDispatcher.removeEventListener("FirstGruidSetParent", SetParent);
        // Also runs ResetData here, so parents and tweens are restored if the panel is destroyed
        // while open.
        ResetData();
        base.OnDestroy();
    }
}
