/*
 * Checks the level list two ways. End to end, a session plays level 1 and moves on, then opens the
 * list from later levels, switches chapters and starts levels from it, asserting on the printed
 * screens. In process, a ChapterItem made from its prefab is given a user and a chapter, and its
 * star count, title and lock tint are read back. The in-process class joins the "InProcess"
 * collection, and xUnit never runs two classes of one collection at the same time.
 */
using UnityEngine;
using Xunit;

public class LevelListTests
{
    [Fact]
    public void ListOpensFromALevelAndAnotherChaptersLevelIsPlayed()
    {
        using (var s = new GameSession())
        {
            // Screens in order: 0 after the list is opened and closed with backButton, 1 the list
            // opened again, 2 after buttonItem, 3 after tapping level 10, 4 the list reopened from
            // level 10, 5 after Chapter 1 and its level 1, 6 after level 10 is played again and
            // solved with FIRE, FIND, FRIED and FRIEND.
            string output = s.Play("wait 3", "tap buttonYes", "wait 1", "tap startButton", "wait 2",
                "swipe AT", "wait 1", "swipe CAT", "wait 1", "swipe ACT", "wait 5", "tap continueButton", "wait 3",
                "tap levelButton", "wait 1", "tap backButton", "wait 1", "screen",
                "tap levelButton", "wait 1", "screen", "tap buttonItem", "wait 1", "screen", "tap 10", "wait 2", "screen",
                "tap levelButton", "wait 1", "screen", "tap Chapter 1", "wait 1", "tap 1", "wait 2", "screen",
                "tap levelButton", "wait 1", "tap buttonItem", "wait 1", "tap 10", "wait 2",
                "swipe FIRE", "wait 1", "swipe FIND", "wait 1", "swipe FRIED", "wait 1", "swipe FRIEND", "wait 5", "screen");
            var screens = GameSession.Screens(output);
            // The trailing newline matches only the list itself, so a panel whose name begins with
            // PanelLevel, such as PanelLevelClear, does not count.
            Assert.DoesNotContain("PanelLevel\n", screens[0]);
            // Opened again (a second entry): the current level's chapter is open, level 1 has its 3 stars.
            Assert.Contains("text: Chapter 1\n  text: 3/12\n  image: imageStar\n  button: LevelItem\n  text: 1\n  image: starsImage0", screens[1]);
            Assert.Contains("text: Chapter 3\n  text: 0/12", screens[1]);
            // After buttonItem, chapter 3 shows its level items, starting at level 9.
            Assert.Contains("text: Chapter 3\n  text: 0/12\n  image: imageStar\n  button: LevelItem\n  text: 9", screens[2]);
            // Tapping 10 closes the list and starts that level, whose letters include F.
            Assert.DoesNotContain("PanelLevel", screens[3]);
            Assert.Contains("letter: F", screens[3]);
            // The list opened from a later chapter's level, or showing another chapter, keeps the chapters before it:
            // chapter 1 opens and its level 1 plays.
            Assert.Contains("text: Chapter 1\n", screens[2]);
            Assert.Contains("text: Chapter 1\n", screens[4]);
            Assert.Contains("letter: C", screens[5]);
            // The four F words solve level 10.
            Assert.Contains("PanelLevelClear", screens[6]);
            Assert.DoesNotContain("Exception", output);
            Assert.DoesNotContain("Error", output);
        }
    }
}

[Collection("InProcess")]
public class ChapterRuleTests
{
    [Fact]
    public void ChapterStarsAreOutOfThreePerLevelAndLockedBelowItsFirstLevel()
    {
        // The user has stars for levels 4, 5 and 6 (3, 2 and 3). The chapter holds only levels 5
        // and 6, so it counts 2 + 3 = 5 of 2 × 3 = 6, and level 4's stars are left out.
        UserInfoManager.Instance.userInfo = new UserInfo { level = 4,
            properties = new[] { new StarInfo { mark = StarInfo.LEVEL, name = "4,5,6", star = "3,2,3" } } };
        var chapter = new ChapterModel { chapter = "Chapter 2",
            levels = new[] { new LevelModel { index = 5, name = "5" }, new LevelModel { index = 6, name = "6" } } };
        ChapterItem item = Object.Instantiate(Resources.Load<GameObject>("Item/ChapterItem")).GetComponent<ChapterItem>();

        item.RefreshData(chapter);
        Assert.Equal("5/6", item.TextStars.text);
        Assert.Equal("Chapter 2", item.TextChapter.text);
        // At user level 4, below the chapter's first level (5), the star icon is drawn at half
        // alpha.
        Assert.Equal(0.5f, item.imageStar.color.a);

        // Once the user reaches level 5, refreshing the same item with no argument shows the icon
        // at full alpha.
        UserInfoManager.Instance.userInfo.level = 5;
        item.RefreshData();
        Assert.Equal(1f, item.imageStar.color.a);
    }
}
