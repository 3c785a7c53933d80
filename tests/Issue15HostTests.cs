using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The host as a new player meets it: list rows tapped by their texts, taps that close the first-guide
// tips, the screen without what the code hid, pictures and the promotion setting.
public class Issue15HostTests
{
    /// <summary>The items of one panel (or tip) of a printed screen.</summary>
    static string Part(string screen, string name)
    {
        return string.Join("\n", screen.Split('\n').SkipWhile(l => l != name).Skip(1).TakeWhile(l => l.StartsWith("  ")));
    }

    [Fact]
    public void ACalendarDayAShopRowAndTheTipsAreTapped()
    {
        using (var s = new GameSession())
        {
            // Level 5 opens the daily challenge; its calendar opens on today.
            var commands = new List<string> { "wait 3", "tap buttonYes", "wait 2", "tap startButton", "wait 2" };
            foreach (string[] level in new[] { new[] { "AT", "CAT", "ACT" }, new[] { "GO", "DOG", "GOD" }, new[] { "AT", "EAT", "TEA", "ATE" }, new[] { "RAT", "ART", "STAR", "RATS" } })
            {
                commands.AddRange(level.Select(w => "swipe " + w));
                commands.AddRange(new[] { "wait 3", "tap continueButton", "wait 4" });
            }
            int day = DateTime.Now.Day > 1 ? 1 : 2;
            commands.AddRange(new[] { "tap settingsButtonRed", "wait 1", "tap buttonHome", "wait 2", "tap buttonGo", "wait 2", "tap buttonClose", "wait 1",
                "tap dailyLevelButton", "wait 2", "tap " + day, "wait 1", "screen" });
            string output = s.Play(commands.ToArray());
            // A past day shows its date; on the 1st the 2nd is still to come.
            Assert.Contains(day == 1 ? "text: " + DateTime.Now.ToString("MMMM") + "-01" : "You cannot try this challenge before it's available.",
                Part(GameSession.Screens(output)[0], "PanelDaily"));

            // The next start lifts the Facebook button into the login tip; the next tap closes it.
            string again = s.Play("wait 3", "screen", "tap homeShopButton", "wait 2", "screen", "tap 200", "wait 1", "screen");
            var screens = GameSession.Screens(again);
            Assert.Equal("  button: fbButton", Part(screens[0], "LoginTips"));
            Assert.DoesNotContain("fbButton", Part(screens[0], "PanelHome"));
            Assert.DoesNotContain("LoginTips", screens[1]);
            Assert.Contains("button: fbButton", Part(screens[1], "PanelHome"));
            // The shop's free-coin tip, closed by the tap on the 200-coin pack, which prints no no-ads image.
            Assert.Equal("  button: buttonGetCoin", Part(screens[1], "FreeCoinTips"));
            Assert.Contains("text: 200\n  text: $0.99\n  image: coinSprites0\n  button: button\n", screens[1]);
            Assert.DoesNotContain("FreeCoinTips", screens[2]);
            Assert.StartsWith("  button: buttonGetCoin", Part(screens[2], "PanelShop"));
            Assert.Contains("purchase of melrovan_coinpack1 declined", again);
            Assert.DoesNotContain("Exception", output + again);
        }
    }

    [Fact]
    public void GiftsReachTwoFriendsAndThePicturesLoad()
    {
        using (var s = new GameSession())
        {
            Directory.CreateDirectory(s.DataPath);
            s.Settings["FB_USERS"] = Path.Combine(s.DataPath, "fb-users.json");
            File.WriteAllText(s.Settings["FB_USERS"], "[{\"id\":\"1\",\"name\":\"Ann\",\"picture\":\"http://pictures.example/ann.png\",\"friends\":[\"2\",\"3\"]},"
                + "{\"id\":\"2\",\"name\":\"Eli\",\"picture\":\"http://pictures.example/eli.png\",\"friends\":[\"1\"]},"
                + "{\"id\":\"3\",\"name\":\"Ida\",\"picture\":\"http://pictures.example/ida.png\",\"friends\":[\"1\"]}]");
            // Each binds from the daily reward: its login coins go, home shows the Facebook picture.
            string output = "";
            foreach (string player in new[] { "eli", "ida" })
            {
                s.Settings["FB_USER"] = player == "eli" ? "2" : "3";
                string bound = s.PlayAs(player, "wait 3", "tap buttonLogin", "wait 2", "screen");
                Assert.DoesNotContain("+50", Part(GameSession.Screens(bound)[0], "PanelDailyReward"));
                Assert.Contains("image: " + player + ".png", Part(GameSession.Screens(bound)[0], "PanelHome"));
                output += bound;
            }
            s.Settings["FB_USER"] = "1";
            output += s.Play("wait 3", "tap buttonLogin", "wait 2", "tap buttonYes", "wait 1", "tap fbButton", "wait 2", "tap Eli", "wait 1", "tap Ida", "wait 1");

            s.Settings["FB_USER"] = "2";
            string eli = s.PlayAs("eli", "wait 3", "screen", "tap fbButton", "wait 2", "screen", "tap Ann", "wait 2", "screen");
            var screens = GameSession.Screens(eli);
            Assert.Contains("text: Ann +5", screens[0]);
            Assert.Contains("text: Collect\n  image: ann.png\n  text: Ann\n  text: +5", Part(screens[1], "PanelFriend"));
            Assert.DoesNotContain("+5", Part(screens[2], "PanelFriend"));
            s.Settings["FB_USER"] = "3";
            string ida = s.PlayAs("ida", "wait 3", "screen");
            Assert.Contains("text: Ann +5", GameSession.Screens(ida)[0]);
            Assert.DoesNotContain("Exception", output + eli + ida);
        }
    }

    [Fact]
    public void TheServerSettingOffersThePromotionWithItsPicture()
    {
        using (var s = new GameSession("--Promotion_1 \"sale;http://pictures.example/sale.png;melrovan_noads;2000-1-1;2099-12-31\""))
        {
            string output = s.Play("wait 3", "screen");
            Assert.Contains("image: sale.png", Part(GameSession.Screens(output)[0], "PanelPromotion"));
            Assert.DoesNotContain("Exception", output);
        }
    }
}
