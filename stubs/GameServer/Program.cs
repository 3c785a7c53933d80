// Stand-in for the game's server: the HTTP API under /admin, the word data download, the PvP websocket
// (Pvp.cs) and the picture sites, for a local run. Users, coins, stars, messages and rooms live in memory
// and every answer is computed from the requests; the config, word data and products come from the files in Data/.
// The user is the one named by the `uid` header; form fields come from the query string or the form body.
// Every reply is {"code":0,"msg":"ok","data":...}. Listens on --urls or ASPNETCORE_URLS (loopback),
// by default http://localhost:5080; the game reaches it through http_proxy.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://localhost:5080");
}
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();
// APP_V (a setting, e.g. --APP_V 2.0) stands for a newer release on the store; Promotion_1 (e.g.
// --Promotion_1 "sale;<picture address>;<product id>;<start date>;<end date>") offers a promotion.
var server = new Server(app.Configuration.GetValue("StartCoin", 100), app.Configuration["APP_V"], app.Configuration["Promotion_1"]);
var pvp = new Pvp(server);
app.UseWebSockets();

void Api(string path, Func<Call, object> handler)
{
    app.MapMethods("/admin" + path, new[] { "GET", "POST" }, async (HttpContext ctx) =>
    {
        var call = new Call(ctx.Request, ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null);
        try
        {
            object data;
            lock (Server.Gate)
            {
                data = handler(call);
            }
            return Results.Text(data as string ?? Server.Reply(data), "application/json");
        }
        catch (Exception e) when (e is BadRequest || e is FormatException || e is JsonException)
        {
            return Results.Text(JsonSerializer.Serialize(new { code = 1, msg = e.Message, data = (object)null }), "application/json", statusCode: 400);
        }
    });
}

Api("/server/checking", c => server.ConfigText);
Api("/account/signup", c => server.SignUp(c.Need("dvid")).Info());
Api("/account/binding", c => server.Bind(server.Me(c), c.Need("fbid")).Info());
Api("/users/info", c => server.UsersInfo(c));
Api("/user/add/coin", c => { var u = server.Me(c); u.coin += c.Int("coin"); return u.Info(); });
Api("/user/add/level", c => { var u = server.Me(c); u.level = Math.Max(u.level, c.Int("level")); return u.Info(); });
Api("/user/batch/add/star", c => { var u = server.Me(c); u.AddStars(c.Need("data")); return u.Info(); });
Api("/product", c => server.Products);
Api("/today/challenge", c => server.Daily(c.Get("tz")));
Api("/msg/receive/all", c => server.Receive(server.Me(c), c.Get("exclude")));
Api("/msg/send", c => server.Send(c, c.Need("msgs")));
Api("/msg/consume", c => server.Consume(server.Me(c), JsonSerializer.Deserialize<int[]>(c.Need("mids"))));
Api("/ranking/list", c => server.Ranking());
// Purchases are never confirmed: each transaction is answered as failed.
Api("/purchase/payment", c => JsonNode.Parse(c.Need("transaction")).AsArray()
    .Select(t => new { info = "fail", add_coin = 0, noads = false }).ToArray());

app.MapGet("/word_data/wordjoy_json_{version}.json", (string version) =>
    version == server.WordsVersion ? Results.Text(server.WordsText, "application/json") : Results.NotFound());

// Any other address fetched through the proxy is a picture (an avatar from the Facebook stand-in's user
// table, the promotion's from the config): a blank 1x1 PNG.
app.MapGet("/{**picture}", () => Results.Bytes(Convert.FromBase64String(
    "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="), "image/png"));

app.Map("/ws/connect", async (HttpContext ctx) =>
{
    if (!ctx.WebSockets.IsWebSocketRequest)
    {
        ctx.Response.StatusCode = 400;
        return;
    }
    await pvp.Run(await ctx.WebSockets.AcceptWebSocketAsync());
});

_ = Task.Run(async () =>
{
    while (true)
    {
        await Task.Delay(1000);
        pvp.Tick();
    }
});

app.Run();

class BadRequest : Exception
{
    public BadRequest(string message) : base(message) { }
}

/// <summary>One request's user header and form fields (query string first, then the form body).</summary>
class Call
{
    readonly HttpRequest request;
    readonly IFormCollection form;

    public Call(HttpRequest request, IFormCollection form)
    {
        this.request = request;
        this.form = form;
    }

    public string Uid => request.Headers.TryGetValue("uid", out var h) && h.Count > 0 ? (string)h : Get("uid");

    public string Get(string name)
    {
        if (request.Query.TryGetValue(name, out var q)) return q;
        if (form != null && form.TryGetValue(name, out var f)) return f;
        return null;
    }

    public string Need(string name) => Get(name) ?? throw new BadRequest("missing field " + name);

    public int Int(string name) => int.Parse(Need(name), CultureInfo.InvariantCulture);
}

