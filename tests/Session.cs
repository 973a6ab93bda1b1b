// One run of the game for a test: a fresh engine, its own PlayerPrefs file, the server stand-in on a
// free loopback port, and the start's command loop driven by typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    public readonly ServerStandIn.WebServer Server;
    public readonly string Prefs;
    readonly StringWriter output = new StringWriter();
    readonly Commands commands;
    readonly bool ownPrefs, ownServer;

    /// <param name="prefs">a PlayerPrefs file to start from (a restart), or null for a fresh one</param>
    public Session(string prefs = null, string platform = null, ServerStandIn.WebServer server = null)
    {
        Engine.Reset();
        Application.OpenedUrls.Clear();
        ownPrefs = prefs == null;
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        Environment.SetEnvironmentVariable("GAME_PREFS", Prefs);
        Environment.SetEnvironmentVariable("GAME_PLATFORM", platform);
        Environment.SetEnvironmentVariable("GAME_SERVER", null);
        ownServer = server == null;
        if (server != null) { Server = server; Environment.SetEnvironmentVariable("GAME_WEB", server.BaseUrl); }
        else Server = Program.StartServer();
        commands = new Commands(output);
        commands.Start();
    }

    /// <summary>Runs typed commands (one a line) and returns what they printed.</summary>
    public string Run(string script)
    {
        int from = output.GetStringBuilder().Length;
        foreach (var line in script.Split('\n'))
            if (!commands.Execute(line)) break;
        return output.GetStringBuilder().ToString(from, output.GetStringBuilder().Length - from);
    }

    /// <summary>What `show` prints now.</summary>
    public string Show() => Run("show");

    public string Log => output.ToString();

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>Logs in from the menu with typed commands.</summary>
    public string Login(string email, string password) => Run($@"set LoginRegisUI.tEmailLogin {email}
set LoginRegisUI.tPasswordLogin {password}
click LoginRegisUI.Login
wait 0.5");

    /// <summary>From the menu into the world ("Globalmain") through the loader, connected (after its first server fails).</summary>
    public string EnterWorld() => Run(@"click MainMenuManager.LoadLoaderScene
wait 3.5
wait 4.5");

    public void Dispose()
    {
        Engine.Reset();
        if (ownServer) Server?.Stop();
        if (ownPrefs && File.Exists(Prefs)) File.Delete(Prefs);
    }
}
