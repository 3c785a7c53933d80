using System.IO;
using System.Linq;
using Xunit;

// Facebook login and binding, gifts between friends, the leaderboard, invite and share, through the example.
public class FacebookTests
{
    const string Users = "[{\"id\":\"fb1\",\"name\":\"Alice\",\"picture\":\"http://pictures.example/alice.png\",\"friends\":[\"fb2\",\"fb3\"]},"
        + "{\"id\":\"fb2\",\"name\":\"Bob\",\"picture\":\"http://pictures.example/bob.png\",\"friends\":[\"fb1\"]},"
        + "{\"id\":\"fb3\",\"name\":\"Cara\",\"picture\":\"http://pictures.example/cara.png\",\"friends\":[\"fb1\"]}]";

    static readonly string[] Bind = { "wait 3", "tap buttonYes", "wait 2", "tap fbButton", "wait 2" };

    static GameSession NewSession()
    {
        var session = new GameSession();
        Directory.CreateDirectory(session.DataPath);
        session.Settings["FB_USERS"] = Path.Combine(session.DataPath, "fb-users.json");
        File.WriteAllText(session.Settings["FB_USERS"], Users);
        return session;
    }

    static string[] Then(params string[] more)
    {
        var all = new string[Bind.Length + more.Length];
        Bind.CopyTo(all, 0);
        more.CopyTo(all, Bind.Length);
        return all;
    }

    /// <summary>The home panel's part of a screen (the panels above it come after).</summary>
    static string Home(string screen)
    {
        int end = screen.IndexOf("\nPanel", screen.IndexOf("PanelHome"));
        return end < 0 ? screen : screen.Substring(0, end);
    }

    [Fact]
    public void LoginBindsTheFacebookUserAndPaysTheBindReward()
    {
        using (var session = NewSession())
        {
            // No Facebook user logs in: the login is cancelled and home stays as it was.
            string cancelled = session.Play(Then("screen"));
            string home = GameSession.Screens(cancelled)[0];
            Assert.DoesNotContain("PanelFriend", home);
            Assert.Contains("text: +50", Home(home));
            Assert.Contains("text: 110", home);

            session.Settings["FB_USER"] = "fb1";
            // The back key while the sign-in is busy leaves no busy panel behind.
            string bound = session.Play("wait 3", "tap fbButton", "back", "tap buttonNo", "wait 2", "screen");
            string friends = GameSession.Screens(bound)[0];
            Assert.Contains("PanelFriend", friends);
            Assert.DoesNotContain("PanelProcessing", friends);
            Assert.Contains("text: Alice", friends);
            Assert.Contains("text: Bob", friends);
            Assert.Contains("text: 160", Home(friends));
            Assert.DoesNotContain("text: +50", Home(friends));
            Assert.Contains("http://pictures.example/alice.png", File.ReadAllText(Path.Combine(session.DataPath, "PlayerPrefs.json")));
            Assert.DoesNotContain("Exception", cancelled + bound);
        }
    }

    [Fact]
    public void GiftsSentByFriendsAreCollectedByTheirReceiver()
    {
        using (var session = NewSession())
        {
            session.Settings["FB_USER"] = "fb1";
            string output = session.Play(Bind);
            session.Settings["FB_USER"] = "fb2";
            // One gift a day per friend: the second tap sends nothing.
            string bob = session.PlayAs("bob", Then("tap buttonSend", "wait 1", "tap buttonSend", "wait 1", "screen"));
            Assert.Contains("You've sent gifts today.", GameSession.Screens(bob)[0]);
            session.Settings["FB_USER"] = "fb3";
            output += bob + session.PlayAs("cara", Then("tap buttonSend", "wait 1"));

            session.Settings["FB_USER"] = "fb1";
            string alice = session.Play("wait 3", "screen", "tap fbButton", "wait 2", "tap buttonSend", "wait 2", "screen",
                "tap Cara", "wait 0.1", "screen");
            var screens = GameSession.Screens(alice);
            // The home badge sums the gifts waiting; the tip names the first sender.
            Assert.Contains("text: +10", Home(screens[0]));
            Assert.Contains("text: Bob +5", screens[0]);
            Assert.Contains("text: 165", Home(screens[1]));
            Assert.Contains("text: +5", Home(screens[1]));
            // Cara's gift is counted up alone: the row collected first does not pay and count again.
            string counters = screens[2].Substring(screens[2].IndexOf("(outside panels)"));
            Assert.Contains("text: 170", counters);
            Assert.DoesNotContain("text: 165", counters);
            Assert.DoesNotContain("Exception", output + alice);
        }
    }

    [Fact]
    public void LeaderboardRanksPlayersByStars()
    {
        using (var session = NewSession())
        {
            session.Settings["FB_USER"] = "fb1";
            string output = session.Play(Bind);
            session.Settings["FB_USER"] = "fb2";
            output += session.PlayAs("bob", Then("tap buttonClose", "wait 1", "tap startButton", "wait 3",
                "swipe AT", "wait 1", "swipe CAT", "wait 1", "swipe ACT", "wait 5"));

            session.Settings["FB_USER"] = "fb1";
            string alice = session.Play("wait 3", "tap fbButton", "wait 2", "tap buttonLeader", "wait 2", "screen", "tap buttonClose", "wait 1",
                "tap fbButton", "wait 2", "tap buttonClose", "wait 1", "tap fbButton", "wait 2", "screen");
            string board = GameSession.Screens(alice)[0];
            // Bob (a friend, 3 stars) first; Alice herself, not her own friend, by her user id.
            string texts = string.Join("|", board.Split('\n').Where(l => l.StartsWith("  text: ")).Select(l => l.Substring(8).Trim()));
            Assert.Contains("Bob|1|3|User 1001|2|0", texts);
            // Opened a third time, the friends tab lists each friend once and no leaderboard row.
            string friends = GameSession.Screens(alice)[1];
            Assert.Single(friends.Split('\n'), l => l == "  text: Bob");
            Assert.DoesNotContain("User 1001", friends);
            Assert.DoesNotContain("Exception", output + alice);
        }
    }

    [Fact]
    public void InviteAndSharePayOnceADay()
    {
        using (var session = NewSession())
        {
            session.Settings["FB_USER"] = "fb1";
            string output = session.Play(Then("tap buttonInvite", "wait 1", "tap buttonInvite", "wait 1", "tap buttonLeader", "wait 2",
                "tap buttonShare", "wait 1", "tap buttonShare", "wait 1", "screen"));
            Assert.Contains("text: 190", Home(GameSession.Screens(output)[0]));
            Assert.DoesNotContain("Exception", output);
        }
    }
}
