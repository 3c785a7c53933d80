// Stand-in for the game server's PvP websocket (/ws/connect): pairs two players' joins into a room, sends
// the start, relays swipes and tools to the opponent, counts solved rounds, keeps the clock with heartbeats
// and sends the result. Frames are flat JSON objects named by "ppevent", with the game's field names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;

class Conn
{
    public readonly WebSocket Socket;
    public string Uid;
    public Room Room;
    readonly Channel<string> outbox = Channel.CreateUnbounded<string>();

    public Conn(WebSocket socket)
    {
        Socket = socket;
    }

    public void Send(object frame) => outbox.Writer.TryWrite(frame as string ?? JsonSerializer.Serialize(frame));

    public void Close() => outbox.Writer.TryComplete();

    /// <summary>Writes queued frames one at a time, as a websocket allows only one send in flight.</summary>
    public async Task Pump()
    {
        await foreach (var text in outbox.Reader.ReadAllAsync())
        {
            try
            {
                await Socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException)
            {
            }
        }
    }
}

class Room
{
    public string RoomId;
    public readonly List<string> Uids = new List<string>();
    public readonly Dictionary<string, Conn> Conns = new Dictionary<string, Conn>();
    public readonly Dictionary<string, int> Rounds = new Dictionary<string, int>();
    public JsonNode[] Words;
    public DateTime Deadline;
    public bool Started, Over;
    public int Beats;
}

class Pvp
{
    const int Rounds = 5, TotalTime = 120;

    readonly Server server;
    readonly Dictionary<string, Room> byUid = new Dictionary<string, Room>();
    readonly List<Room> running = new List<Room>();
    Room waiting;
    int roomSeq;

    public Pvp(Server server)
    {
        this.server = server;
    }

    public async Task Run(WebSocket socket)
    {
        var conn = new Conn(socket);
        var pump = conn.Pump();
        var buffer = new byte[4096];
        try
        {
            while (socket.State == WebSocketState.Open)
            {
                var text = new MemoryStream();
                WebSocketReceiveResult r;
                do
                {
                    r = await socket.ReceiveAsync(buffer, CancellationToken.None);
                    text.Write(buffer, 0, r.Count);
                } while (!r.EndOfMessage);
                if (r.MessageType == WebSocketMessageType.Close)
                {
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                    break;
                }
                Handle(conn, Encoding.UTF8.GetString(text.ToArray()));
            }
        }
        catch (WebSocketException)
        {
        }
        finally
        {
            lock (Server.Gate)
            {
                // A player who leaves while waiting is no longer matched; a running room waits for a reconnect.
                if (conn.Room != null && conn.Room == waiting && waiting.Conns[conn.Uid] == conn)
                {
                    byUid.Remove(conn.Uid);
                    waiting = null;
                }
            }
            conn.Close();
            await pump;
        }
    }

    void Handle(Conn conn, string text)
    {
        JsonNode frame;
        try
        {
            frame = JsonNode.Parse(text);
        }
        catch (JsonException)
        {
            return;
        }
        var uid = frame?["uid"]?.ToString();
        lock (Server.Gate)
        {
            switch (frame?["ppevent"]?.ToString())
            {
                case "join":
                    if (!string.IsNullOrEmpty(uid)) Join(conn, uid);
                    break;
                case "tempanswer":
                case "strategy":
                    if (Playing(conn))
                    {
                        foreach (var other in conn.Room.Conns.Values.Where(c => c != conn)) other.Send(text);
                    }
                    break;
                case "update":
                    if (Playing(conn)) Round(conn.Room, conn.Uid);
                    break;
                case "quit":
                    Quit(conn);
                    break;
                // "heartbeat" is the client's keep-alive: nothing to answer.
            }
        }
    }

    bool Playing(Conn conn) => conn.Room != null && conn.Room.Started && !conn.Room.Over;

    void Join(Conn conn, string uid)
    {
        conn.Uid = uid;
        if (byUid.TryGetValue(uid, out var room))
        {
            // The same player again: a reconnect to the running room, or a new socket while still waiting.
            room.Conns[uid] = conn;
            conn.Room = room;
            conn.Send(room.Started ? RoomData(room, uid, "reconnect") : JoinReply(room, uid));
            return;
        }
        room = waiting;
        if (room == null)
        {
            room = waiting = new Room { RoomId = (++roomSeq).ToString() };
        }
        room.Uids.Add(uid);
        room.Conns[uid] = conn;
        room.Rounds[uid] = 0;
        byUid[uid] = room;
        conn.Room = room;
        conn.Send(JoinReply(room, uid));
        if (room.Uids.Count == 2)
        {
            waiting = null;
            Start(room);
        }
    }

