// The start: does the engine's part of the start scene, starts the game server stand-in on a free loopback
// port, points GAME_SERVER_URL at it, and ticks frames until the boot ends. Prints what came back.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        if (string.IsNullOrEmpty(data))
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data = Path.Combine(Path.GetTempPath(), "game-host", "device"));
        string serverFolder = Environment.GetEnvironmentVariable("GAME_SERVER_DATA") ?? Path.Combine(Path.GetTempPath(), "game-host", "server");
        using var server = new GameServer.Server(serverFolder);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        Console.WriteLine("game server stand-in: " + server.Url + " (data " + serverFolder + "), device data: " + data);

        var global = World.BuildStartScene().GetComponent<GlobalObject>();
        var state = World.RunBoot(global);
        var user = global.user;
        Console.WriteLine("state: " + state);
        Console.WriteLine("guid: " + user.guid);
        Console.WriteLine("user code: " + user.userCode);
        Console.WriteLine("GP: " + user.gp + ", gold GP: " + user.goldGP);
        Engine.Quit();
        return state == GlobalObject.eState.STANDBY ? 0 : 1;
    }
}
