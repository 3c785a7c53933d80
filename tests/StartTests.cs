using Xunit;

public class StartTests
{
    [Fact]
    public void HomeShowsTheServersCoinsAndTheSameUserComesBack()
    {
        using (var session = new GameSession())
        {
            string first = session.Play("wait 3", "screen", "tap buttonYes", "wait 2", "screen");
            var screens = GameSession.Screens(first);
            Assert.Contains("PanelHome", screens[0]);
            Assert.Contains("text: 100", screens[0]);
            // The 7-day sign-in reward is the first day's pop-up.
            Assert.Contains("PanelDailyReward", screens[0]);
            Assert.Contains("text: Day 7", screens[0]);
            Assert.DoesNotContain("PanelDailyReward", screens[1]);
            Assert.Contains("text: 110", screens[1]);
            Assert.DoesNotContain("Exception", first);

            // Same data folder: same device, so the server's user and the kept PlayerPrefs (no second reward today).
            string second = session.Play("wait 3", "screen");
            Assert.Contains("text: 110", GameSession.Screens(second)[0]);
            Assert.DoesNotContain("PanelDailyReward", second);
            Assert.DoesNotContain("Exception", second);
        }
    }
}
