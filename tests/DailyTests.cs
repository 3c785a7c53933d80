/*
 * Checks the daily challenge and the sign-in reward in two ways. DailyTests asks a GameSession's
 * local server for today's stages, builds scripts of taps, swipes, waits and screen dumps from
 * their words, plays them, and checks the dumps by their order in the output. DailyRuleTests runs
 * in the "InProcess" collection: its constructor builds a bare scene and registers panels, and its
 * tests call the game classes directly. Those tests advance time with Host.Step, which lets waits
 * and animations finish before the next assertion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The daily challenge and the 7-day sign-in reward, the way a user meets them.
public class DailyTests
{
    /// <summary>
    /// Points per word length, used to work out how many swipes reach a stage's pass score. For
    /// example, a 4-letter word is worth 20 and a 6-letter word 40.
    /// </summary>
    static readonly Dictionary<int, int> Score = new Dictionary<int, int> { { 2, 5 }, { 3, 10 }, { 4, 20 }, { 5, 30 }, { 6, 40 }, { 7, 50 }, { 8, 60 } };

    /// <summary>
    /// Reads the coin count from a screen dump, taken from the line right after "button:
    /// buttonNoADS". For example, "button: buttonNoADS\n  text: 120" gives 120. ElementAt throws if
    /// the button is not on the screen.
    /// </summary>
    static int Coins(string screen)
    {
        string line = screen.Split('\n').SkipWhile(l => l.Trim() != "button: buttonNoADS").ElementAt(1);
        return int.Parse(line.Trim().Substring("text: ".Length));
    }

    [Fact]
    public void TheUnlockLevelOpensTodaysStagesWhichPayAndStarTheCalendar()
    {
        using (var s = new GameSession())
        {
            // Today's first stage, as the server hands it out.
            var client = new HttpClient(new HttpClientHandler { UseProxy = false });
            // The proxy is turned off so the request goes straight to the session's server on
            // localhost.
            JsonElement stages = JsonDocument.Parse(client.GetStringAsync("http://localhost:" + s.Port + "/admin/today/challenge").Result)
                .RootElement.GetProperty("data").GetProperty("words");
            JsonElement stage = stages[0];
            // Words and bonus words together, longest first, so the last entry is one of the
            // shortest. That word is swiped alone so that screens[3] shows its score.
            List<string> words = stage.GetProperty("words").EnumerateArray().Concat(stage.GetProperty("bonus_words").EnumerateArray())
                .Select(w => w.GetString()).OrderByDescending(w => w.Length).ToList();
            string first = words.Last();
            var swipes = new List<string>();
            // Starts from the points of the shortest word and adds the longest words until 20 is
            // reached. For example, if the shortest word has 2 letters (5 points) and the longest
            // has 4 letters (20 points), the total goes from 5 to 25 after one swipe. The body
            // reads words[i] before the increment moves i on.
            for (int score = Score[first.Length], i = 0; score < 20; score += Score[words[i++].Length])
            {
                swipes.Add("swipe " + words[i]);
            }

            // Each "screen" command dumps one screen, in order. Screen 0 comes after dailyButton
            // while the mode is still locked; screen 1 after going home; screen 2 after buttonGo;
            // screen 3 after the shortest word is swiped; screen 4 on the clear panel; screen 5
            // after continue; screen 6 on the calendar.
            var commands = new List<string> { "wait 3", "tap buttonYes", "wait 2", "tap dailyButton", "screen", "tap startButton", "wait 2" };
            // Four regular levels, each swiped with its listed words and then continued. After
            // them, screens[1] shows PanelUnLock.
            foreach (string[] level in new[] { new[] { "AT", "CAT", "ACT" }, new[] { "GO", "DOG", "GOD" }, new[] { "AT", "EAT", "TEA", "ATE" }, new[] { "RAT", "ART", "STAR", "RATS" } })
            {
                commands.AddRange(level.Select(w => "swipe " + w));
                commands.AddRange(new[] { "wait 3", "tap continueButton", "wait 4" });
            }
            commands.AddRange(new[] { "tap settingsButtonRed", "wait 1", "tap buttonHome", "wait 2", "screen", "tap buttonGo", "wait 2", "screen",
                "tap buttonClose", "wait 1", "swipe " + first, "screen" });
            commands.AddRange(swipes);
            commands.AddRange(new[] { "wait 3", "screen", "tap continueButton", "wait 4", "screen", "tap dailyLevelButton", "wait 2", "screen" });
            string output = s.Play(commands.ToArray());
            var screens = GameSession.Screens(output);
            Assert.Contains("Beat Level 5 to unlock Daily Challenge!", screens[0]);
            Assert.Contains("PanelUnLock", screens[1]);
            // The first daily play shows the help over the score tips of stage 1 (words of 2 letters and more).
            Assert.Contains("PanelDailyHelp", screens[2]);
            Assert.Contains("text: Swipe any 2-4 letters to build words   and get points!", screens[2]);
            Assert.Contains("text: 0/20", screens[2]);
            Assert.Contains("text: " + Score[first.Length] + "/20", screens[3]);
            // Cleared: stage 1 pays 10 coins, the next stage (3 letters and more, 40 points) starts.
            Assert.Contains("PanelDailyClear", screens[4]);
            Assert.Contains("text: Coins Reward + 10", screens[4]);
            Assert.Contains("text: 2/5", screens[4]);
            // The clear panel still shows the coins from before the reward; the next stage's
            // screen shows 10 more.
            Assert.Equal(Coins(screens[4]) + 10, Coins(screens[5]));
            Assert.Contains("text: 0/40", screens[5]);
            Assert.Contains("Swipe any 3-5 letters", screens[5]);
            // Stage 1 is worth one star on today's calendar day.
            Assert.Contains("PanelDaily\n", screens[6]);
            Assert.Contains("image: starSprites0", screens[6]);
            Assert.DoesNotContain("Exception", output);
            // The stage stars the server took are no longer kept to send.
            Assert.DoesNotContain(UserInfoManager.CacheDailyPreKey, File.ReadAllText(Path.Combine(s.DataPath, "PlayerPrefs.json")));

            // After a restart the challenge goes on at stage 2.
            string again = s.Play("wait 3", "tap dailyButton", "wait 2", "screen");
            // The session's data carries over, so a new Play opens at the stage after the cleared
            // one and does not show the help again.
            Assert.Contains("text: 2/5", GameSession.Screens(again)[0]);
            Assert.Contains("text: 0/40", GameSession.Screens(again)[0]);
            Assert.DoesNotContain("PanelDailyHelp", again);
            Assert.DoesNotContain("Exception", again);

            // Stages 2 to 5 played with their longest words (40 to 100 points, 3 and 4 letters and more) end on the finish
            // panel. Stage 2's clear and the finish panel each open the shop once when it is tapped twice while the reward
            // plays; closed, the first leaves stage 3 to play.
            var finish = new List<string> { "wait 3", "tap dailyButton", "wait 2" };
            // Pass score and shortest counted word length for stages 2 to 5, by index.
            int[] pass = { 40, 60, 80, 100 }, shortest = { 3, 3, 4, 4 };
            for (int i = 0; i < 4; i++)
            {
                JsonElement next = stages[i + 1];
                List<string> longest = next.GetProperty("words").EnumerateArray().Concat(next.GetProperty("bonus_words").EnumerateArray())
                    .Select(w => w.GetString()).Where(w => w.Length >= shortest[i]).OrderByDescending(w => w.Length).ToList();
                // Longest words first until the pass score is reached. For example, stage 2 needs
                // 40: with 5-letter words (30 points each), the total goes 30, then 60, so two
                // swipes.
                for (int score = 0, k = 0; score < pass[i]; score += Score[longest[k++].Length])
                {
                    finish.Add("swipe " + longest[k]);
                }
                // Stage 2 taps the shop twice while the reward plays, then closes it. Stages 3 and
                // 4 just continue. Stage 5 dumps the finish panel first, which is why
                // Screens(finished)[0] is PanelDailyFinish.
                finish.AddRange(i == 0 ? new[] { "wait 3", "tap shopButton", "tap shopButton", "wait 4", "tap buttonClose", "wait 1" }
                    : i < 3 ? new[] { "wait 3", "tap continueButton", "wait 4" }
                    : new[] { "wait 3", "screen", "tap shopButton", "tap shopButton", "wait 4" });
            }
            string finished = s.Play(finish.ToArray());
            Assert.Contains("PanelDailyFinish", GameSession.Screens(finished)[0]);
            // Two ClickShop events for the two double taps show that the second tap of each pair
            // opened no second shop.
            Assert.Equal(2, finished.Split('\n').Count(line => line.StartsWith("Analytics event: ClickShop")));
            Assert.DoesNotContain("Exception", finished);
        }
    }
}

// The daily rules through the game's classes, on a bare scene.
[Collection("InProcess")]
public class DailyRuleTests
{
    /// <summary>
    /// xUnit runs this constructor before each test. The Find and Instance checks keep a later test
    /// from building a second canvas, GameBase or AnimationManager.
    /// </summary>
    public DailyRuleTests()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "daily-rules"));
        if (GameObject.Find("CanvasRoot") == null)
        {
            var canvas = new GameObject("CanvasRoot");
            foreach (string layer in new[] { "Main", "Pop", "Loading", "Tips" })
            {
                new GameObject(layer).transform.SetParent(canvas.transform, false);
            }
        }
        if (GameBase.Instance == null)
        {
            // Inactive once awake: its requests do not start.
            new GameObject("GameBase").AddComponent<GameBase>().gameObject.SetActive(false);
        }
        if (AnimationManager.Instance == null)
        {
            var animation = new GameObject("AnimationManager");
            animation.SetActive(false);
            // AddComponent on an inactive object holds back Awake until SetActive(true), so
            // maskPanel is already set when Awake runs.
            animation.AddComponent<AnimationManager>().maskPanel = new GameObject("Mask");
            animation.SetActive(true);
        }
        PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_REWARD);
        // The server config comes from the GameData/serverConfig resource, read as the data field
        // of a response model.
        GameServerConfigInfoManager.Instance.serverInfo = JsonUtility.FromJson<NetResponseModel<GameServerConfigInfoModel>>(
            Resources.Load<TextAsset>("GameData/serverConfig").text).data;
    }

    [Fact]
    public void TheSignInRewardPaysTheServersDayOfTheWeekAndTheLastAmountAfterIt()
    {
        // Cases: alive day 3 shows days 1 to 7 and pays the third amount (20). Alive day 7 pays
        // the seventh amount (50). Alive day 12 shows days 8 to 14, its current item is at index
        // 12 - 8 = 4, and it still pays 50.
        foreach (var day in new[] { (alive: 3, first: 1, coins: 20), (alive: 7, first: 1, coins: 50), (alive: 12, first: 8, coins: 50) })
        {
            UserInfoManager.Instance.userInfo = new UserInfo { coin = 100, alive_days = day.alive, fbid = "fb", properties = new StarInfo[0] };
            // The panel that was on top before, so the test can check that closing the reward
            // brings it back.
            BaseContext before = PanelManager.Instance.PeekOrNull();
            PanelManager.Instance.PushPanel(new DailyRewardContext());
            var panel = PanelRegistry.Instance.Get(Constants.PanelConstants.DAILY_REWARD).GetComponent<PanelDailyReward>();
            // The seven items are the server's week: the days before it are taken, its day is current.
            Assert.Equal(Enumerable.Range(day.first, 7).Select(d => "Day " + d), panel.rewardItems.Select(i => i.textDay.text));
            DailyRewardItem current = panel.rewardItems[day.alive - day.first];
            Assert.True(current.imageCurrent.gameObject.activeSelf);
            Assert.Equal(day.coins.ToString(), current.textCoin.text);
            Assert.Equal(day.alive - day.first, panel.rewardItems.Count(i => i.already.activeSelf));
            current.button.onClick.Invoke();
            // One short step is enough for the coins to be paid.
            Host.Step(0.1f);
            Assert.Equal(100 + day.coins, UserInfoManager.Instance.userInfo.coin);
            // Forty steps of 0.05 s (2 s in all) let the reward panel close before the top panel
            // is compared.
            for (int i = 0; i < 40; i++)
            {
                Host.Step(0.05f);
            }
            Assert.Same(before, PanelManager.Instance.PeekOrNull());
        }
    }

    /// <summary>Today's stage index (0-based) played with these words, as the daily mode starts it.</summary>
    static DailyLevelController Play(int stage, string[] answers, string[] bonus)
    {
        // The Grid-tagged object marks that the play scene exists, so the camera, grid, line
        // drawer and daily panels are made only once.
        if (GameObject.FindWithTag("Grid") == null)
        {
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var letters = new GameObject("LetterPanel");
            letters.AddComponent<TweenMove>();
            var grid = new GameObject("Grid") { tag = "Grid" };
            grid.transform.SetParent(letters.transform, false);
            grid.AddComponent<WordGrid>();
            new GameObject("TableLineParent").transform.SetParent(new GameObject("AnswerDisplay").transform, false);
            new GameObject("LineDrawer").AddComponent<LineRenderer>().gameObject.AddComponent<LineDrawer>();
            PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_SCORE_TIPS);
            PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_CLEAR);
            PanelRegistry.Instance.Register(Constants.PanelConstants.DAILY_FINISH);
        }
        PlayerPrefs.SetInt("isFirstPlay", 1);
        // All five stages share the same model, so only the stage index changes the rules: its
        // pass score and its shortest counted word.
        var model = new DCLevelModel { letters = new[] { "S", "T", "O", "N", "E" }, words = answers, bonus_words = bonus };
        DailyChallengeManager.Instance.DailyInfo = new NetResponseModel<DailyChallengeData>
        {
            data = new DailyChallengeData { date = "2024-3-5", words = new[] { model, model, model, model, model } }
        };
        DailyChallengeManager.Instance.CurrentIndex = stage;
        UserInfoManager.Instance.userInfo = new UserInfo { coin = 100, level = 5, properties = new StarInfo[0] };
        // The puzzle prefab supplies the tips text, layout and target slider that InitData hands
        // to the controller.
        var puzzle = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Panel/PanelPuzzle")).GetComponent<PanelPuzzle>();
        var c = new GameObject("Daily").AddComponent<DailyLevelController>();
        c.InitData(GameType.Daily, puzzle.tipsText, puzzle.layoutRect, puzzle.sliderDailyTarget);
        c.InitLevel(LevelHelper.GetDCLevelData(model));
        return c;
    }

    /// <summary>
    /// Scores a word, then steps 120 frames at 1/30 s (4 s of game time) so the bar and any clear
    /// that follows can finish.
    /// </summary>
    static void Swipe(DailyLevelController c, string word)
    {
        c.Validate(word);
        for (int i = 0; i < 120; i++)
        {
            Host.Step(1 / 30f);
        }
    }

    [Fact]
    public void StagesDropShortWordsScoreByLengthAndClearAtThePassScore()
    {
        // Stage 4: words of 4 letters and more, 80 points to pass.
        DailyLevelController c = Play(3, new[] { "ONE", "NOTE", "STONE" }, new[] { "TEN", "TONES", "NOTES" });
        // Stage 4 counts only words of 4 letters or more, so ONE and TEN are dropped from the
        // answers. The list is sorted before the comparison.
        Assert.Equal(new[] { "NOTE", "NOTES", "STONE", "TONES" }, c.CurrLevelData.answers.OrderBy(w => w));
        Swipe(c, "ONE");
        // ONE has only 3 letters and scores nothing here, so the bar stays at 0.
        Assert.Equal("0/80", c.sliderDailyTarget.context.text);
        // A word scored while the bar still moves counts in full.
        c.Validate("NOTE");
        Swipe(c, "STONE");
        // NOTE (20) and STONE (30) make 50, so NOTE counted even though it was scored with no
        // frames stepped.
        Assert.Equal(50, Math.Round(c.sliderDailyTarget.slider.value));
        Swipe(c, "STONE");
        // Swiping STONE a second time adds nothing.
        Assert.Equal(50, Math.Round(c.sliderDailyTarget.slider.value));
        Assert.False(c.sliderDailyTarget.IsFinish());
        // A word found during the clear's one-second wait clears the stage no second time.
        c.Validate("TONES");
        // TONES brings the total to 80 and clears the stage. NOTES, scored during the wait, moves
        // CurrentIndex only once, from 3 to 4.
        Swipe(c, "NOTES");
        Assert.True(c.sliderDailyTarget.IsFinish());
        Assert.Equal(4, DailyChallengeManager.Instance.CurrentIndex);
    }

    [Fact]
    public void StagesOneThreeAndFiveGiveOneTwoAndThreeStars()
    {
        // Stars expected for each stage index: 1 at stage 0, 2 at stage 2, 3 at stage 4, none at
        // the others.
        int[] stars = { 1, 0, 2, 0, 3 };
        for (int stage = 0; stage < 5; stage++)
        {
            DailyLevelController c = Play(stage, new[] { "ONE", "NOTE" }, new string[0]);
            // A different day for each stage, so each star is stored under its own date key, which
            // the assertion reads back.
            DailyChallengeManager.Instance.now = new DateTime(2024, 3, stage + 1);
            // MoveNext runs the LevelClear coroutine only up to its first yield, with no frames
            // stepped, so the star must already be recorded by that point.
            c.LevelClear().MoveNext();
            Assert.Equal(stars[stage], UserInfoManager.Instance.userInfo.getStar(StarInfo.DC, "2024-3-" + (stage + 1)));
        }
    }
}
