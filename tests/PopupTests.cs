/*
 * Tests settings, the update prompt and its reward, the promotion, reminders and quitting. The
 * end-to-end tests run the example through GameSession, and some edit its saved PlayerPrefs.json
 * between runs. The in-process tests build a bare canvas, an inactive GameBase and the home panel
 * once, then run home's pop-up coroutine step by step and check which panel it pushes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Settings, the update prompt and reward, the promotion, notifications and quit, the way a user meets them.
public class PopupTests
{
    /// <summary>The items of one panel (or tip) of a printed screen.</summary>
    static string Part(string screen, string name)
    {
        // Takes the lines after the one equal to name, up to the first line not indented by two
        // spaces. If no line equals name, SkipWhile consumes everything and the result is empty.
        return string.Join("\n", screen.Split('\n').SkipWhile(l => l != name).Skip(1).TakeWhile(l => l.StartsWith("  ")));
    }

    [Fact]
    public void SoundTogglesAreKeptAfterARestart()
    {
        using (var s = new GameSession())
        {
            string first = s.Play("wait 3", "tap buttonYes", "wait 1", "tap settingsButton", "wait 1", "screen",
                "tap ToggleSound", "tap ToggleMusic", "tap buttonHome", "wait 1", "screen");
            var screens = GameSession.Screens(first);
            Assert.Contains("toggle: ToggleMusic on", screens[0]);
            Assert.Contains("image: spritesAudio0", screens[0]);
            Assert.DoesNotContain("PanelSetting", screens[1]);

            // A second run uses the same DataPath, so the saved toggles must be read back as off.
            string second = s.Play("wait 3", "tap settingsButton", "wait 1", "screen");
            string again = GameSession.Screens(second)[0];
            Assert.Contains("toggle: ToggleMusic off", again);
            Assert.Contains("toggle: ToggleSound off", again);
            Assert.Contains("image: spritesAudio6", again);
            Assert.Contains("image: spritesAudio2", again);
            Assert.DoesNotContain("Exception", first + second);
        }
    }

    [Fact]
    public void ANewerServerVersionAsksForTheUpdate()
    {
        using (var s = new GameSession("--APP_V 2.0"))
        {
            string output = s.Play("wait 3", "screen", "tap buttonUpdate");
            string screen = GameSession.Screens(output)[0];
            Assert.Contains("PanelUpdate", screen);
            Assert.Contains("text: +100", screen);
            // A major update cannot be put off.
            Assert.DoesNotContain("buttonCanel", screen);
            // buttonUpdate is tapped after the screen command, and the game prints the link it
            // opens.
            Assert.Contains("OpenURL: https://play.google.com/", output);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void TheFirstStartAfterAnUpdatePaysItsRewardOnce()
    {
        using (var s = new GameSession())
        {
            // On the first run the stored LastAppVersion already matches this release, so no
            // reward message appears.
            string first = s.Play("wait 3", "screen");
            Assert.DoesNotContain("Update Success!", first);

            // The player last ran an older release.
            string prefs = Path.Combine(s.DataPath, "PlayerPrefs.json");
            // The Replace depends on the exact JSON spacing `"LastAppVersion": "…"`. If nothing
            // matches, the file is left unchanged and the assertions below fail.
            File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\"LastAppVersion\": \"" + GlobalConfig.APP_V + "\"", "\"LastAppVersion\": \"1.1\""));
            string second = s.Play("wait 3", "screen", "tap buttonYes", "wait 3", "screen");
            var screens = GameSession.Screens(second);
            Assert.Contains("text: Update Success!", screens[0]);
            Assert.Contains("text: 100", screens[0]);
            Assert.DoesNotContain("PanelMessage", screens[1]);
            Assert.Contains("text: 200", screens[1]);

            // A third start shows nothing, because the reward run stored the current version
            // again.
            string third = s.Play("wait 3", "screen");
            Assert.DoesNotContain("Update Success!", third);
            Assert.DoesNotContain("Exception", first + second + third);

            // Versions compare part by part: 1.1.9 is older than this release.
            File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("\"LastAppVersion\": \"" + GlobalConfig.APP_V + "\"", "\"LastAppVersion\": \"1.1.9\""));
            Assert.Contains("text: Update Success!", s.Play("wait 3", "screen"));
        }
    }

    [Fact]
    public void PausingSchedulesTheRemindersAndResumingCancelsThem()
    {
        using (var s = new GameSession())
        {
            string output = s.Play("wait 3", "pause", "resume", "tap buttonYes", "wait 1", "tap settingsButton", "wait 1",
                "tap ToggleNotif", "pause");
            // The game echoes each command it reads, so splitting on the echoed resume separates
            // what the first pause printed from what came after.
            string[] parts = output.Split("> resume");
            // The reminder names the longest answer of the level after the player's (level 2: GOD).
            Assert.Contains("Notification scheduled: #1 in 06:00:00: Word Joy - The 'GOD' word is in the oven tray!", parts[0]);
            // Reminder #3 is scheduled on the first pause along with #1.
            Assert.Contains("Notification scheduled: #3", parts[0]);
            // The daily reminder waits for the daily challenge to unlock.
            Assert.DoesNotContain("Notification scheduled: #2", parts[0]);
            // After resume, #3 is cancelled, and with ToggleNotif turned off the last pause
            // schedules nothing.
            Assert.Contains("Notification cancelled: #3", parts[1]);
            // With reminders turned off, pausing only cancels.
            Assert.DoesNotContain("Notification scheduled", parts[1]);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void TheBackKeyOnHomeAsksBeforeQuitting()
    {
        using (var s = new GameSession())
        {
            // Back opens the quit prompt, and No closes it. Back again followed by Yes quits
            // before the last screen command is read.
            string output = s.Play("wait 3", "tap buttonYes", "wait 1", "back", "wait 1", "screen", "tap buttonNo", "wait 1", "screen",
                "back", "wait 1", "tap buttonYes", "screen");
            var screens = GameSession.Screens(output);
            Assert.Contains("text: Do you really want to quit?", screens[0]);
            Assert.DoesNotContain("PanelInfo", screens[1]);
            // Yes quits: the last screen command is never read.
            Assert.Equal(2, screens.Count);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void TheServerSettingOffersThePromotionWithItsPicture()
    {
        // Promotion_1 has five semicolon-separated fields, with the picture's address fourth from
        // the end and a date range that contains today.
        using (var s = new GameSession("--Promotion_1 \"sale;http://pictures.example/sale.png;melrovan_noads;2000-1-1;2099-12-31\""))
        {
            string output = s.Play("wait 3", "screen");
            // Only PanelPromotion's own items are searched, and the picture shows under its file
            // name.
            Assert.Contains("image: sale.png", Part(GameSession.Screens(output)[0], "PanelPromotion"));
            Assert.DoesNotContain("Exception", output);
        }
    }
}

// Home's pop-up queue and the promotion window, in-process on a bare canvas.
[Collection("InProcess")]
public class PopupRuleTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so the static field lets the constructor build the
    /// scene once and skip it on later tests.
    /// </summary>
    static PanelHome home;

    public PopupRuleTests()
    {
        if (home != null)
        {
            return;
        }
        // An existing CanvasRoot is reused; otherwise a new one gets the four layer children Main,
        // Pop, Loading and Tips.
        if (GameObject.Find("CanvasRoot") == null)
        {
            var canvas = new GameObject("CanvasRoot");
            foreach (string layer in new[] { "Main", "Pop", "Loading", "Tips" })
            {
                new GameObject(layer).transform.SetParent(canvas.transform, false);
            }
        }
        // An inactive GameBase starts no boot and no downloads.
        var gameBase = new GameObject("GameBase");
        gameBase.SetActive(false);
        // A component added to an inactive object does not get Awake, so the instance is assigned
        // here by hand.
        GameBase.Instance = gameBase.AddComponent<GameBase>();
        var animation = new GameObject("AnimationManager");
        // The manager is kept inactive until maskPanel is set, so its Awake, which runs on
        // activation, already finds the mask.
        animation.SetActive(false);
        animation.AddComponent<AnimationManager>().maskPanel = new GameObject("Mask");
        animation.SetActive(true);
        foreach (UIType type in new[] { Constants.PanelConstants.PROMOTION, Constants.PanelConstants.UPDATE,
            Constants.PanelConstants.DAILY_REWARD, Constants.PanelConstants.UNLOCK, Constants.PanelConstants.NEW_CHALLENGE })
        {
            PanelRegistry.Instance.Register(type);
        }
        // Server settings come from the bundled serverConfig JSON; each test then overrides the
        // fields it needs.
        GameServerConfigInfoManager.Instance.serverInfo = JsonUtility.FromJson<NetResponseModel<GameServerConfigInfoModel>>(
            Resources.Load<TextAsset>("GameData/serverConfig").text).data;
        home = ResourceManager.Instance.GetObject("Panel/PanelHome").GetComponent<PanelHome>();
    }

    /// <summary>
    /// The date prefix gives a new counter each day, and the counter counts that day's promotion
    /// showings.
    /// </summary>
    static string PromotionKey { get { return DateTime.Now.ToShortDateString() + "Promotion_1"; } }

    /// <summary>One pass of home's pop-up queue; returns the panel it pushed, closed again.</summary>
    static BaseContext ShowTips()
    {
        // Runs one pass of the coroutine to completion and compares the top panel before and
        // after. If it is unchanged, nothing was pushed and null is returned. Otherwise the new
        // panel is popped, so the next pass starts from the same stack.
        BaseContext before = PanelManager.Instance.PeekOrNull();
        var tips = home.ShowTipsPanel();
        while (tips.MoveNext())
        {
        }
        BaseContext top = PanelManager.Instance.PeekOrNull();
        if (top == before)
        {
            return null;
        }
        PanelManager.Instance.PopPanel();
        return top;
    }

    static void SetPromotion(int startDays, int endDays)
    {
        // Dates are days relative to today in the current culture's short date format, so (-1, 1)
        // means from yesterday to tomorrow.
        GameServerConfigInfoManager.Instance.serverInfo.Promotion_1 = "sale;http://localhost/promotion.png;melrovan_noads;"
            + DateTime.Now.AddDays(startDays).ToShortDateString() + ";" + DateTime.Now.AddDays(endDays).ToShortDateString();
    }

    [Fact]
    public void HomeShowsOnePopupAVisitInItsOrder()
    {
        // Clearing these keys makes every once-a-day or once-only pop-up due again.
        foreach (string key in new[] { PanelHome.DailyUnLockKey, PanelHome.DailyRewardDateKey, PanelHome.DailyChallengeDateKey,
            PanelHome.IsTipsFirstLoginKey, PanelHome.IsTipsNoADSKey, PromotionKey })
        {
            PlayerPrefs.DeleteKey(key);
        }
        GameServerConfigInfoModel info = GameServerConfigInfoManager.Instance.serverInfo;
        UserInfoManager.Instance.userInfo = new UserInfo { level = 6 };
        SetPromotion(-1, 1);
        info.APP_V = "2.0";

        // With both due, the promotion comes before the update.
        Assert.IsType<PromotionContext>(ShowTips());
        // The string "null" turns the promotion off, so the update prompt shows next.
        info.Promotion_1 = "null";
        Assert.True(Assert.IsType<UpdateContext>(ShowTips()).isMustUpdate);
        info.APP_V = "1.3";
        Assert.False(Assert.IsType<UpdateContext>(ShowTips()).isMustUpdate);
        // Versions compare part by part; a one-part version is a major one.
        info.APP_V = "1.10";
        // Compared part by part, 1.10 means minor 10, not the decimal 1.1.
        Assert.False(Assert.IsType<UpdateContext>(ShowTips()).isMustUpdate);
        info.APP_V = "1.2.1";
        Assert.False(Assert.IsType<UpdateContext>(ShowTips()).isMustUpdate);
        info.APP_V = "2";
        Assert.True(Assert.IsType<UpdateContext>(ShowTips()).isMustUpdate);
        // With the server's version equal to the app's, the update stops showing, and daily
        // reward, unlock and new challenge follow in that order.
        info.APP_V = GlobalConfig.APP_V;
        Assert.IsType<DailyRewardContext>(ShowTips());
        Assert.IsType<UnLockContext>(ShowTips());
        Assert.IsType<NewChallengeContext>(ShowTips());

        // Then the two tips, each once: they lift their button into the tips layer.
        Assert.Null(ShowTips());
        // The tip has moved fbButton under a holder named parent0.
        Assert.Equal("parent0", home.fbButton.transform.parent.name);
        Assert.Null(ShowTips());
        Assert.Equal("parent0", home.centerButton.transform.parent.name);
        // centerButton's holder sits three levels inside the tips layer.
        Assert.Same(PanelManager.Instance.TipsRoot, home.centerButton.transform.parent.parent.parent.parent);
        Assert.Null(ShowTips());
    }

    [Fact]
    public void ThePromotionShowsInItsDatesAtMostFiveTimesADay()
    {
        // Version 2.0 keeps the update prompt due, so it appears whenever the promotion does not.
        GameServerConfigInfoManager.Instance.serverInfo.APP_V = "2.0";
        PlayerPrefs.DeleteKey(PromotionKey);
        // Starting tomorrow and ending yesterday are both outside the promotion's dates.
        SetPromotion(1, 3);
        Assert.IsType<UpdateContext>(ShowTips());
        SetPromotion(-3, -1);
        Assert.IsType<UpdateContext>(ShowTips());

        // Within its dates the promotion shows five times, raising the day's count from 1 to 5.
        // The sixth pass falls through to the update.
        SetPromotion(0, 1);
        for (int i = 1; i <= 5; i++)
        {
            Assert.IsType<PromotionContext>(ShowTips());
            Assert.Equal(i, PlayerPrefs.GetInt(PromotionKey, 0));
        }
        Assert.IsType<UpdateContext>(ShowTips());
    }
}
