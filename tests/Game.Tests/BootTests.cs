/*
 * Boots a test world and checks what boot does with saved state. The account it creates is written
 * to savedata.dat, and a second boot finds the same user. A pending receipt file is credited as
 * gold and then removed. A server-side moving flag makes the boot take the server's save over a
 * newer local one and clear the flag.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootCreatesAnAccountAndASecondBootFindsTheSameUser()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        Assert.False(string.IsNullOrEmpty(user.guid));
        Assert.False(string.IsNullOrEmpty(user.userCode));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedata.dat")));
        string guid = user.guid;

        w.Boot();
        Assert.Equal(guid, w.Global.user.guid);
    }

    [Fact]
    public void APendingReceiptIsCreditedAtBootThenDeleted()
    {
        using var w = new TestWorld();
        File.WriteAllText(TestWorld.Server.DataPath("purchase_items.json"), "{\"gold_pack_1\": 120}");
        UserPurchase.mPurchaseInfo = new UserPurchase.PurchaseInfo("gold_pack_1", "receipt-" + w.Global.user.guid, 1, false, "Gold", "JPY", 120, "120", 120);
        Assert.True(UserPurchase.WriteReceiptFile());

        w.Boot();
        Assert.Equal(120, w.Global.user.goldGP);
        Assert.False(UserPurchase.IsReceiptFile());
    }

    [Fact]
    public void ATransferReplacesTheLocalSaveWithTheServersAndFinishesTheRestore()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        user.AddGP(500, false);
        user.Save();
        TestWorld.TickUntil(() => w.Global.saveLoad.IsFinishedServerSave());
        // A local change the server never got, then the server marks the user as moving.
        user.AddGP(1000, false);
        user.Save(false, true);
        TestWorld.Server.MarkMoving(user.guid);

        w.Boot();
        // 500, not 1500: the boot kept what the server had and dropped the unsent local 1000.
        Assert.Equal(500, w.Global.user.gp);
        Assert.Equal(0, TestWorld.Server.LoadUser(user.guid)["is_moving"].GetValue<int>());
    }
}