class User
{
    public int id;
    public string uid, fbid, wcid, dvid;
    public int level = 1, coin, alive_days, alive_coin, win, draw, lose;
    public bool noads;
    public DateTime lastSignup;
    /// <summary>mark ("level" or "dailyChallenge") -> key -> best star.</summary>
    public Dictionary<string, Dictionary<string, int>> stars = new Dictionary<string, Dictionary<string, int>>();

    public int StarTotal => stars.Values.Sum(d => d.Values.Sum());

    public object Properties => stars.Select(m => new
    {
        mark = m.Key,
        name = string.Join(",", m.Value.Keys),
        star = string.Join(",", m.Value.Values)
    }).ToArray();

    public object Info() => new { level, coin, star = StarTotal, uid, fbid, wcid, dvid, noads, alive_days, alive_coin, properties = Properties };

    /// <summary>
    /// Reads what StarInfo.StarDictionaryToString writes: [["level",5,3];["dailyChallenge",2024-3-5,2]]
    /// (the key may be unquoted, so it is split by hand) and keeps the best star per key.
    /// </summary>
    public void AddStars(string data)
    {
        var body = data.Trim();
        if (body.Length < 2 || body[0] != '[' || body[body.Length - 1] != ']') throw new BadRequest("bad star data");
        foreach (var entry in body.Substring(1, body.Length - 2).Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = entry.Trim().Trim('[', ']').Split(',');
            if (parts.Length != 3) throw new BadRequest("bad star entry " + entry);
            var mark = parts[0].Trim().Trim('"');
            var key = parts[1].Trim().Trim('"');
            var star = int.Parse(parts[2].Trim(), CultureInfo.InvariantCulture);
            if (!stars.TryGetValue(mark, out var marks)) stars[mark] = marks = new Dictionary<string, int>();
            if (!marks.TryGetValue(key, out var old) || star > old) marks[key] = star;
        }
    }
}

class Msg
{
    public int id, coin;
    public string info, from, to, type;
    public bool consumed;
}

class Server
{
    public static readonly object Gate = new object();

    public readonly string ConfigText, WordsText, WordsVersion;
    public readonly JsonNode Config, Words, Products;
    readonly int startCoin;
    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    readonly List<Msg> msgs = new List<Msg>();
    int userSeq = 1000, msgSeq;

