/*
 * Drives the client's UserServer and SaveLoad requests against a real GameServer.Server that keeps
 * its data in a per-test temporary folder. The constructor resets the engine and points
 * PERSISTENT_DATA_PATH at a device subfolder. It then sets up CWww on a "Global" object and starts
 * the server, publishing its Url through GAME_SERVER_URL, the variable the client requests read it
 * from. Every request is asynchronous, so each test ticks the world until the request's finish
 * predicate holds before asserting. Dispose stops the server and recursively deletes the folder,
 * removing server data and device files together.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ServerTests : IDisposable
{
    /// <summary>
    /// A new GUID per test-class instance keeps server data and device files of separate tests
    /// apart.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
    GameServer.Server server;

    public ServerTests()
    {
        Engine.Reset();
        // The device folder is named through the environment and created up front, before
        // CWww.SetUp and any save runs.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(folder, "device"));
        Directory.CreateDirectory(Path.Combine(folder, "device"));
        CWww.SetUp(new GameObject("Global"), "156");
        StartServer();
    }

    void StartServer()
    {
        // The server folder path is the same on every call, so a restarted server reads what the
        // previous one wrote.
        server = new GameServer.Server(Path.Combine(folder, "server"));
        server.Start();
        // Url is read after Start, and a restart republishes the new server's Url for the client.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
    }

    public void Dispose() { server.Dispose(); Directory.Delete(folder, true); }

    static void CreateUser()
    {
        UserServer.ReqServerCreateUser(null);
        TestWorld.TickUntil(UserServer.IsFinishRequest);
        Assert.True(UserServer.IsSuccess());
    }

    static SaveLoad Device(string name) { return SaveLoad.SetUp(new GameObject(name)); }

    [Fact]
    public void ACreatedUserIsFoundByAServerStartedLaterOnTheSameFolder()
    {
        bool called = false;
        // The callback records whether user data was already set when it ran.
        UserServer.ReqServerCreateUser(() => called = UserServer.GetUserData() != null);
        TestWorld.TickUntil(UserServer.IsFinishRequest);
        Assert.True(called);
        var created = UserServer.GetUserData();
        Assert.False(string.IsNullOrEmpty(created.mGuid));

        // Restarting on the same folder means the user can only be found again if the first server
        // persisted it.
        server.Dispose();
        StartServer();
        UserServer.ReqServerGetUser(created.mGuid, null);
        TestWorld.TickUntil(UserServer.IsFinishRequest);
        Assert.True(UserServer.IsSuccess());
        Assert.Equal(created.mUserCode, UserServer.GetUserData().mUserCode);

        // An unknown guid fails, but not as maintenance, so the two failure kinds stay distinct.
        UserServer.ReqServerGetUser("unknown", null);
        TestWorld.TickUntil(UserServer.IsFinishRequest);
        Assert.False(UserServer.IsSuccess());
        Assert.False(UserServer.IsMaintaince());
    }

    [Fact]
    public void ASaveOnTheServerLoadsIntoAFreshSaveLoad()
    {
        CreateUser();
        var device = Device("A");
        device.StrUserData = "{\"gp\":\"120\"}";
        device.SetStrUserItemsCookware(Constants.CookWareType.Frypan, "{\"grade\":\"2\"}");
        Assert.True(device.SetEventPoint(7, 500L));
        device.ReqServerSave(true, false, true);
        TestWorld.TickUntil(device.IsFinishedServerSave);
        Assert.True(device.IsSuccessServerSave);

        // A second SaveLoad with no local edits gets everything back from the server, including
        // the event point.
        var fresh = Device("B");
        fresh.ReqServerLoad();
        TestWorld.TickUntil(fresh.IsFinishedServerLoad);
        Assert.True(fresh.IsSuccessServerLoad);
        Assert.Equal("{\"gp\":\"120\"}", fresh.StrUserData);
        Assert.Equal("{\"grade\":\"2\"}", fresh.GetStrUserItemsCookware(Constants.CookWareType.Frypan));
        Assert.Equal(500L, fresh.GetEventPoint(7));

        // A third device loads locally without any request, so the save was also written to the
        // shared device folder.
        var local = Device("C");
        Assert.True(local.IsLocal() && local.LoadLocal());
        Assert.Equal("{\"gp\":\"120\"}", local.StrUserData);
    }

    [Fact]
    public void AStaleSaveIsRefusedAsAClashUnlessForced()
    {
        CreateUser();
        var first = Device("A");
        var second = Device("B");
        // Both devices load the same server version before either saves, which makes the second
        // save stale.
        first.ReqServerLoad();
        second.ReqServerLoad();
        TestWorld.TickUntil(() => first.IsFinishedServerLoad() && second.IsFinishedServerLoad());

        first.StrUserData = "first";
        first.ReqServerSave(false, false, true);
        TestWorld.TickUntil(first.IsFinishedServerSave);
        Assert.True(first.IsSuccessServerSave);

        second.StrUserData = "second";
        second.ReqServerSave(false, false, true);
        TestWorld.TickUntil(second.IsFinishedServerSave);
        Assert.False(second.IsSuccessServerSave);
        Assert.True(second.IsClashServerSave);

        var check = Device("C");
        check.ReqServerLoad();
        TestWorld.TickUntil(check.IsFinishedServerLoad);
        Assert.Equal("first", check.StrUserData);

        // The test's name calls this retry forced; it succeeds over the first device's save.
        second.ReqServerSave(false, true, false);
        TestWorld.TickUntil(second.IsFinishedServerSave);
        Assert.True(second.IsSuccessServerSave);
    }
}