    static object JoinReply(Room room, string uid) =>
        new { status = 0, msg = "ok", data = new { roomId = room.RoomId }, uid, ppevent = "join" };

    void Start(Room room)
    {
        var entries = server.Words["words"].AsArray();
        var first = (int.Parse(room.RoomId) - 1) * Rounds;
        room.Words = Enumerable.Range(0, Rounds).Select(i => entries[(first + i) % entries.Count]).ToArray();
        // The clock starts after the clients' ready countdown.
        room.Deadline = DateTime.UtcNow.AddSeconds(server.ConfigInt("PP_ReadyTime") + TotalTime);
        room.Started = true;
        running.Add(room);
        foreach (var uid in room.Uids) room.Conns[uid].Send(RoomData(room, uid, "start"));
    }

    static int Left(Room room) => Math.Clamp((int)Math.Ceiling((room.Deadline - DateTime.UtcNow).TotalSeconds), 0, TotalTime);

    object RoomData(Room room, string uid, string ppevent) => new
    {
        uid,
        cd = Left(room),
        ppevent,
        status = 0,
        data = new
        {
            players = room.Uids.Select(u =>
            {
                var user = server.Find(u);
                return new { uid = u, fbid = user?.fbid, wcid = user?.wcid, win = user?.win ?? 0, draw = user?.draw ?? 0, lose = user?.lose ?? 0 };
            }).ToArray(),
            words = room.Words,
            playerInfo = room.Uids.Select(u => new { uid = u, roundOk = room.Rounds[u] }).ToArray()
        },
        totalTime = TotalTime,
        leftTime = Left(room),
        room = new { roomId = room.RoomId }
    };

    void Round(Room room, string uid)
    {
        var roundok = ++room.Rounds[uid];
        // The last round ends the game at once (an update for round 5 would point past the 5 words).
        if (roundok >= Rounds)
        {
            End(room, uid);
            return;
        }
        foreach (var conn in room.Conns.Values)
        {
            conn.Send(new { uid, cd = Left(room), ppevent = "update", status = 0, data = new { roundok } });
        }
    }

    void Quit(Conn conn)
    {
        var room = conn.Room;
        if (room == null || room.Over) return;
        if (!room.Started)
        {
            byUid.Remove(conn.Uid);
            waiting = null;
            return;
        }
        // The player who quit has left the room: only the other one hears the result.
        room.Conns.Remove(conn.Uid);
        End(room, room.Uids.First(u => u != conn.Uid));
    }

    /// <summary>Sends the result; winner null is a draw.</summary>
    void End(Room room, string winner)
    {
        room.Over = true;
        running.Remove(room);
        var loser = winner == null ? null : room.Uids.First(u => u != winner);
        foreach (var uid in room.Uids)
        {
            byUid.Remove(uid);
            var user = server.Find(uid);
            if (user == null) continue;
            if (winner == null) user.draw++;
            else if (uid == winner) user.win++;
            else user.lose++;
        }
        var data = new
        {
            draw = winner == null,
            winner,
            winnerRound = room.Rounds[winner ?? room.Uids[0]],
            loser,
            loserRound = room.Rounds[loser ?? room.Uids[1]]
        };
        foreach (var conn in room.Conns.Values)
        {
            conn.Send(new { uid = conn.Uid, cd = Left(room), ppevent = "gameok", status = 0, data });
        }
    }

    /// <summary>Called every second: a heartbeat with the seconds left every 2 s, and the result when time is up.</summary>
    public void Tick()
    {
        lock (Server.Gate)
        {
            foreach (var room in running.ToArray())
            {
                var left = Left(room);
                if (left <= 0)
                {
                    int a = room.Rounds[room.Uids[0]], b = room.Rounds[room.Uids[1]];
                    End(room, a == b ? null : a > b ? room.Uids[0] : room.Uids[1]);
                }
                else if (++room.Beats % 2 == 0)
                {
                    foreach (var conn in room.Conns.Values) conn.Send(new { uid = conn.Uid, cd = left, ppevent = "heartbeat" });
                }
            }
        }
    }
}
