using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The duel: the game (the example, entered through PvpContext) against an opponent speaking the socket protocol.
public class PvpTests
{
    /// <summary>The opponent, a second websocket client: joins as "rival", answers each frame it gets with
    /// react, and returns them all, up to the result.</summary>
    static async Task<List<JsonNode>> Rival(int port, Func<JsonNode, Func<object, Task>, Task> react)
    {
        using (var socket = new ClientWebSocket())
        {
            await socket.ConnectAsync(new Uri("ws://localhost:" + port + "/ws/connect"), CancellationToken.None);
            Func<object, Task> send = frame => socket.SendAsync(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(frame)),
                WebSocketMessageType.Text, true, CancellationToken.None);
            await send(new { uid = "rival", ppevent = "join" });
            var frames = new List<JsonNode>();
            var buffer = new byte[65536];
            while (frames.Count == 0 || (string)frames[^1]["ppevent"] != "gameok")
            {
                var r = await socket.ReceiveAsync(buffer, CancellationToken.None);
                frames.Add(JsonNode.Parse(Encoding.UTF8.GetString(buffer, 0, r.Count)));
                await react(frames[^1], send);
            }
            return frames;
        }
    }

    /// <summary>The network between the game and the server: a TCP relay whose socket connections can be cut,
    /// and kept down for a while.</summary>
    sealed class Relay : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        readonly List<TcpClient> sockets = new List<TcpClient>();
        DateTime downUntil;

        public Relay(int serverPort)
        {
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var game = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(game, serverPort));
                }
            });
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        async Task Serve(TcpClient game, int serverPort)
        {
            var server = new TcpClient();
            await server.ConnectAsync(IPAddress.Loopback, serverPort);
            var buffer = new byte[65536];
            int n = await game.GetStream().ReadAsync(buffer);
            if (Encoding.ASCII.GetString(buffer, 0, n).Contains("/ws/connect"))
            {
                lock (sockets)
                {
                    if (DateTime.UtcNow < downUntil) n = 0;
                    sockets.Add(game);
                    sockets.Add(server);
                }
            }
            if (n == 0)
            {
                game.Close();
                server.Close();
                return;
            }
            await server.GetStream().WriteAsync(buffer, 0, n);
            await Task.WhenAny(game.GetStream().CopyToAsync(server.GetStream()), server.GetStream().CopyToAsync(game.GetStream()));
            game.Close();
            server.Close();
        }

        /// <summary>Cuts the socket connections and refuses new ones for that long.</summary>
        public void Drop(TimeSpan downFor)
        {
            lock (sockets)
            {
                downUntil = DateTime.UtcNow + downFor;
                sockets.ForEach(c => c.Close());
                sockets.Clear();
            }
        }

        public void Dispose() => listener.Stop();
    }

    static JsonNode Find(List<JsonNode> frames, string ppevent, Func<JsonNode, bool> match = null) =>
        frames.Find(f => (string)f["ppevent"] == ppevent && (match == null || match(f)));

    [Fact]
    public void MatchAgainstASecondClientEndsOnTheWinPanelWithItsCoins()
    {
        using (var s = new GameSession())
        {
            // Once the game swipes, the rival swipes C, uses a hint and solves its first word.
            bool acted = false;
            var opponent = Rival(s.Port, async (frame, send) =>
            {
                if ((string)frame["ppevent"] == "tempanswer" && !acted)
                {
                    acted = true;
                    await send(new { uid = "rival", cd = 0, ppevent = "tempanswer", status = 0, selectSeq = "C" });
                    await send(new { uid = "rival", cd = 0, ppevent = "strategy", status = 0, tip = 1, shuffle = 0 });
                    await send(new { uid = "rival", ppevent = "update", data = new { round = 1 } });
                }
            });
            // A fresh server's first room plays the longest word of each of the first five word entries.
            var commands = new List<string> { "wait 3", "tap buttonYes", "wait 1", "pvp", "wait 5", "screen",
                "swipe TA", "tap buttonHint", "tap buttonShuffle", "wait 2", "screen", "swipe CAT", "wait 2" };
            commands.AddRange(new[] { "DOG", "EAT", "STAR", "HOME" }.SelectMany(word => new[] { "swipe " + word, "wait 2" }));
            commands.AddRange(new[] { "screen", "tap quitButton", "tap continueButton", "wait 3", "screen",
                "pvp", "wait 3", "screen", "tap shopButton", "tap quitButton", "wait 4", "screen" });
            // The next rival quits as its duel starts.
            opponent.ContinueWith(_ => Rival(s.Port, async (frame, send) =>
            {
                if ((string)frame["ppevent"] == "start")
                {
                    await send(new { uid = "rival", ppevent = "quit" });
                }
            }));
            string output = s.Play(commands.ToArray());
            var screens = GameSession.Screens(output);
            Assert.True(opponent.Wait(10000));
            var frames = opponent.Result;

            // After the countdown both boards hold the first word; the rival's solved round moves its board on.
            Assert.Contains("PanelPvp", screens[0]);
            Assert.Contains("image: C", screens[0]);
            Assert.DoesNotContain("image: D", screens[0]);
            Assert.Contains("image: D", screens[1]);
            Assert.Contains("text: 对方使用了提示", screens[1]);
            // The game's hint (20 coins) and shuffle reach the rival.
            Assert.Contains("text: 90", screens[1]);
            string game = (string)Find(frames, "tempanswer")["uid"];
            Assert.NotNull(Find(frames, "strategy", f => (string)f["uid"] == game && (int)f["tip"] == 1));
            Assert.NotNull(Find(frames, "strategy", f => (string)f["uid"] == game && (int)f["shuffle"] == 1));
            var result = Find(frames, "gameok")["data"];
            Assert.Equal(game, (string)result["winner"]);
            Assert.Equal(5, (int)result["winnerRound"]);
            Assert.Equal(1, (int)result["loserRound"]);
            // The win pays Lev_LevClearReward (5) per round won, added on leaving: 90 + 25.
            Assert.Contains("PanelPvpWin", screens[2]);
            Assert.Contains("Coins Reward + 25", screens[2]);
            Assert.Contains("PanelHome", screens[3]);
            Assert.Contains("text: 115", screens[3]);
            // Continue tapped after quit, while the reward plays, does nothing.
            Assert.DoesNotContain("PanelPvp", screens[3]);
            // The next rival quits: the game wins. The shop, tapped while the reward plays, opens over a new duel once the
            // reward is paid, and quit tapped after it does nothing.
            Assert.Contains("Coins Reward + 0", screens[4]);
            Assert.Contains("PanelShop", screens[5]);
            Assert.Contains("PanelPvp\n", screens[5]);
            Assert.DoesNotContain("PanelPvpWin", screens[5]);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void ADroppedSocketShowsReconnectingAndThePlayGoesOnAfterEachDrop()
    {
        using (var s = new GameSession())
        using (var relay = new Relay(s.Port))
        {
            s.Settings["http_proxy"] = "http://localhost:" + relay.Port;
            // The network drops for 9 s once the game solved its first word, and again after its second (websocket-sharp
            // reports the close 5 s later, the game retries every 3 s).
            var opponent = Rival(s.Port, (frame, send) =>
            {
                if ((string)frame["ppevent"] == "update" && (int)frame["data"]["roundok"] <= 2)
                {
                    relay.Drop(TimeSpan.FromSeconds(9));
                }
                return Task.CompletedTask;
            });
            var commands = new List<string> { "wait 3", "tap buttonYes", "wait 1", "pvp", "wait 5" };
            foreach (string word in new[] { "CAT", "DOG" })
            {
                commands.Add("swipe " + word);
                for (int i = 0; i < 7; i++)
                {
                    commands.AddRange(new[] { "wait 2", "screen" });
                }
            }
            commands.AddRange(new[] { "swipe EAT", "wait 2", "tap settingsButtonRed", "tap buttonHome", "tap buttonYes", "wait 3", "screen" });
            string output = s.Play(commands.ToArray());
            var screens = GameSession.Screens(output);
            Assert.True(opponent.Wait(10000));

            // Back in the room each time: no countdown, the board of the next word.
            foreach (int last in new[] { 6, 13 })
            {
                Assert.Contains(screens.GetRange(last - 6, 7), screen => screen.Contains("PanelReconnecting"));
                Assert.DoesNotContain("PanelReconnecting", screens[last]);
                Assert.Contains("PanelPvp", screens[last]);
            }
            Assert.Contains("image: D", screens[6]);
            Assert.Contains("image: E", screens[13]);
            Assert.NotNull(Find(opponent.Result, "update", f => (int)f["data"]["roundok"] == 3));
            // Quitting in the settings sends quit: the rival wins, the game is home.
            Assert.Equal("rival", (string)Find(opponent.Result, "gameok")["data"]["winner"]);
            Assert.Contains("PanelHome", screens[14]);
            Assert.DoesNotContain("PanelPvp", screens[14]);
            // websocket-sharp logs the cut connection itself; nothing else may fail.
            Assert.DoesNotContain("Exception", Regex.Replace(output, @".*\|Fatal\|.*(\n[ \t]+.*)*", ""));
        }
    }
}

[Collection("InProcess")]
public class PvpRuleTests
{
    public PvpRuleTests()
    {
        if (GameObject.Find("CanvasRoot") == null)
        {
            var canvas = new GameObject("CanvasRoot");
            foreach (string layer in new[] { "Main", "Pop", "Loading", "Tips" })
            {
                new GameObject(layer).transform.SetParent(canvas.transform, false);
            }
        }
        if (LevelManager.Instance == null)
        {
            new GameObject("LevelManager").AddComponent<LevelManager>();
        }
        if (LineDrawer.instance == null)
        {
            new GameObject("LineDrawer").AddComponent<LineDrawer>();
        }
        UserInfoManager.Instance.userInfo = new UserInfo { uid = "me", coin = 100, properties = new StarInfo[0] };
    }

    static string[] Letters(LetterConnector board) => board.transform.Find("Grid").GetComponent<WordGrid>().letters;

    static int Shown(StarsItem stars) => Array.FindAll(stars.stars, star => star.activeSelf).Length;

    [Fact]
    public void EachPlayersSolvedRoundsPickTheirWordAndStars()
    {
        var panel = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Panel/PanelPVP")).GetComponent<PanelPvp>();
        // Each round plays its entry's longest word, upper-cased, the first of equal length.
        panel.roomData = JsonUtility.FromJson<RoomData>("{\"ppevent\":\"start\",\"data\":{\"words\":["
            + "{\"letters\":[\"c\",\"a\",\"t\"],\"words\":[\"at\",\"cat\",\"act\"],\"bonus_words\":[\"ta\"]},"
            + "{\"letters\":[\"D\",\"O\",\"G\"],\"words\":[\"GOD\",\"DOG\"]},"
            + "{\"letters\":[\"S\",\"T\",\"A\",\"R\"],\"words\":[\"RAT\",\"STAR\"]}]}}");
        var words = panel.roomData.data.getWords();
        Assert.Equal(new[] { "CAT" }, words[0].words);
        Assert.Empty(words[0].bonus_words);
        Assert.Equal(new[] { "GOD" }, words[1].words);
        Assert.Same(words, panel.roomData.data.getWords());

        // roundok counts a player's solved rounds: that player's board moves to that word and shows that many stars.
        panel.SetRoundOK(JsonUtility.FromJson<RoundOk>("{\"uid\":\"rival\",\"ppevent\":\"update\",\"data\":{\"roundok\":2}}"));
        Assert.Equal(new[] { "S", "T", "A", "R" }, Letters(panel.opponentConnector));
        Assert.Equal(2, Shown(panel.opponentStars));
        // The rival's relayed swipe is drawn on its board; going back onto the letter before the last takes that last one off.
        LineRenderer line = panel.opponentConnector.transform.Find("Grid").GetComponent<LineRenderer>();
        panel.SetTempAnswer(new TempAnswer("rival", "S"));
        panel.SetTempAnswer(new TempAnswer("rival", "ST"));
        int two = line.positionCount;
        panel.SetTempAnswer(new TempAnswer("rival", "STA"));
        Assert.True(line.positionCount > two);
        panel.SetTempAnswer(new TempAnswer("rival", "ST"));
        Assert.Equal(two, line.positionCount);
        Assert.Empty(Letters(panel.userConnector));
        panel.SetRoundOK(JsonUtility.FromJson<RoundOk>("{\"uid\":\"me\",\"ppevent\":\"update\",\"data\":{\"roundok\":1}}"));
        Assert.Equal(new[] { "D", "O", "G" }, Letters(panel.userConnector));
        Assert.Equal(1, Shown(panel.userStars));
        Assert.Equal(2, Shown(panel.opponentStars));
    }

    [Fact]
    public void TheResultPanelFollowsDrawThenTheWinnersUid()
    {
        PanelRegistry.Instance.Register(Constants.PanelConstants.PVP_LOST);
        PanelRegistry.Instance.Register(Constants.PanelConstants.PVP_DRAW);
        var controller = new GameObject("Pvp").AddComponent<PvpLevelController>();
        GameObject lost = PanelRegistry.Instance.Get(Constants.PanelConstants.PVP_LOST);
        GameObject draw = PanelRegistry.Instance.Get(Constants.PanelConstants.PVP_DRAW);
        lost.SetActive(false);
        draw.SetActive(false);

        // A draw is a draw whatever the rounds; otherwise the game is lost unless this player's uid is the winner.
        controller.GameOk(JsonUtility.FromJson<GameOk>("{\"ppevent\":\"gameok\",\"data\":{\"draw\":true,\"winner\":null,\"winnerRound\":2,\"loserRound\":2}}"));
        Assert.True(draw.activeSelf);
        Assert.False(lost.activeSelf);
        PanelManager.Instance.PopPanel();
        controller.GameOk(JsonUtility.FromJson<GameOk>("{\"ppevent\":\"gameok\",\"data\":{\"draw\":false,\"winner\":\"rival\",\"winnerRound\":3,\"loser\":\"me\",\"loserRound\":3}}"));
        Assert.True(lost.activeSelf);
        Assert.False(draw.activeSelf);
        PanelManager.Instance.PopPanel();
    }
}
