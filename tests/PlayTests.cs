using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    static bool Shows(string screen, string line)
    {
        return screen.Split('\n').Any(l => l.TrimEnd() == line);
    }

    [Fact]
    public void PlaysLevelOneFromHomeToLevelTwoAndTheServerKeepsIt()
    {
        using (var s = new GameSession())
        {
            string output = s.Play("wait 3", "tap buttonYes", "wait 2", "tap startButton", "wait 2", "screen",
                "swipe AT", "wait 1", "swipe CAT", "wait 1", "swipe ACT", "wait 3", "screen",
                "tap continueButton", "wait 4", "screen");
            var screens = GameSession.Screens(output);
            // The first-play guide shows the word to draw.
            Assert.Contains("PanelFirstGuide", screens[0]);
            Assert.Contains("AT</color>", screens[0]);
            // Three frames filled, 3 stars: 5 coins a star on tap.
            Assert.Contains("PanelLevelClear", screens[1]);
            Assert.Contains("text: Coins Reward + 15", screens[1]);
            Assert.Equal(8, screens[1].Split("PanelLevelClear")[0].Split('\n').Count(l => l.StartsWith("  image: ") && l.Trim().Length == 8));
            // Continue plays level 2 (D O G) with the reward paid: 110 + 15.
            Assert.DoesNotContain("PanelLevelClear", screens[2]);
            Assert.Contains("letter: D", screens[2]);
            Assert.True(Shows(screens[2], "  text: 125"));
            Assert.DoesNotContain("Exception", output);
            // The stars the server took are no longer kept to send.
            Assert.DoesNotContain(UserInfoManager.CacheLevelPreKey, File.ReadAllText(Path.Combine(s.DataPath, "PlayerPrefs.json")));

            // A restart finds level 2 and the coins on the server; Home goes back to the home screen.
            string again = s.Play("wait 3", "tap startButton", "wait 2", "screen", "tap homeButton", "wait 2", "screen");
            Assert.Contains("letter: D", GameSession.Screens(again)[0]);
            Assert.True(Shows(GameSession.Screens(again)[0], "  text: 125"));
            Assert.DoesNotContain("PanelPuzzle", GameSession.Screens(again)[1]);
            Assert.DoesNotContain("Exception", again);
        }
    }

    [Fact]
    public void WordsHintShuffleAndTooFewCoinsOnLevelTwo()
    {
        using (var s = new GameSession())
        {
            s.Play("wait 3", "tap buttonYes", "wait 2", "tap startButton", "wait 2", "swipe AT", "wait 1", "swipe CAT",
                "wait 1", "swipe ACT", "wait 3", "tap continueButton", "wait 4");
            // Level 2: the bonus word DO pays 1 once and says so the second time, OD is a mistake, G is ignored.
            string output = s.Play("wait 3", "tap startButton", "wait 2", "swipe DO", "wait 1", "swipe DO", "screen", "wait 1",
                "swipe OD", "wait 1", "swipe G", "wait 1",
                "tap shufffleButton", "wait 1", "tap hintButton", "wait 1", "screen",
                "tap hintButton", "wait 1", "tap hintButton", "wait 1", "tap hintButton", "wait 1", "tap hintButton", "wait 1",
                "tap hintButton", "wait 1", "tap hintButton", "wait 2", "screen", "tap buttonClose", "wait 1",
                "tap settingsButtonRed", "wait 1", "screen", "tap buttonClose", "wait 1", "screen",
                "tap settingsButtonRed", "wait 1", "tap buttonHome", "wait 2", "screen");
            var screens = GameSession.Screens(output);
            Assert.True(Shows(screens[0], "  text: 126"));
            Assert.Contains("You've found this word already.", screens[0]);
            // The hint costs 20 and shows G, the first letter of the first word.
            Assert.True(Shows(screens[1], "  text: 106"));
            Assert.Equal(1, screens[1].Split("PanelPuzzle")[1].Split('\n').Count(l => l.StartsWith("  image: ") && l.Trim().Length == 8));
            // Five more hints leave 6 coins; the last one opens the shop.
            Assert.True(Shows(screens[2], "  text: 6"));
            Assert.Contains("There are not enough gold coins.", screens[2]);
            Assert.Contains("PanelShop", screens[2]);
            // The shop and then settings close back to the level with its hinted letters; settings' Home button
            // goes back to the home screen.
            Assert.Contains("PanelSetting", screens[3]);
            Assert.DoesNotContain("PanelShop", screens[3]);
            Assert.DoesNotContain("PanelSetting", screens[4]);
            Assert.Contains("PanelPuzzle\n  image: G\n", screens[4]);
            Assert.DoesNotContain("PanelPuzzle", screens[5]);
            Assert.Contains("PanelHome", screens[5]);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void TheShopTappedTwiceOnALevelOrChapterClearOpensOnceOverTheNextLevel()
    {
        using (var s = new GameSession())
        {
            // Levels 1 to 4: the first ends on the level clear, the fourth on chapter 1's clear. Their shop, tapped twice
            // while the reward plays, opens once: closed, it leaves the next level to play.
            string[] shopTwice = { "wait 3", "tap shopButton", "tap shopButton", "wait 4", "tap buttonClose", "wait 1" };
            string[] next = { "wait 3", "tap continueButton", "wait 4" };
            string output = s.Play(new[] { "wait 3", "tap buttonYes", "wait 2", "tap startButton", "wait 2", "swipe AT", "swipe CAT", "swipe ACT" }
                .Concat(shopTwice).Concat(new[] { "swipe GO", "wait 1", "screen", "swipe DOG", "swipe GOD" })
                .Concat(next).Concat(new[] { "swipe AT", "swipe EAT", "swipe TEA", "swipe ATE" })
                .Concat(next).Concat(new[] { "swipe RAT", "swipe ART", "swipe STAR", "swipe RATS" })
                .Concat(shopTwice).Concat(new[] { "swipe OH", "wait 1", "screen" }).ToArray());
            var screens = GameSession.Screens(output);
            Assert.Contains("PanelPuzzle\n  image: G\n  image: O\n", screens[0]);
            Assert.Contains("PanelPuzzle\n  image: O\n  image: H\n", screens[1]);
            Assert.DoesNotContain("PanelShop", screens[1]);
            Assert.DoesNotContain("Exception", output);
        }
    }
}

[Collection("InProcess")]
public class PlayRuleTests
{
    class Controller : NormalLevelController
    {
        public void Misses(int n) { wrongTime = n; }
        public void Frames() { GenerateFrame(); }
    }

    static Controller Make(int index, params string[] answers)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "play-rules"));
        if (GameBase.Instance == null)
        {
            // Inactive once awake: its requests do not start.
            new GameObject("GameBase").AddComponent<GameBase>().gameObject.SetActive(false);
        }
        GameServerConfigInfoManager.Instance.serverInfo.Play_StarToMis = 3;
        GameServerConfigInfoManager.Instance.serverInfo.tipCost = 20;
        UserInfoManager.Instance.userInfo = new UserInfo { coin = 1000, level = 1, properties = new StarInfo[0] };
        var c = new GameObject("Level").AddComponent<Controller>();
        c.CurrLevelData = new LevelData(index, "l" + index, new[] { "G", "O", "D" }, answers, new string[0]);
        return c;
    }

    [Fact]
    public void StarsAreThreeLessOneForEachBlockOfMistakesAtLeastOne()
    {
        var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Panel/PanelPuzzle")).GetComponent<PanelPuzzle>();
        int[] misses = { 0, 2, 3, 5, 6, 9, 20 };
        int[] stars = { 3, 3, 2, 2, 1, 1, 1 };
        for (int i = 0; i < misses.Length; i++)
        {
            var c = Make(100 + i, "GO");
            c.Misses(misses[i]);
            c.LevelClear().MoveNext();
            Assert.Equal(stars[i], UserInfoManager.Instance.userInfo.getStar(StarInfo.LEVEL, (100 + i).ToString()));

            // The puzzle's stars during play follow the same count.
            c.tipsText = panel.tipsText;
            var tip = c.ShowTipText(true);
            while (tip.MoveNext()) { }
            Assert.Equal(stars[i], panel.currStars.Count(star => star.activeSelf));
        }
    }

    [Fact]
    public void HintsCostTipCostAndGoWordByWordOneLetterAtATime()
    {
        var c = Make(200, "GOD", "GO", "DOG");
        c.layoutRect = new GameObject("Layout").GetComponent<RectTransform>();
        c.Frames();
        for (int i = 0; i < 4; i++)
        {
            Assert.True(c.ShowHint());
        }
        // One letter of each word in turn; GO's second letter finds it.
        Assert.Equal(new[] { "GO" }, c.alreadyAnswers);
        Assert.Equal(1, c.hintWord["DOG"]);
        Assert.Equal(1, c.hintWord["GOD"]);
        Assert.Equal(920, UserInfoManager.Instance.userInfo.coin);
        for (int i = 0; i < 4; i++)
        {
            Assert.True(c.ShowHint());
        }
        Assert.Equal(new[] { "DOG", "GO", "GOD" }, c.alreadyAnswers.OrderBy(w => w));
        Assert.Equal(840, UserInfoManager.Instance.userInfo.coin);
        // The last word found this way clears the level with 3 stars.
        Assert.Equal(3, UserInfoManager.Instance.userInfo.getStar(StarInfo.LEVEL, "200"));
    }

    [Fact]
    public void StarsNotYetSentAtSignInStayCachedWithLaterOnes()
    {
        // No request runs here, as when the uploads fail: a sign-in finds the stars an earlier run left unsent.
        Make(400, "GO");
        PlayerPrefs.SetString(UserInfoManager.CacheLevelPreKey, "[[\"level\",401,2]]");
        PlayerPrefs.SetString(UserInfoManager.CacheDailyPreKey, "[[\"dailyChallenge\",2024-3-1,1]]");
        UserInfoManager.Instance.setUserInfo(new UserInfo { coin = 1000, level = 1, properties = new StarInfo[0] });
        UserInfoManager.Instance.alterLevel("402", 3);
        UserInfoManager.Instance.alterDailyLevel("2024-3-2", 1);
        Assert.Equal(2, StarInfo.StringToStarDictionary(PlayerPrefs.GetString(UserInfoManager.CacheLevelPreKey, ""))["401"]);
        Assert.Equal(1, StarInfo.StringToStarDictionary(PlayerPrefs.GetString(UserInfoManager.CacheDailyPreKey, ""))["2024-3-1"]);
    }

    [Fact]
    public void LayoutUsesOneTwoOrThreeColumns()
    {
        var c = Make(300, "GO");
        string[][] one = c.GetLayoutArray(new[] { "AT", "CAT", "ACT", "TACT" });
        Assert.Equal(new[] { "AT", "CAT", "ACT", "TACT" }, one.Select(row => row.Single()));

        string[][] two = c.GetLayoutArray(new[] { "AB", "CD", "EFG", "HIJ", "KLMN", "OPQR", "STUVW" });
        Assert.Equal(4, two.Length);
        // Shortest words left, longest right, from the bottom row up; the row with the gap puts its word first.
        Assert.Equal(new[] { "EFG", "HIJ" }, two[0]);
        Assert.Equal(new[] { "AB", "KLMN" }, two[1]);
        Assert.Equal(new[] { "STUVW", null }, two[3]);

        string[][] three = c.GetLayoutArray(new[] { "AB", "CD", "EF", "GHI", "JKL", "MNO", "PQRS", "TUVW", "XYZA", "BCDEF", "GHIJK" });
        Assert.Equal(4, three.Length);
        Assert.All(three, row => Assert.Equal(3, row.Length));
        Assert.Equal(11, three.SelectMany(row => row).Where(w => w != null).Distinct().Count());
    }
}