    public Server(int startCoin, string appVersion, string promotion)
    {
        this.startCoin = startCoin;
        var dir = Path.Combine(AppContext.BaseDirectory, "Data");
        var config = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "serverConfig.json")));
        config["data"]["APP_V"] = appVersion ?? (string)config["data"]["APP_V"];
        config["data"]["Promotion_1"] = promotion ?? (string)config["data"]["Promotion_1"];
        ConfigText = config.ToJsonString();
        Config = config["data"];
        WordsText = File.ReadAllText(Path.Combine(dir, "words.json"));
        Words = JsonNode.Parse(WordsText);
        WordsVersion = (string)Words["version"];
        Products = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "products.json")));
    }

    public static string Reply(object data) => JsonSerializer.Serialize(new { code = 0, msg = "ok", data });

    public int ConfigInt(string name) => (int)Config[name];

    public int[] ConfigInts(string name) => ((string)Config[name]).Split(',').Select(int.Parse).ToArray();

    public User Find(string uid) => uid != null && users.TryGetValue(uid, out var u) ? u : null;

    public User Me(Call c) => Find(c.Uid) ?? throw new BadRequest("unknown user");

    public User SignUp(string dvid)
    {
        var u = users.Values.FirstOrDefault(x => x.dvid == dvid);
        if (u == null)
        {
            u = new User { id = ++userSeq, dvid = dvid, coin = startCoin };
            u.uid = u.id.ToString(CultureInfo.InvariantCulture);
            users[u.uid] = u;
        }
        // Consecutive days of sign-in: the same day keeps the count, the next day adds one, a gap starts again.
        var today = DateTime.Now.Date;
        if (u.lastSignup != today)
        {
            u.alive_days = u.lastSignup == today.AddDays(-1) ? u.alive_days + 1 : 1;
            u.lastSignup = today;
        }
        var rewards = ConfigInts("Login_ContiSignupReward");
        u.alive_coin = rewards[Math.Min(u.alive_days, rewards.Length) - 1];
        return u;
    }

    /// <summary>An fbid already bound to another user signs in as that user; the first binding pays Login_BindFB.</summary>
    public User Bind(User u, string fbid)
    {
        var owner = users.Values.FirstOrDefault(x => x.fbid == fbid);
        if (owner != null) return owner;
        if (string.IsNullOrEmpty(u.fbid)) u.coin += ConfigInt("Login_BindFB");
        u.fbid = fbid;
        return u;
    }

    public object UsersInfo(Call c)
    {
        var fbids = c.Get("fbids");
        var ids = JsonSerializer.Deserialize<string[]>(fbids ?? c.Need("uids"));
        var found = fbids != null
            ? ids.Select(f => users.Values.FirstOrDefault(u => u.fbid == f))
            : ids.Select(Find);
        return found.Where(u => u != null).Select(u => u.Info()).ToArray();
    }

    public object Receive(User u, string exclude)
    {
        var skip = string.IsNullOrEmpty(exclude) ? new int[0] : JsonSerializer.Deserialize<int[]>(exclude);
        return msgs.Where(m => m.to == u.uid && !m.consumed && !skip.Contains(m.id)).Select(Out).ToArray();
    }

    public object Send(Call c, string json)
    {
        var sender = c.Uid;
        var sent = new List<object>();
        foreach (var m in JsonNode.Parse(json).AsArray())
        {
            var to = (string)m["to"];
            if (string.IsNullOrEmpty(to)) continue;
            var msg = new Msg
            {
                id = ++msgSeq,
                info = (string)m["info"],
                from = (string)m["from"] ?? sender,
                to = to,
                coin = (int?)m["coin"] ?? 0,
                type = (string)m["type"]
            };
            msgs.Add(msg);
            sent.Add(Out(msg));
        }
        return sent.ToArray();
    }

    static object Out(Msg m) => new { m.info, m.from, m.to, m.coin, m.type, m.id };

    public object Consume(User u, int[] mids) => mids.Select(mid =>
    {
        var m = msgs.FirstOrDefault(x => x.id == mid && x.to == u.uid && !x.consumed);
        if (m == null) return new { info = "fail", coin = 0, mid };
        m.consumed = true;
        u.coin += m.coin;
        return new { info = "success", m.coin, mid };
    }).ToArray();

    public object Ranking() => users.Values.OrderByDescending(u => u.StarTotal).ThenBy(u => u.id).Take(50).Select(u => new
    {
        u.wcid,
        properties = u.stars.SelectMany(m => m.Value.Select(k => new { user_id = u.id, mark = m.Key, star = k.Value, name = k.Key }))
            .Select((p, n) => new { p.user_id, p.mark, p.star, id = n + 1, p.name }).ToArray(),
        u.coin,
        star = u.StarTotal,
        u.uid,
        level_id = u.level,
        u.fbid,
        u.id,
        u.dvid
    }).ToArray();

    /// <summary>
    /// Today's date in the client's offset and 5 stages from the word data, chosen by the date among the
    /// entries whose words of the stage's minimum length can reach the stage's pass score.
    /// </summary>
    public object Daily(string tz)
    {
        var date = (DateTime.UtcNow + Offset(tz)).Date;
        var id = (date - new DateTime(2000, 1, 1)).Days;
        var limits = ConfigInts("DC_WordLengthLimit");
        var pass = ConfigInts("DC_PassScore");
        var score = ((string)Config["DC_WordScore"]).Split(',').Select(p => p.Split(':'))
            .ToDictionary(p => int.Parse(p[0]), p => int.Parse(p[1]));
        var entries = Words["words"].AsArray();
        var used = new HashSet<int>();
        var stages = new List<object>();
        for (int i = 0; i < ConfigInt("DC_LevelCount"); i++)
        {
            var fits = Enumerable.Range(0, entries.Count).Where(k => !used.Contains(k) &&
                Strings(entries[k]["words"]).Concat(Strings(entries[k]["bonus_words"]))
                    .Where(w => w.Length >= limits[i]).Sum(w => score.GetValueOrDefault(w.Length)) >= pass[i]).ToList();
            if (fits.Count == 0) throw new InvalidOperationException("no word entry fits daily stage " + (i + 1));
            var k = fits[(id + i) % fits.Count];
            used.Add(k);
            var w = entries[k];
            stages.Add(new
            {
                bonus_words = w["bonus_words"],
                words = w["words"],
                letters = w["letters"],
                language = w["language"],
                grade = w["grade"],
                daily_challenge_id = id,
                id = id + "-" + (i + 1)
            });
        }
        return new { date = date.Year + "-" + date.Month + "-" + date.Day, id, words = stages };
    }

    static IEnumerable<string> Strings(JsonNode array) => array.AsArray().Select(n => (string)n);

    /// <summary>tz is hours ("8", "-5.5") or "[+-]hh:mm[:ss]"; none means the server's own offset.</summary>
    static TimeSpan Offset(string tz)
    {
        if (string.IsNullOrEmpty(tz)) return TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);
        tz = tz.Trim().TrimStart('+');
        if (double.TryParse(tz, NumberStyles.Float, CultureInfo.InvariantCulture, out var hours)) return TimeSpan.FromHours(hours);
        return TimeSpan.Parse(tz, CultureInfo.InvariantCulture);
    }
}
