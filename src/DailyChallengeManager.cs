/*
 * Fetches the daily challenge word list from the server, saves how far the player got on that date
 * in PlayerPrefs, and exposes the current level. RequestInfos calls SendRequest, which retries
 * through FailedCallback. On success, ParseJsonData fills DailyInfo, the date and the saved index,
 * and then "requestDailyChallengeInfos" fires with true; once retries run out it fires with false.
 * CurrentIndex and SetCurrentIndex write progress back and announce it with "dailyChanged".
 * DailyInfo must be loaded before CurrentIndex or GetCurrentDCLevelModel are used, because both
 * read its word array.
 */
using System;
using UnityEngine;
using WordJoy;

/*** DailyChallenge的数据控制器 
 * */
public class DailyChallengeManager {

    private static DailyChallengeManager _instance;

    //每日挑战的网络数据 
    NetResponseModel<DailyChallengeData> dailyInfo;

    //每日挑战当前关卡
    string dailyIndexKey = "DailyCurrentLevel";
    /// <summary>
    /// The two PlayerPrefs keys work as a pair: the saved index is only used when the saved date
    /// string matches the date of the challenge just loaded.
    /// </summary>
    string dailyDateKey = "DailyCurrentDate";

    //今天的日期
    public DateTime now;

    private bool isCompleted;

    /// <summary>
    /// Set while SendRequest has a request in flight, so RequestInfos ignores repeated calls
    /// instead of starting a second retry chain.
    /// </summary>
    private bool isRequesting;

    /// <summary>
    /// Backing value for CurrentIndex; ParseJsonData assigns it directly, which skips the setter's
    /// saving and event.
    /// </summary>
    int currentIndex;

    //每日挑战日期
    string currDate;

    public DailyChallengeManager()
    {
        
    }

    public static DailyChallengeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DailyChallengeManager();
            }
            return _instance;

        }

    }

    //网络数据

    public NetResponseModel<DailyChallengeData> DailyInfo
    {
        get{ return dailyInfo;}
        set{ dailyInfo = value;}

    }

    public bool IsCompleted
    {
        get{ return isCompleted; }
    }

    public int CurrentIndex
    {
        get
        {
            if (currentIndex > DailyInfo.data.words.Length)
            {
                //全部完成后保持完成的状态
                currentIndex = DailyInfo.data.words.Length;
            }

            return currentIndex;
        }
        set
        {
            currentIndex = value;
            // Same clamp as the getter: with 5 words and index 4, SetCurrentIndex(3) stores 5, not
            // 7.
            if (currentIndex > DailyInfo.data.words.Length)
            {
                currentIndex = DailyInfo.data.words.Length;
            }

            // Saving the date with the index lets ParseJsonData restore this progress later, but
            // only for the same challenge date.
            PlayerPrefs.SetInt(dailyIndexKey, currentIndex);
            PlayerPrefs.SetString(dailyDateKey, currDate);
            //记录完成后派发更新事件 
            Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("dailyChanged", false));
        }
    }

    void Awake()
    {
        isCompleted = false;
        isRequesting = false;
        this.DailyInfo = null;
    }



    /// <summary>
    /// One-shot variant with no retries and no event; a success only parses the response through
    /// Success, and a failure leaves all state as it was.
    /// </summary>
    public void RequestDailyInfos()
    {

        WWWForm form = new WWWForm();
        form.AddField("tz", LoginManager.Instance.getTimeZone());
        GameBase.Instance.request(URLConfig.GetUrl("/today/challenge"), form,
            response =>
            {
                Success(response);
            },
            response =>
            {
                Failed(response);
            }, true, "GET");
    }

    void Success(string response)
    {
        isRequesting = false;
        isCompleted = true;
        ParseJsonData(response);

    }

    void Failed(string response)
    {
    }


    //请求单词
    public void RequestInfos()
    {
        //每次请求都是强制刷新 
        if (isRequesting)
        {
            return;
        }
        // Clearing DailyInfo and the completion flag before sending means readers see no stale
        // data while the new request runs.
        isCompleted = false;
        DailyInfo = null;
        SendRequest(3);
    }

    /// <summary>
    /// Each call uses up one attempt: starting from 3, requests go out with 2, 1 and 0 left, and
    /// the next call with 0 dispatches the failure event, so there are at most three requests.
    /// </summary>
    protected void SendRequest(int retryCount = 3)
    {
        if (retryCount <= 0)
        {
            Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("requestDailyChallengeInfos", false));
            return;
        }
        retryCount--;
        isRequesting = true;
        WWWForm form = new WWWForm();

        form.AddField("tz", LoginManager.Instance.getTimeZone());



        //关卡请求
        GameBase.Instance.request(URLConfig.GetUrl("/today/challenge"), form,
            response =>
            {
                SuccessCallback(response, retryCount);
            },
            response =>
            {
                FailedCallback(response, retryCount);
            }, true, "GET");
    }

    protected void SuccessCallback(string response, int retryCount)
    {
        isRequesting = false;
        isCompleted = true;
        ParseJsonData(response);
        Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("requestDailyChallengeInfos", true));
    }

    protected void FailedCallback(string response, int retryCount)
    {
        Debug.Log("Dailyfalse");
        isRequesting = false;
        // The retry passes on the count that was already decremented, which is what bounds the
        // chain.
        SendRequest(retryCount);
    }

    protected void ParseJsonData(string json)
    {
        DailyInfo = JsonUtility.FromJson<NetResponseModel<DailyChallengeData>>(json);

        //处理数据
        string[] date = DailyInfo.data.date.Split(new char[] { '-' });

        // Expects data.date as three numeric parts (year, month, day) separated by '-'.
        now = new DateTime(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]));

        // The short date string depends on the current culture, and this same string is what gets
        // stored and compared.
        currDate = now.Date.ToShortDateString();

        string currentRecordDate = PlayerPrefs.GetString(dailyDateKey);

        //日期相同则取记录的关卡 
        if (currDate == currentRecordDate)
        {
            // The saved index comes back only when the stored date string equals this challenge's
            // date; any other date starts again at the first word.
            currentIndex = PlayerPrefs.GetInt(dailyIndexKey, 0);
        }
        else
        {
            currentIndex = 0;
        }

    }

    public DCLevelModel GetCurrentDCLevelModel()
    {
        // Reads through CurrentIndex, so its clamp is applied before indexing words.
        return DailyInfo.data.words[CurrentIndex];

    }

    public void SetCurrentIndex(int step = 1)
    {
        // Goes through the setter, which saves the index and date and dispatches "dailyChanged";
        // the date is then written once more.
        this.CurrentIndex += step;

        PlayerPrefs.SetString(dailyDateKey, currDate);

    }

    public bool IsTodayPlay()
    {
        // Players below the unlock level count as having played; otherwise the result is true only
        // when the saved date string equals the device's current date in the same short format.
        if (UserInfoManager.Instance.userInfo.level < GameServerConfigInfoManager.Instance.Get_DC_UnlockLevel())
        {
            return true;
        }

        string lastPlayDate = PlayerPrefs.GetString(dailyDateKey, string.Empty);

        if (lastPlayDate != System.DateTime.Now.ToShortDateString())
        {

            return false;
        }
        return true;
    }

	

}
