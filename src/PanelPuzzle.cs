/*
 * Runs the single-player puzzle screen and hands its UI parts to the LevelManager controller.
 * OnEnter reparents the panel under PanelHome's puzzle area, sets up the hint cost and the
 * daily-only slider, hides PanelHome's displayFg, and passes the tips text, layout rect and target
 * slider to Controller.InitData. OnExit shows displayFg again. Pause, resume and exit switch the
 * shared LineDrawer. The static Instance lets other code call SetStars and HideStar.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * puzzle panel.
**/
public class PuzzleContext : BaseContext
{
    public PuzzleContext()
        : base(Constants.PanelConstants.PUZZLE, "OnEnter", "OnExit")
    {
    }
}

public class PanelPuzzle : AnimateInOutPanel
{
    public static PanelPuzzle Instance;

    public GameObject currStarParent;
    public GameObject[] currStars;
    public Text tipsText;
    public RectTransform layoutRect;
    public SliderContext sliderDailyTarget;
    public Button shufffleButton;
    public Button hintButton;
    public Text hintText;
    public SliderContext dailyScoreSlider;
    public Image answerDisplay;
    public GameObject sliderBG;

    protected override void Initialize()
    {
        base.Initialize();
        // Set in Initialize, so it refers to the most recently initialized puzzle panel.
        Instance = this;
        dailyScoreSlider.gameObject.SetActive(false);
        hintButton.onClick.AddListener(OnClickHint);
        shufffleButton.onClick.AddListener(OnClickShuffle);
    }

    protected override void OnDestroy()
    {
        // Destroying this panel also destroys the level controller it drove.
        LevelManager.Instance.DestoryController();
        hintButton.onClick.RemoveListener(OnClickHint);
        shufffleButton.onClick.RemoveListener(OnClickShuffle);
        hintText = null;
        base.OnDestroy();
    }

    public override void OnEnter(BaseContext context)
    {
        // Reparented before base.OnEnter so the panel enters inside PanelHome's puzzle area; false
        // keeps its local layout values.
        transform.SetParent(PanelHome.Instance.puzzleParent, false);
        base.OnEnter(context);
        SetData();
        // Must come after SetData, and needs LevelManager.Controller to exist already.
        LevelManager.Instance.Controller.InitData(LevelManager.Instance.gameType, tipsText, layoutRect, sliderDailyTarget);
        // Stars stay hidden until SetStars is first called.
        HideStar();
    }

    public override void OnExit(BaseContext context)
    {
        PanelHome.Instance.displayFg.gameObject.SetActive(true);
        base.OnExit(context);
        answerDisplay.gameObject.SetActive(false);
        LineDrawer.instance.SetActive(false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        LineDrawer.instance.SetActive(false);
    }

    public override void OnResume(BaseContext context, bool isRestore = true)
    {
        base.OnResume(context, isRestore);
        LineDrawer.instance.SetActive(true);
    }

    private void SetData()
    {
        // Sizes the answer display to its zoom tween's end size so it starts at full size.
        answerDisplay.GetComponent<RectTransform>().sizeDelta = answerDisplay.GetComponent<TweenZoom>().endPos;
        hintText.text = GameServerConfigInfoManager.Instance.serverInfo.tipCost.ToString();
        // The daily score slider and its background show only in Daily mode and are hidden for
        // every other mode.
        if (LevelManager.Instance.gameType == GameType.Daily)
        {
            dailyScoreSlider.gameObject.SetActive(true);
            sliderBG.SetActive(true);
        }
        else
        {
            dailyScoreSlider.gameObject.SetActive(false);
            sliderBG.SetActive(false);
        }

        // Hidden while the puzzle is shown; OnExit turns it back on.
        PanelHome.Instance.displayFg.gameObject.SetActive(false);
    }
    
    public void OnClickShuffle()
    {
        AnimationManager.Instance.ShowPanelMask(0.5f);
        WJAnalytics.wjAnalytics(WJAnalytics.ClickPuzzleShuffle, 1);
        LevelManager.Instance.Controller.wordGrid.Shuffle();
    }

    public void OnClickHint()
    {
        AnimationManager.Instance.ShowPanelMask(0.5f);
        WJAnalytics.wjAnalytics(WJAnalytics.ClickPuzzleTips, 1);
        // The hint animation plays only when ShowHint returns true; the mask and the analytics
        // event happen either way.
        if (LevelManager.Instance.Controller.ShowHint())
        {
            StartCoroutine(AnimationManager.Instance.PlayTips(hintButton.gameObject));
        }
    }

    /// <summary>
    /// count is the stars lost to mistakes: the first currStars.Length - count stay lit.
    /// </summary>
    public void SetStars(int count)
    {
        currStarParent.SetActive(true);
        // With 3 stars and count 1, indices 0 and 1 stay lit and index 2 is off. A count of 0
        // lights all of them, and a count equal to or above the length lights none.
        for (int i = 0; i < currStars.Length; i++)
        {
            currStars[i].SetActive(i < currStars.Length - count);
        }
    }

    public void HideStar()
    {
        currStarParent.SetActive(false);
    }
}
