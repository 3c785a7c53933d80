/*
 * Tips overlay for a daily level that shows which word lengths score points. The context carries
 * the level index. OnEnter reparents the panel under the scene object named "AnswerDisplay".
 * SetData turns the level's letter limit from server config into the tip text and one example item
 * per allowed length. A mouse press or the "backHome" event closes it through HideSelf, which also
 * clears the daily controller's isShowTips flag. The line drawer stays enabled only while the
 * panel is open and not paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyScoreTipsContext : BaseContext
{
    public int levelIndex;
    public DailyScoreTipsContext(int index) : base(Constants.PanelConstants.DAILY_SCORE_TIPS, "OnEnter", "OnExit")
    {
        levelIndex = index;
    }
}

public class PanelDailyScoreTips : AnimateInOutPanel
{
    public DailyScoreTipsItem[] tipsItems;
    public Text textTips;

    public Sprite[] spriteTips;

    public TweenValue hideTween;

    protected override void Initialize()
    {
        base.Initialize();
        Global.eventDispatcher.addEventListener("backHome", HideSelf);
    }

    /// <summary>
    /// The activeSelf check keeps a backHome event from popping the panel stack while this panel is
    /// hidden.
    /// </summary>
    void HideSelf(Event evt)
    {
        if (gameObject.activeSelf)
        {
            PanelManager.Instance.PopPanel();
            if (LevelManager.Instance.Controller is DailyLevelController)
                ((DailyLevelController)LevelManager.Instance.Controller).isShowTips = false;
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
		// Passing false keeps the local layout values; the position is then zeroed to centre the
		// panel on AnswerDisplay.
		transform.SetParent(GameObject.Find("AnswerDisplay").transform, false);
		transform.localPosition = Vector3.zero;
        SetData((context as DailyScoreTipsContext).levelIndex);

		LineDrawer.instance.SetActive (true);
    }

    void HideTween(Tween.ITweenValue obj)
    {
        transform.localScale = Vector3.zero;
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

    public override void OnExit(BaseContext context)
    {

        // When hideTween finishes, the scale collapses to zero; this callback is registered before
        // base.OnExit runs.
        hideTween.info.AddOnFinishededCallback(HideTween);

        base.OnExit(context);
    }

    void Update()
    {
        // Any left click or tap anywhere closes the tips.
        if (Input.GetMouseButtonDown(0))
        {
            HideSelf(null);
            return;
        }
    }

    public void SetData(int levelIndex)
    {
        // levelIndex must be a valid index into DC_WordLengthLimit.
        int letterCount = GameServerConfigInfoManager.Instance.dcConfigModel.DC_WordLengthLimit[levelIndex];
        int wordLengthTips = 2;
        // Levels 0 to 3 allow two extra letters and level 4 allows three; other indices leave
        // wordLengthTips at 2.
        switch(levelIndex)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                   wordLengthTips = letterCount + 2;//多加 2 个 相较于提示
                break;
            case 4:
                   wordLengthTips = letterCount + 3;
                break;
        }

        textTips.text = "Swipe any " + letterCount + "-" + wordLengthTips + " letters to build words \n and get points!";


        // Shorter words get larger frames. Four letters use 1.1, or 1.0 on levels past 3; unlisted
        // counts use 1.
        float scale = 1f;
        switch(letterCount)
        {
            case 2:
                   scale = 1.3f;
                break;
            case 3:
                   scale = 1.2f;
                break;
            case 4:
                   if (levelIndex > 3)
                       scale = 1.0f;
                   else
                    scale = 1.1f;
                break;
            case 5:
                   scale = 1f;
                break;
        }
        // Shows wordLengthTips - letterCount + 1 items. Example: letterCount 3 on level 1 gives
        // the range 3 to 5, so items 0 to 2 are active with lengths 3, 4 and 5 and sprites 1 to 3,
        // because sprite 0 belongs to two-letter words.
        for (int i = 0; i < tipsItems.Length; i++)
        {
            if (i <= wordLengthTips - letterCount)
            {
                tipsItems[i].gameObject.SetActive(true);
                // Resetting the scale to one before multiplying keeps it from compounding over
                // repeated SetData calls.
                tipsItems[i].answersFrame[0].transform.parent.localScale = Vector3.one;
                tipsItems[i].answersFrame[0].transform.parent.localScale *= scale;
                tipsItems[i].SetData(letterCount + i, spriteTips[letterCount + i - 2]);
            }
            else
            {
                tipsItems[i].gameObject.SetActive(false);
            }
        }
    }

    protected override void OnDestroy()
    {
        Global.eventDispatcher.removeEventListener("backHome", HideSelf);
        base.OnDestroy();
    }

}
