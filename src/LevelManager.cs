/*
 * Routes level play to a controller picked by game type and carries the normal mode's rules.
 * LevelManager keeps the latest instance as a static singleton and adds the matching
 * LevelController component on first use of Controller; PlayLevel replaces it only when the type
 * changes, pushes the puzzle panel except for Pvp, then calls InitLevel. NormalLevelController
 * sorts the answers by length, checks drawn words against answers and bonus words, turns the
 * wrong-word count into stars on clearing, and sells hints that reveal one letter at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WordJoy;
public class LevelManager : MonoBehaviour
{
    public GameType gameType;

    /// <summary>
    /// Set in Awake, so it is null before the first Awake and refers to the most recently awoken
    /// LevelManager after that.
    /// </summary>
    private static LevelManager _instance;

    public static LevelManager Instance
    {
        get { return _instance; }
    }

    private LevelController controller;
    public LevelController Controller
    {
        get
        {
            // Built only on first access after being null; a gameType outside the three handled
            // cases leaves it null, and the getter returns null.
            if(null == controller)
            {
                switch(gameType)
                {
                    case GameType.Normal:
                        controller = this.gameObject.AddComponent<NormalLevelController>();
                        break;
                    case GameType.Daily:
                        controller = this.gameObject.AddComponent<DailyLevelController>();
                        break;
                    case GameType.Pvp:
                        controller = this.gameObject.AddComponent<PvpLevelController>();
                        break;
                    default:
                        break;
                }
            }
            return controller;
        }
    }
    


    private void Awake()
    {
        _instance = this;
    }

    public void PlayLevel(GameType type, LevelData levelData)
    {
        // A same-type replay keeps the existing controller and relies on InitLevel to reset it.
        if (gameType != type)
        {
            if (null != controller)
            {
                controller.ClearLevel();
                // Removes the first LevelController component on this object; clearing the field
                // lets the Controller getter add a fresh one of the new type.
                Destroy(GetComponent<LevelController>());
                controller = null;
            }
            gameType = type;
        }
        if(gameType != GameType.Pvp)
        {
            PanelManager.Instance.PushPanel(new PuzzleContext());
        }

        Controller.InitLevel(levelData);
    }

    public void DestoryController()
    {
        if(null != controller)
        {
            // Resetting to Normal makes the next Controller access create a NormalLevelController.
            gameType = GameType.Normal;
            controller.ClearLevel();
            Destroy(GetComponent<LevelController>());
            controller = null;
        }
    }
}

public class NormalLevelController : LevelController
{
    /// <summary>
    /// PlayerPrefs key set to 1 once the button tips guide has been shown.
    /// </summary>
    public const string IsFirstButtonTipsKey = "IsFirstButtonTipsKey";

    public bool isFirstPlay;

    private int guideAnswerIndex = 0;//第一次玩的引导关卡当前引导的答案下标
    public override void InitLevel(LevelData data)
    {
        IsDrag = true;
        // Clears before storing the new data; the override also zeroes wrongTime, which is what
        // SetStars receives below.
        ClearLevel();
        CurrLevelData = data;
        var array = new List<string>(CurrLevelData.answers);
        // Orders words by length only, shortest first: [CAT, AT, CART] becomes [AT, CAT, CART].
        // List.Sort is not stable, so words of equal length may end up in any order.
        System.Comparison<string> itemComparison = 
        (x,y) => {
            if (x.Length < y.Length)
            {
                return -1;
            }
            else if(x.Length == y.Length)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        };
        array.Sort(itemComparison);
        // The sorted order is written back into the level data, so guideAnswerIndex and every
        // later lookup see it.
        CurrLevelData.answers = array.ToArray();
        GenerateLetter();
        GenerateFrame();
        RefreshFrame();
        PanelPuzzle.Instance.SetStars(wrongTime);
        // The streak starts at 1, so the "True" sound in Validate plays only after correctTimes
        // has dropped below 1, as a repeat or wrong word sets it to 0.
        correctTimes = 1;
        gameObject.SetActive(true);
        FirstGuide();
        Global.eventDispatcher.dispatchEvent(new AppEvent<bool>("levelChanged",false));
    }

    /// <summary>
    /// Sorts a drawn word into one of four cases: a main answer, a bonus word, a wrong word of two
    /// or more letters, or a single letter, which counts as neither right nor wrong. Each case
    /// picks a line colour pair and SetLine is started with it at the end; a single letter leaves
    /// both colours white.
    /// </summary>
    public override void Validate(string answer)
    {
        var topColor = Color.white;
        var bottomColor = Color.white;
        int index = 0;
        if(System.Array.IndexOf(CurrLevelData.answers, answer) >= 0)
        {
            
            if(!alreadyAnswers.Contains(answer))
            {
                alreadyAnswers.Add(answer);
                index = System.Array.IndexOf(CurrLevelData.answers, answer);
                var frame = GetWordFrame(answer);
                if (null != frame)
                {
                    frame.gameObject.SetActive(true);
                    frame.ShowWord();
                }

                topColor = UITools.GetColorFromStr("#37DC00");
                bottomColor = UITools.GetColorFromStr("#B7FF00");

                if(correctTimes < 1)
                {
                    AudioManager.Instance.PlayEffect("True");
                }

                correctTimes ++;
                AnimationManager.Instance.PlayCorrectTimes(correctTimes);

                StartCoroutine(ShowTipText(true));

                // Checked only for a new answer, so a repeat answer during the clear's wait does
                // not start LevelClear again.
                if(alreadyAnswers.Count >= CurrLevelData.answers.Length)
                {
                    StartCoroutine(LevelClear());
                }
            }
            else
            {
                // A repeat of a found main answer breaks the streak but, unlike a wrong word, adds
                // nothing to wrongTime.
                AudioManager.Instance.PlayEffect("Wrong");
                AnimationManager.Instance.PlayRemind("You've found this word already.");

                topColor = UITools.GetColorFromStr("#00BAE1");
                bottomColor = UITools.GetColorFromStr("#00FAD0");

                correctTimes = 0;

                StartCoroutine(ShowTipText(false));
            }
        }
        else if(System.Array.IndexOf(CurrLevelData.bonusAnswers, answer) >= 0)
        {

            if(!alreadyBonus.Contains(answer))
            {
                alreadyBonus.Add(answer);
                AudioManager.Instance.PlayEffect("True");

                topColor = UITools.GetColorFromStr("#37DC00");
                bottomColor = UITools.GetColorFromStr("#B7FF00");

                StartCoroutine(ShowTipText(true));
                AnimationManager.Instance.PlayBonus();

                // Each new bonus word pays the coin reward read from the server configuration; a
                // repeat pays nothing.
                UserInfoManager.Instance.alterCoin(GameServerConfigInfoManager.Instance.Get_Lev_Bonusword_Reward());
            }
            else
            {
                AnimationManager.Instance.PlayRemind("You've found this word already.");
                topColor = UITools.GetColorFromStr("#37DC00");
                bottomColor = UITools.GetColorFromStr("#B7FF00");
                StartCoroutine(ShowTipText(true));
            }
        }
        else if(answer.Length > 1)
        {
            // Only this branch raises wrongTime, which LevelClear turns into fewer stars.
            wrongTime ++;
            correctTimes = 0;
            topColor = UITools.GetColorFromStr("#E10014");
            bottomColor = UITools.GetColorFromStr("#FF3287");
            AudioManager.Instance.PlayEffect("Wrong");
            StartCoroutine(ShowTipText(false));
        }
        else
        {
            StartCoroutine(ShowTipText(true));
        }
        StartCoroutine(SetLine(topColor, bottomColor));
    }

    /// <summary>
    /// Guided version of Validate for the first-play tutorial. A word equal to the guided answer
    /// advances guideAnswerIndex and asks the guide to redraw for the new index; any other listed
    /// answer is accepted without moving the guide and is reported with FirstGruidSetParent. Wrong
    /// words add nothing to wrongTime and keep the streak, and finding all answers ends the guide
    /// with FirstGruidOver.
    /// </summary>
    public void ValidateInFirstPlay(string answer)
    {
        var topColor = Color.white;
        var bottomColor = Color.white;
        int index = 0;

        if (CurrLevelData.answers[guideAnswerIndex] == answer)
        {

            if (!alreadyAnswers.Contains(answer))
            {
                alreadyAnswers.Add(answer);
                index = System.Array.IndexOf(CurrLevelData.answers, answer);
                var frame = GetWordFrame(answer);
                if (null != frame)
                {
                    frame.gameObject.SetActive(true);
                    frame.ShowWord();
                }

                AudioManager.Instance.PlayEffect("True");
                topColor = UITools.GetColorFromStr("#37DC00");
                bottomColor = UITools.GetColorFromStr("#B7FF00");
                correctTimes++;
                AnimationManager.Instance.PlayCorrectTimes(correctTimes);
                StartCoroutine(ShowTipText(true));
                guideAnswerIndex++;
                //防止一次答两个  因为如果答案有两个字母一样的话 容易判断错乱
                if (guideAnswerIndex < CurrLevelData.answers.Length && alreadyAnswers.Contains(CurrLevelData.answers[guideAnswerIndex]))
                {
                    // Skips at most one already-found word: with answers [AT, CAT, ACT] and CAT
                    // found out of turn, answering AT moves the guide from 0 past 1 to 2.
                    guideAnswerIndex++;
                }
                Global.eventDispatcher.dispatchEvent(new Event("FirstGruidUnDraw", guideAnswerIndex));
            }
            else
            {
                AudioManager.Instance.PlayEffect("Wrong");
                AnimationManager.Instance.PlayRemind("You've found this word already.");

                topColor = UITools.GetColorFromStr("#00BAE1");
                bottomColor = UITools.GetColorFromStr("#00FAD0");

                StartCoroutine(ShowTipText(false));
                Global.eventDispatcher.dispatchEvent(new Event("FirstGruidUnDraw", guideAnswerIndex));
            }

            if (alreadyAnswers.Count >= CurrLevelData.answers.Length)
            {
                isFirstPlay = false;
                Global.eventDispatcher.dispatchEvent(new Event("FirstGruidOver", false));
                StartCoroutine(LevelClear());
            }
        }
        else if (System.Array.IndexOf(CurrLevelData.answers, answer) >= 0)
        {

            if (!alreadyAnswers.Contains(answer))
            {
                alreadyAnswers.Add(answer);
                index = System.Array.IndexOf(CurrLevelData.answers, answer);
                var frame = GetWordFrame(answer);
                if (null != frame)
                {
                    frame.gameObject.SetActive(true);
                    frame.ShowWord();
                }

                AudioManager.Instance.PlayEffect("True");
                topColor = UITools.GetColorFromStr("#37DC00");
                bottomColor = UITools.GetColorFromStr("#B7FF00");
                correctTimes++;
                AnimationManager.Instance.PlayCorrectTimes(correctTimes);
                StartCoroutine(ShowTipText(true));
                Global.eventDispatcher.dispatchEvent(new Event("FirstGruidSetParent", answer));
            }
            else
            {
                AudioManager.Instance.PlayEffect("Wrong");
                AnimationManager.Instance.PlayRemind("You've found this word already.");

                topColor = UITools.GetColorFromStr("#00BAE1");
                bottomColor = UITools.GetColorFromStr("#00FAD0");

                StartCoroutine(ShowTipText(false));
                Global.eventDispatcher.dispatchEvent(new Event("FirstGruidUnDraw", guideAnswerIndex));
            }

            if (alreadyAnswers.Count >= CurrLevelData.answers.Length)
            {
                isFirstPlay = false;
                Global.eventDispatcher.dispatchEvent(new Event("FirstGruidOver", false));
                StartCoroutine(LevelClear());
            }
        }
        else
        {
            if (answer.Length > 1)
            {
                topColor = UITools.GetColorFromStr("#E10014");
                bottomColor = UITools.GetColorFromStr("#FF3287");
                AudioManager.Instance.PlayEffect("Wrong");
                StartCoroutine(ShowTipText(false));
            }
            else
            {
                StartCoroutine(ShowTipText(true));
            }

            Global.eventDispatcher.dispatchEvent(new Event("FirstGruidUnDraw", guideAnswerIndex));
        }
        StartCoroutine(SetLine(topColor, bottomColor));
    }

    /// <summary>
    /// The base builds the frames grid, which may hold null cells; normal levels activate every
    /// existing frame at once.
    /// </summary>
    protected override void GenerateFrame()
    {
        base.GenerateFrame();
        for(int row = 0; row < numRow; row ++)
        {
            for(int col = 0; col < numCol; col ++)
            {
                if(null != frames[row][col])
                {
                    frames[row][col].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Stars drop by one for every GetPlayStarToMis() wrong words, using integer division, and
    /// never fall below one: with 3 misses per star, 2 wrong words keep 3 stars and 7 give 3 - 2 =
    /// 1. The result is stored through alterLevel before the one-second wait, and the last level of
    /// a chapter opens the chapter-clear panel instead of the level-clear one.
    /// </summary>
    public override IEnumerator LevelClear()
    {
        WJAnalytics.wjAnalytics(WJAnalytics.FinishPuzzle, CurrLevelData.index);
        int stars = 3 - wrongTime / GameServerConfigInfoManager.Instance.GetPlayStarToMis();
        if (stars < 1)
        {
            stars = 1;
        }
        var newStars = UserInfoManager.Instance.alterLevel(CurrLevelData.index.ToString(), stars);
        yield return new WaitForSeconds(1f);
        if(CurrLevelData.IsLastOneInChapter())
        {
            PanelManager.Instance.PushPanel(new ChapterClearContext(newStars,stars));

        }
        else
        {            
            PanelManager.Instance.PushPanel(new LevelClearContext(newStars,stars));
        }
        
    }

    public override void ClearLevel()
    {
        base.ClearLevel();
        wrongTime = 0;
    }

    /// <summary>
    /// Reveals one more letter of a hint word for tipCost coins. tips holds the words still to
    /// hint, hintWord maps each to the letters revealed so far and hintKeys picks the next word;
    /// the first loop drops words already answered or fully revealed. With tips [AT, CAT] the first
    /// call reveals A, the second C, the third T, which completes AT and records it as found.
    /// </summary>
    public override bool ShowHint()
    {
        for (int i = 0; i < tips.Count; i++)
		{
            if (alreadyAnswers.Contains(tips[i]) || hintWord[tips[i]] >= tips[i].Length)
            {
                hintWord[tips[i]] = tips[i].Length;
                // Removing shifts later words down, so i steps back to recheck the same slot, and
                // hintKeys is lowered by one, not below zero.
                tips.Remove(tips[i]);
                hintKeys--;
                if(hintKeys < 0)
                {
                    hintKeys = 0;
                }
                i--;
            }
		}
        // With nothing left to hint, returns false before any coins are taken.
        if (tips.Count == 0)
        {
            AnimationManager.Instance.PlayRemind("All of them have been prompted.");
            return false;
        }
        // When alterCoin returns false the shop is opened and the call returns false.
        if (UserInfoManager.Instance.alterCoin(-GameServerConfigInfoManager.Instance.serverInfo.tipCost))
        {
            for (int i = 0; i < numRow; i++)
            {
                for (int j = 0; j < numCol; j++)
                {
                    if (frames[i][j] != null && frames[i][j].word == tips[hintKeys])
                    {
                        frames[i][j].letter[hintWord[tips[hintKeys]]].PlayAnimation("Tips");
                        // If the letter just revealed was the word's last one, the word counts as
                        // answered and can clear the level.
                        if (hintWord[tips[hintKeys]] == frames[i][j].word.Length - 1)
                        {
                            alreadyAnswers.Add(frames[i][j].word);
                            var frame = GetWordFrame(frames[i][j].word);
                            if (null != frame)
                            {
                                frame.gameObject.SetActive(true);
                                frame.ShowWord();
                            }
                            if (alreadyAnswers.Count >= CurrLevelData.answers.Length)
                            {
                                StartCoroutine(LevelClear());
                            }
                        }
                        hintWord[tips[hintKeys]]++;
                    }
                }
            }
            // A finished word sends the cycle back to the first tip; otherwise it moves to the
            // next word, wrapping past the end.
            if (hintWord[tips[hintKeys]] >= tips[hintKeys].Length)
            {
                hintKeys = 0;
            }
            else
            {
                hintKeys++;
            }
            if (hintKeys >= tips.Count)
            {
                hintKeys = 0;
            }
            
            return true;
        }
        else
        {
            PanelHome.Instance.OnClickShop();
            AnimationManager.Instance.PlayRemind("There are not enough gold coins.");
            return false;
        }
    }

    public override void ShowButterfly(WordFrame frame)
    {
        
    }

    /// <summary>
    /// Pays ButterCount times 7 coins, so 3 give 21, then plays the coin animation and hides
    /// butterTarget; returns false when ButterCount is zero or less.
    /// </summary>
    public override bool GetButterCount()
    {
        if (ButterCount > 0)
        {
            UserInfoManager.Instance.alterCoin(ButterCount*7);
            AnimationManager.Instance.PlayAddCoin(AnimationManager.Instance.butterTarget, ButterCount, 0, false);
            AnimationManager.Instance.butterTarget.gameObject.SetActive(false);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Shows the button tips on the level with index 2 only while the PlayerPrefs flag is unset,
    /// then sets it. Levels with index 1 or lower turn on isFirstPlay, push the first-guide panel
    /// and restart the guide at the first answer; higher levels leave isFirstPlay as it was.
    /// </summary>
    public void FirstGuide()
    {
        int isFirstButtonTips = PlayerPrefs.GetInt(IsFirstButtonTipsKey, 0);
        if (isFirstButtonTips < 1 && CurrLevelData.index == 2)
        {
            AnimationManager.Instance.ShowFirstGuideTips(FirstGuideType.ButtonClickTips,PanelHome.Instance.levelButton.gameObject, PanelHome.Instance.shopButton.gameObject, PanelPuzzle.Instance.hintButton.gameObject);
            PlayerPrefs.SetInt(IsFirstButtonTipsKey, 1);
        }
        if (CurrLevelData.index <= 1)
        {
            isFirstPlay = CurrLevelData.index <= 1 ? true : false;
            if (isFirstPlay)
            {
                PanelManager.Instance.PushPanel(new FirstGuideContext());
                guideAnswerIndex = 0;
            }
            else
            {
                return;
            }
        }
    }
}
