using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Runs the built Player (the start) as a child process with its own saved-data folder and a
/// command script on standard input, and returns what it printed.
public class PlayerProcess
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "coinpusher-" + Guid.NewGuid().ToString("N"));
    public readonly Dictionary<string, string> Env = new Dictionary<string, string> { { "UNITY_SEED", "7" } };

    /// Sets fields ("Name=json") of one saved JSON string between runs, as if played so far.
    public void Save(string key, params string[] fields)
    {
        string file = Path.Combine(DataDir, "playerprefs.json");
        JsonObject prefs = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        JsonObject data = JsonNode.Parse((string)prefs[key]).AsObject();
        foreach (string f in fields) data[f.Split('=')[0]] = JsonNode.Parse(f.Substring(f.IndexOf('=') + 1));
        prefs[key] = data.ToJsonString();
        File.WriteAllText(file, prefs.ToJsonString());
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
