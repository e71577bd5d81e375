using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh device folder for a test, and the start scene booted on it against the game server stand-in.
/// The server is one for the test run, so each test makes its own user.
/// </summary>
public sealed class TestWorld : IDisposable
{
    public static readonly string ServerFolder = Path.Combine(Path.GetTempPath(), "game-tests", "server-" + Guid.NewGuid().ToString("N"));
    public static readonly GameServer.Server Server = StartServer();
    public readonly string Root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    public GlobalObject Global;

    public TestWorld(bool boot = true)
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Root, "device"));
        // The game keeps its device folders in settable statics, read once at start.
        Constants.PersistentDataPath = Application.persistentDataPath;
        Constants.DataPath = Constants.PersistentDataPath + "/temp";
        Constants.AbDataPath = Constants.PersistentDataPath + "/data";
        Server.Maintenance = false;
        // Other tests may have pointed the game at a server of their own since.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
        if (boot) Boot();
    }

    static GameServer.Server StartServer()
    {
        var server = new GameServer.Server(ServerFolder);
        server.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        return server;
    }

    /// <summary>Builds the start scene and ticks until the boot ends; asserts it reached STANDBY.</summary>
    public void Boot()
    {
        Global = World.BuildStartScene().GetComponent<GlobalObject>();
        Assert.Equal(GlobalObject.eState.STANDBY, World.RunBoot(Global));
    }

    /// <summary>How many of a useful item the user has.</summary>
    public int ItemCount(int id) { return Global.userItems.dicUseful.TryGetValue(id, out var item) ? item.count : 0; }

    /// <summary>Ticks frames until the condition holds (HTTP answers come on other threads).</summary>
    public static void TickUntil(Func<bool> condition, int maxSeconds = 30)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (clock.Elapsed.TotalSeconds < maxSeconds && !condition()) { Engine.Tick(); System.Threading.Thread.Sleep(1); }
        Assert.True(condition(), "condition not reached");
    }

    /// <summary>A prefab built in code: a tree under the (inactive) holder, placed at its Resources path.</summary>
    public static GameObject Prefab(GameObject holder, string path, params Type[] components)
    {
        var go = World.Node(holder, path.Substring(path.LastIndexOf('/') + 1), components);
        Resources.Register(path, go);
        return go;
    }

    /// <summary>The popup of this type opened last, once its open animation has ended (the animation's event).</summary>
    public static T Opened<T>() where T : PopupController
    {
        Engine.Tick(); Engine.Tick();
        var p = UnityEngine.Object.FindObjectsOfType<T>().Last();
        p.FinishOpen();
        return p;
    }

    /// <summary>Sets the user's gold on the server (free, paid) and fetches it as the device does.</summary>
    public static void ServerGold(User user, int present, int purchase = 0)
    {
        Server.EditUser(user.guid, u => { u["present_jewel"] = present; u["purchase_jewel"] = purchase; });
        UserServer.ReqServerGetUser(user.guid, null);
        TickUntil(UserServer.IsFinishRequest);
        user.SetServerUserData();
        Assert.Equal(present + purchase, user.goldGP);
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }
}
