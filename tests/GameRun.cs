using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as example/ does, on a fresh data folder, and drives it with console actions.
public sealed class GameRun : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    readonly bool guide;

    // The guide is on for a new player; a test not about it switches it off, as the redeem code _OpenGuide0 does.
    public GameRun(bool guide = false)
    {
        this.guide = guide;
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        Start();
    }

    // A cold start on the same saved game: the engine is emptied, the saved prefs are read again.
    public void Start()
    {
        Engine.Reset();
        PlayerPrefs.Reload();
        LPayment.SetTestAnswerPaid(false);
        new GameObject("GameStart").AddComponent<GameStart>();
        GameSwitchData.instance.IsOpenGuide = guide;
        Engine.Tick(1f / 30f);
        Do("wait 1");
    }

    // Writes the server's parameters (serverparams.txt in the data folder, one `key value` a line) and starts again on them.
    public void ServerParams(string lines)
    {
        File.WriteAllText(Path.Combine(DataDir, "serverparams.txt"), lines + "\n");
        Start();
    }

    // Runs console actions (one a line) and returns what they printed; the run does not quit.
    public string Do(string actions)
    {
        var output = new StringWriter();
        ConsoleDevice.Run(new StringReader(actions + "\n"), output, 1f / 30f, quitAtEnd: false);
        return output.ToString();
    }

    // Runs console actions and returns what they wrote to the error log.
    public string Log(string actions)
    {
        var err = new StringWriter();
        TextWriter old = Console.Error;
        Console.SetError(err);
        try { Do(actions); } finally { Console.SetError(old); }
        return err.ToString();
    }

    // Runs the built game in its own process on this data folder, as a player starts it, and returns its output.
    // Without the guide, the process plays on as a player who has been through it.
    public string RunProcess(string actions)
    {
        if (!guide)
        {
            LTRookieGuideManager g = Singleton<LTRookieGuideManager>.Instance;
            g.ForceGuideGroupIndex = 4;
            foreach (int id in g.mGuideTemplataInfo.Keys) g.SetShowGuideFlag(id);
        }
        string dll = Path.Combine(AppContext.BaseDirectory, "Example.dll");
        var info = new System.Diagnostics.ProcessStartInfo("dotnet", "\"" + dll + "\"")
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        };
        info.Environment["GAME_DATA_DIR"] = DataDir;
        using (var p = System.Diagnostics.Process.Start(info))
        {
            p.StandardInput.Write("wait 1\n" + actions + "\nquit\n");
            p.StandardInput.Close();
            var err = p.StandardError.ReadToEndAsync();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            return output;
        }
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
