using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;

// The daily challenge and the 7-day sign-in reward, the way a user meets them.
public class Issue7DailyTests
{
    static readonly Dictionary<int, int> Score = new Dictionary<int, int> { { 2, 5 }, { 3, 10 }, { 4, 20 }, { 5, 30 }, { 6, 40 }, { 7, 50 }, { 8, 60 } };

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
            JsonElement stage = JsonDocument.Parse(client.GetStringAsync("http://localhost:" + s.Port + "/admin/today/challenge").Result)
                .RootElement.GetProperty("data").GetProperty("words")[0];
            List<string> words = stage.GetProperty("words").EnumerateArray().Concat(stage.GetProperty("bonus_words").EnumerateArray())
                .Select(w => w.GetString()).OrderByDescending(w => w.Length).ToList();
            string first = words.Last();
            var swipes = new List<string>();
            for (int score = Score[first.Length], i = 0; score < 20; score += Score[words[i++].Length])
            {
                swipes.Add("swipe " + words[i]);
            }

            var commands = new List<string> { "wait 3", "tap buttonYes", "wait 2", "tap dailyButton", "screen", "tap startButton", "wait 2" };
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
            Assert.Equal(Coins(screens[4]) + 10, Coins(screens[5]));
            Assert.Contains("text: 0/40", screens[5]);
            Assert.Contains("Swipe any 3-5 letters", screens[5]);
            // Stage 1 is worth one star on today's calendar day.
            Assert.Contains("PanelDaily\n", screens[6]);
            Assert.Contains("image: starSprites0", screens[6]);
            Assert.DoesNotContain("Exception", output);

            // After a restart the challenge goes on at stage 2.
            string again = s.Play("wait 3", "tap dailyButton", "wait 2", "screen");
            Assert.Contains("text: 2/5", GameSession.Screens(again)[0]);
            Assert.Contains("text: 0/40", GameSession.Screens(again)[0]);
            Assert.DoesNotContain("PanelDailyHelp", again);
            Assert.DoesNotContain("Exception", again);
        }
    }
}
