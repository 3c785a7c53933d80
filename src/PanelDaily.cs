/*
 * Shows the daily-challenge calendar: a month grid of DateItems, a selected-day marker with that
 * day's stars, and a play button. Setup records the current date and calls ChangeMonthTo, which
 * picks the day to select and calls UpdateView; UpdateView lays out the days starting at the
 * weekday column of the 1st and selects the matching day. Prev and Next move one month at a time
 * within the allowed history and never past the current month. Play works only for today and only
 * while today's challenge levels remain, and it dispatches a playLevel event. OnEnter and OnExit
 * move the play button under the home panel and back, and play or reverse the "Finish" and
 * "ShowDaily" tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyContext : BaseContext
{
    public bool isFinish;
    public DailyContext(bool isFinish = false) : base(Constants.PanelConstants.DAILY, "OnEnter", "OnExit")
    {
        this.isFinish = isFinish;
    }
}


public class PanelDaily : AnimateInOutPanel
{
    public Transform context;
    public Transform selected;
    public Text textMonth;
    public Button buttonNext;
    public Button buttonPrev;
    public Button buttonPlay;
    public Text textDate;
    public Transform[] stars;
    public DateItem[] dateItems;
    public Sprite[] playSprites;

    /// <summary>
    /// Year, month and day currently displayed; currDay is the day ChangeMonthTo selects.
    /// </summary>
    protected int currDay;
    protected int currMonth;
    protected int currYear;

    /// <summary>
    /// The date given to Setup; it decides which day is selected when its month is shown.
    /// </summary>
    protected DateTime nowDateTime;

    

    protected override void Initialize()
    {
        base.Initialize();

        buttonNext.onClick.AddListener(OnNextClick);
        buttonPrev.onClick.AddListener(OnPrevClick);
        buttonPlay.onClick.AddListener(OnPlayClick);
     
    }

    protected override void OnDestroy()
    {
        buttonNext.onClick.RemoveListener(OnNextClick);
        buttonPrev.onClick.RemoveListener(OnPrevClick);
        buttonPlay.onClick.RemoveListener(OnPlayClick);
        base.OnDestroy();
    }

    public override void OnEnter(BaseContext context)
    {
        // The play button sits under the home panel while this panel is open; OnExit moves it
        // back.
        buttonPlay.transform.SetParent(PanelHome.Instance.transform, false);

		WJAnalytics.wjAnalytics(WJAnalytics.EnterDCPanel , 1);
        transform.SetParent(PanelHome.Instance.levelDailyParent, false);
        selected.localPosition = Vector3.zero;

        Setup(DailyChallengeManager.Instance.now);
        base.OnEnter(context);
        DailyContext dailyContext = context as DailyContext;
        // The context must be a DailyContext; the "Finish" tweens run only when it was opened
        // after finishing a challenge.
        if (dailyContext.isFinish)
        {
            for (int i = 0; i < this.tween.Length; i++)
            {
                if (this.tween[i].group == "Finish")
                {
                    this.tween[i].Play();
                }
            }
        }

        

        // The home panel's "ShowDaily" tweens play only while CurrentIndex is below DC_LevelCount,
        // that is, while today still has levels left.
        if (DailyChallengeManager.Instance.CurrentIndex < GameServerConfigInfoManager.Instance.getDCConfigModel().DC_LevelCount)
        {
            for (int i = 0; i < PanelHome.Instance.tween.Length; i++)
            {
                if (PanelHome.Instance.tween[i].group == "ShowDaily")
                {
                    PanelHome.Instance.tween[i].Play();
                }
            }
        }

    }

    public override void OnExit(BaseContext context)
    {
        buttonPlay.transform.SetParent(transform, false);

        base.OnExit(context);
        DailyContext dailyContext = context as DailyContext;

        // The same conditions are checked again on exit, so if today's last level was completed in
        // between, the ShowDaily tweens are not reversed.
        if (dailyContext.isFinish)
        {
            for (int i = 0; i < this.tween.Length; i++)
            {
                if (this.tween[i].group == "Finish")
                {
                    this.tween[i].Reverse();
                }
            }
        }

        if (DailyChallengeManager.Instance.CurrentIndex < GameServerConfigInfoManager.Instance.getDCConfigModel().DC_LevelCount)
        {
            for (int i = 0; i < PanelHome.Instance.tween.Length; i++)
            {
                if (PanelHome.Instance.tween[i].group == "ShowDaily")
                {
                    PanelHome.Instance.tween[i].Reverse();
                }
            }
        }

    }


    private void OnPrevClick()
    {
        // Months between the current month and the one displayed; for example, current month 3 and
        // displayed month 1 of the same year give 2, which with DC_HistoryLong 3 blocks going
        // back.
        int subtime = (DailyChallengeManager.Instance.now.Year - currYear) * 12 + (DailyChallengeManager.Instance.now.Month - currMonth);
        if (subtime >= GameServerConfigInfoManager.Instance.dcConfigModel.DC_HistoryLong - 1)
        {
            AnimationManager.Instance.PlayRemind("You cannot view the previous month.");
            return;
        }

        ChangeMonthTo(currMonth - 1);

    }

    private void OnNextClick()
    {
        // Months are compared as year * 12 + month, so Next is refused once the displayed month is
        // the current one or later.
        if (currYear * 12 + currMonth >= DailyChallengeManager.Instance.now.Year * 12 + DailyChallengeManager.Instance.now.Month)
        {  
            AnimationManager.Instance.PlayRemind("You cannot view the following month.");
            return;
        }

        ChangeMonthTo(currMonth + 1);
    }

    private void OnPlayClick()
    {
        // Dates are compared as year-month-day strings, so the time of day does not matter.
        if (selectDate.dateTime.ToString("yyyy-M-d") != DailyChallengeManager.Instance.now.ToString("yyyy-M-d"))
        {
            AnimationManager.Instance.PlayRemind("You cannot attempt expired challenges.");
            return;
        }

        if (DailyChallengeManager.Instance.CurrentIndex >= GameServerConfigInfoManager.Instance.getDCConfigModel().DC_LevelCount)
        {
            AnimationManager.Instance.PlayRemind("You have completed the challenge of today.");
            return;
        }

        // The event carries the level data for today's current challenge index.
        Global.eventDispatcher.dispatchEvent(new Event("playLevel", LevelHelper.GetDCLevelData(DailyChallengeManager.Instance.GetCurrentDCLevelModel())));
    }

    protected void UpdateView(DateTime dateTime)
    {
        SetupTitle(dateTime, true, true);

        //算一下这个月第一天是星期几
        DayOfWeek dayOfWeek = new DateTime(currYear, currMonth, 1).DayOfWeek;

        int startIndex = 0;
        // Maps Sunday to 0 through Saturday to 6, giving the grid column of the 1st.
        switch (dayOfWeek)
        {
            case DayOfWeek.Sunday:
                startIndex = 0;
                break;
            case DayOfWeek.Monday:
                startIndex = 1;
                break;

            case DayOfWeek.Tuesday:
                startIndex = 2;
                break;
            case DayOfWeek.Wednesday:
                startIndex = 3;
                break;

            case DayOfWeek.Thursday:
                startIndex = 4;
                break;
            case DayOfWeek.Friday:
                startIndex = 5;
                break;
            case DayOfWeek.Saturday:
                startIndex = 6;
                break;

        }

        //这个月有几天
        int days = DateTimeHelper.GetDaysInMonth(dateTime.Year, dateTime.Month);
        //应该到达哪个下标
        int endIndex = days + startIndex;
        //从几号开始显示
        int startDay = 1;

        // Cells before startIndex or from endIndex on are set up blank; for example, a 30-day
        // month starting on Wednesday fills cells 3 to 32 with days 1 to 30.
        for (int i = 0; i < dateItems.Length; i++)
        {
            if (i >= endIndex || i < startIndex)
            {
                dateItems[i].Setup();
            }
            else
            {
                DateTime thataDay = new DateTime(currYear, currMonth, startDay);
                dateItems[i].Setup(OnClickDateItem, thataDay);

                // dateTime is built from year, month and day only, so an exact comparison finds
                // the cell for the day chosen by ChangeMonthTo.
                if (thataDay == dateTime)
                {
                    selectDate = dateItems[i];
                    selectDate.OnItemClick();
                }

                startDay++;

            }
        }
    }

    public void SetupTitle(DateTime dateTime, bool hasPrevMonth, bool hasNextMonth)
    {

        textMonth.text = DateTimeHelper.FormatWithCultureInfo(dateTime, "MMMM");

        // UpdateView always passes true for both, so both buttons stay interactable and the limits
        // are enforced in OnPrevClick and OnNextClick.
        buttonPrev.interactable = hasPrevMonth;
        buttonNext.interactable = hasNextMonth;

    }

    public void Setup(DateTime dateTime)
    {
        currYear = dateTime.Year;
        currMonth = dateTime.Month;
        currDay = dateTime.Day;
        nowDateTime = dateTime;
        ChangeMonthTo(currMonth);

    }

    protected void ChangeMonthTo(int month)
    {

        // Wraps one step past either end, month 0 to December of the previous year and 13 to
        // January of the next; callers pass at most currMonth ± 1.
        if (month <= 0)
        {
            currYear--;
            currMonth = 12;
        }
        else if (month > 12)
        {
            currYear++;
            currMonth = 1;
        }
        else
        {
            currMonth = month;
        }

        // The month holding the Setup date selects that day; any other month selects the 1st.
        if (currYear == nowDateTime.Year && currMonth == nowDateTime.Month)
        {
            currDay = nowDateTime.Day;

        }
        else
        {
            currDay = 1;
        }


        UpdateView(new DateTime(currYear, currMonth, currDay));
    }

    /// <summary>
    /// The last date item clicked, read by OnPlayClick to decide whether today is selected.
    /// </summary>
    private DateItem selectDate;

    public void OnClickDateItem(DateItem date)
    {
        // Stored before the future-date check, so a future day stays selected without updating the
        // view, and Play then rejects it because it is not today.
        selectDate = date;

        if (date.dateTime.CompareTo(DailyChallengeManager.Instance.now) > 0)
        {
            AnimationManager.Instance.PlayRemind("You cannot try this challenge before it's available.");
            return;
        }

        textDate.text = date.dateTime.ToString("MMMM-dd");
        // Moves the marker onto the clicked item, 2 units higher.
        selected.localPosition = new Vector3(date.transform.localPosition.x, date.transform.localPosition.y + 2);

        string dayStr = date.dateTime.ToString("yyyy-M-d");

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].gameObject.SetActive(false);
        }

        // Lights the first star_num star objects for that day's saved result.
        int star_num = UserInfoManager.Instance.userInfo.getStar(StarInfo.DC, dayStr);

        if (star_num > 0)
        {
            for (int i = 0; i < star_num; i++)
            {
                stars[i].gameObject.SetActive(true);
            }
        }

        SpriteState state = new SpriteState();
        // Sprite use: index 0 with pressed sprite 3 for today while playable, index 2 once today
        // is finished, index 1 for any other day, the last two with no pressed sprite.
        if (date.dateTime.ToString("yyyy-M-d") == DailyChallengeManager.Instance.now.ToString("yyyy-M-d"))
        {
            buttonPlay.GetComponent<Image>().sprite = playSprites[0];
            state.pressedSprite = playSprites[3];

            if (DailyChallengeManager.Instance.CurrentIndex >= GameServerConfigInfoManager.Instance.getDCConfigModel().DC_LevelCount)
            {
                buttonPlay.GetComponent<Image>().sprite = playSprites[2];
                state.pressedSprite = null;
            }

        }
        else
        {
            buttonPlay.GetComponent<Image>().sprite = playSprites[1];
            state.pressedSprite = null;

        }

        buttonPlay.spriteState = state;

    }

    private void OnHelpClick()
    {
        PanelManager.Instance.PushPanel(new DailyHelpContext());
    }

}
