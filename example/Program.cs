// The start: `dotnet run --project example [-- -scene NAME]`. Starts the server stand-in on a free
// loopback port (unless GAME_SERVER names a running one), points the web setting GAME_WEB at it,
// loads build index 0 ("Menu Utama") and reads typed commands from standard input (see Commands).
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        var server = StartServer();
        var commands = new Commands(Console.Out);
        commands.Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            if (!commands.Execute(line)) break;
        server?.Stop();
        return 0;
    }

    /// <summary>The server stand-in in this process, or null when GAME_SERVER points at a running one.</summary>
    public static ServerStandIn.WebServer StartServer()
    {
        var given = Environment.GetEnvironmentVariable("GAME_SERVER");
        if (!string.IsNullOrEmpty(given))
        {
            Environment.SetEnvironmentVariable("GAME_WEB", given);
            return null;
        }
        var server = new ServerStandIn.WebServer();
        server.Start(0);
        Environment.SetEnvironmentVariable("GAME_WEB", server.BaseUrl);
        Console.Out.WriteLine("[Server] " + server.BaseUrl);
        return server;
    }
}
