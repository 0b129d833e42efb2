using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Runs the built Player (the start) as a child process with its own saved-data folder and a
/// command script on standard input, and returns what it printed.
public class PlayerProcess
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "coinpusher-" + Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Env = new Dictionary<string, string> { { "UNITY_SEED", "7" } };

    /// The saved player data (level, coins, jewels, times).
    public const string PlayerKey = "__COIN_DOZER_PIG";
    /// A first run of the day opens the daily bonus (+15 coins) half a second after the table.
    public const string CloseBonus = "click Canvas/DailyBouns(Clone)/Btn_Close";
    public static string[] Started(params string[] commands)
    {
        return new[] { "seconds 1", CloseBonus, "frames 5" }.Concat(commands).ToArray();
    }

    public static int FreePort()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// Changes one saved string between runs, as if played so far, and returns the new value.
    public string Edit(string key, Func<string, string> change)
    {
        string file = Path.Combine(DataDir, "playerprefs.json");
        Directory.CreateDirectory(DataDir);
        JsonObject prefs = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
        string value = change((string)prefs[key]);
        prefs[key] = value;
        File.WriteAllText(file, prefs.ToJsonString());
        return value;
    }

    /// Sets fields ("Name=json") of one saved JSON string (PlayerKey: the player's data).
    public void Save(string key, params string[] fields)
    {
        Edit(key, saved =>
        {
            JsonObject data = JsonNode.Parse(saved).AsObject();
            foreach (string f in fields) data[f.Split('=')[0]] = JsonNode.Parse(f.Substring(f.IndexOf('=') + 1));
            return data.ToJsonString();
        });
    }

    public string Run(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, WorkingDirectory = AppContext.BaseDirectory
        };
        info.Environment["UNITY_DATA"] = DataDir;
        foreach (var e in Env) info.Environment[e.Key] = e.Value;
        using (Process p = Process.Start(info))
        {
            var output = p.StandardOutput.ReadToEndAsync();
            var error = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
            if (!p.WaitForExit(180000)) { p.Kill(true); throw new TimeoutException("Player did not finish"); }
            return output.Result + error.Result;
        }
    }
}
