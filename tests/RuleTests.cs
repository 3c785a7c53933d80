/*
 * Checks the game's star, level-data and daily-config classes directly, with no session or scene:
 * star strings round-trip to dictionaries, a user's stars are kept one entry per mark, level
 * answers sort and their star and butterfly entries parse, and the daily lists parse from the
 * server config.
 */
using System.Collections.Generic;
using Xunit;

// Rules the game rests on, through its own classes.
public class StarRuleTests
{
    [Fact]
    public void StarStringsRoundTripForLevelAndDailyKeys()
    {
        var levels = new Dictionary<string, int> { { "5", 3 }, { "12", 1 } };
        string text = StarInfo.StarDictionaryToString(StarInfo.LEVEL, levels);
        // Each key becomes an array of mark, numeric key and star count, joined by semicolons
        // inside outer brackets, so "5" with 3 stars gives ["level",5,3].
        Assert.Equal("[[\"level\",5,3];[\"level\",12,1]]", text);
        Assert.Equal(levels, StarInfo.StringToStarDictionary(text));

        // Daily keys are dates, written unquoted; the daily sync reads them back.
        var daily = new Dictionary<string, int> { { "2024-3-5", 2 } };
        Assert.Equal(daily, StarInfo.StringToStarDictionary(StarInfo.StarDictionaryToString(StarInfo.DC, daily)));
        // Empty input gives an empty dictionary rather than an error.
        Assert.Empty(StarInfo.StringToStarDictionary(string.Empty));
    }

    [Fact]
    public void UserStarsKeepOneEntryPerMark()
    {
        // name and star are comma-separated lists matched by position: key "1" has 3 stars, key
        // "2" has 2.
        var user = new UserInfo { properties = new[] { new StarInfo { mark = StarInfo.LEVEL, name = "1,2", star = "3,2" } } };
        Assert.Equal(2, user.getStar(StarInfo.LEVEL, "2"));
        // A mark with no entry reads as 0.
        Assert.Equal(0, user.getStar(StarInfo.DC, "2024-3-5"));

        user.setStar(StarInfo.DC, "2024-3-5", 1);
        user.setStar(StarInfo.LEVEL, "3", 1);
        // A new mark adds an entry, while another level key joins the existing level entry, so two
        // entries remain.
        Assert.Equal(2, user.properties.Length);
        Assert.Equal(StarInfo.DC, user.properties[0].mark);
        Assert.Equal(1, user.getStar(StarInfo.DC, "2024-3-5"));
        Assert.Equal(1, user.getStar(StarInfo.LEVEL, "3"));
        Assert.Equal(3, user.getStar(StarInfo.LEVEL, "1"));
    }
}

public class LevelDataRuleTests
{
    [Fact]
    public void AnswersSortShortestFirstAndStarsAndButterflyParse()
    {
        var data = new LevelData(1, "l1", new[] { "C", "A", "T" }, new[] { "CAT", "AT", "ACT" }, new string[0],
            new[] { "2:0:2", "0:1" }, new[] { "1:2", "0:0" });
        // Answers sort shortest first, so "AT" leads; minAnswer and maxAnswer are the shortest and
        // longest lengths, 2 and 3.
        Assert.Equal(2, data.answers[0].Length);
        Assert.Equal(2, data.minAnswer);
        Assert.Equal(3, data.maxAnswer);

        int[] index;
        Assert.True(data.IsStar(2, out index));
        Assert.Equal(new[] { 0, 2 }, index);
        Assert.False(data.IsStar(1, out index));
        Assert.Null(index);

        // Only the first butterfly entry counts.
        Assert.Equal(2, data.IsButter(1));
        // Answer 1 gets 2 from "1:2"; answer 0 appears only in the second entry "0:0", so it gets
        // -1.
        Assert.Equal(-1, data.IsButter(0));
    }
}

public class DailyConfigRuleTests
{
    [Fact]
    public void DailyListsParseFromTheServerConfig()
    {
        var info = new GameServerConfigInfoModel
        {
            DC_StarLevels = "1,3,5", DC_LevelCount = 5, DC_HistoryLong = 3, DC_MedalRequire = "1,2,3",
            DC_LevelCoinReward = "10,10,20,20,50", DC_WordScore = "2:5,3:10,4:20",
            DC_PassScore = "20,40,60,80,100", DC_WordLengthLimit = "2,3,3,4,4"
        };
        var model = new DCConfigModel(info);
        Assert.Equal(new[] { 1, 3, 5 }, model.DC_StarLevels);
        // DC_WordScore maps word length to score: "3:10" gives length 3 a score of 10.
        Assert.Equal(10, model.DC_WordScore[3]);
        Assert.Equal(100, model.DC_PassScore[4]);
        Assert.Equal(4, model.DC_WordLengthLimit[3]);
        // One non-numeric item makes the constructor throw.
        Assert.Throws<System.FormatException>(() => new DCConfigModel(new GameServerConfigInfoModel
        {
            DC_StarLevels = "1,x", DC_MedalRequire = "1", DC_LevelCoinReward = "1", DC_WordScore = "2:5",
            DC_PassScore = "1", DC_WordLengthLimit = "1"
        }));
    }
}
