using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

// Runs the server stand-in and the example the way a user does: commands in, printed screen out.
public sealed class GameSession : IDisposable
{
    static readonly string Root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "..", "..", "..", ".."));
    static readonly string Config = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;

    readonly Process server;
    public readonly int Port;
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-data-" + Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

    /// <summary>serverArgs: settings for the server stand-in, e.g. "--APP_V 2.0".</summary>
    public GameSession(string serverArgs = "")
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        server = Start("stubs/GameServer", "GameServer", "--urls http://localhost:" + Port + " " + serverArgs, null);
        string line;
        while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("Now listening on"))
        {
        }
        server.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
    }

    /// <summary>Runs the game with these commands, one a line, and returns all it printed.</summary>
    public string Play(params string[] commands)
    {
        return PlayAs(null, commands);
    }

    /// <summary>Runs the game as another player of the same server: null is the session's own, a name has its own data folder in DataPath.</summary>
    public string PlayAs(string player, params string[] commands)
    {
        var env = new Dictionary<string, string>(Settings)
        {
            ["http_proxy"] = "http://localhost:" + Port,
            ["PERSISTENT_DATA_PATH"] = player == null ? DataPath : Path.Combine(DataPath, player)
        };

        // A test may put a relay of its own between the game and the server.
        if (Settings.ContainsKey("http_proxy")) env["http_proxy"] = Settings["http_proxy"];
        Process game = Start("example", "Example", "", env);
        var error = game.StandardError.ReadToEndAsync();
        foreach (string command in commands)
        {
            game.StandardInput.WriteLine(command);
        }
        game.StandardInput.Close();
        string output = game.StandardOutput.ReadToEnd();
        if (!game.WaitForExit(120000))
        {
            game.Kill(true);
        }
        return output + error.Result;
    }

    /// <summary>The screens printed in this output, in order.</summary>
    public static List<string> Screens(string output)
    {
        var screens = new List<string>();
        int start;
        while ((start = output.IndexOf("=== screen ===")) >= 0)
        {
            int end = output.IndexOf("=== end ===", start);
            screens.Add(output.Substring(start, end - start));
            output = output.Substring(end);
        }
        return screens;
    }

    static Process Start(string folder, string name, string arguments, Dictionary<string, string> env)
    {
        var info = new ProcessStartInfo("dotnet", Path.Combine(Root, folder, "bin", Config, "net10.0", name + ".dll") + " " + arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        if (env != null)
        {
            foreach (var pair in env)
            {
                info.Environment[pair.Key] = pair.Value;
            }
        }
        return Process.Start(info);
    }

    public void Dispose()
    {
        server.Kill(true);
        server.WaitForExit();
        if (Directory.Exists(DataPath))
        {
            Directory.Delete(DataPath, true);
        }
    }
}
