using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class UserDataTests
{
    [Fact]
    public void TheGuidIsReadFromTheAccountFileOrFromItsBackupWhenTheFileIsDamaged()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        string guid = user.guid;
        string account = Path.Combine(Application.persistentDataPath, "account.dat");
        Assert.Equal(guid, user.GetGuidByAccountFile());

        // Overwriting the account file with junk makes the guid come from the backup, and the
        // damaged file is expected to be removed.
        File.WriteAllText(account, "damaged");
        Assert.Equal(guid, user.GetGuidByAccountFile());
        Assert.False(File.Exists(account));
    }

    [Fact]
    public void AProfileSavedLocallyAndOnTheServerLoadsBackIntoFreshStores()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        user.AddGP(321, false);
        user.Save();
        // The server save answers on another thread, so the test ticks until it has both finished
        // and succeeded before rebooting.
        TestWorld.TickUntil(() => w.Global.saveLoad.IsFinishedServerSave() && w.Global.saveLoad.IsSuccessServerSave);
        string device = Application.persistentDataPath;

        w.Boot();
        Assert.Equal(321, w.Global.user.gp);

        // A second device with only the account file loads the profile from the server.
        using var other = new TestWorld(boot: false);
        // Either file may be missing, so each copy is guarded, and the fresh folder holds no saved
        // profile of its own.
        foreach (string f in new[] { "account.dat", "account_bk.dat" })
            if (File.Exists(Path.Combine(device, f))) File.Copy(Path.Combine(device, f), Path.Combine(Application.persistentDataPath, f));
        other.Boot();
        Assert.Equal(user.guid, other.Global.user.guid);
        Assert.Equal(321, other.Global.user.gp);
    }

    [Fact]
    public void GPIsCappedAndItemCountsAreClamped()
    {
        using var w = new TestWorld();
        var user = w.Global.user;
        user.AddGP(GDUtillity.GP_MAX, false);
        // Adding 10 on top of GP_MAX leaves gp at GP_MAX.
        user.AddGP(10, false);
        Assert.Equal(GDUtillity.GP_MAX, user.gp);

        user.AddItem(201, Constants.BENRIITEM_COUNT_MAX + 5);
        Assert.Equal(Constants.BENRIITEM_COUNT_MAX, w.Global.userItems.dicUseful[201].count);
        user.AddItem(201, -(Constants.BENRIITEM_COUNT_MAX + 5));
        Assert.Equal(Constants.BENRIITEM_COUNT_MIN, w.Global.userItems.dicUseful[201].count);
    }

    [Fact]
    public void AddingEggsFillsTheCollectionAndClearsTheirCategoryAchievement()
    {
        using var w = new TestWorld();
        var g = w.Global;
        int before = g.userDictionary.dicAdults.Count;
        // Only eggs the new user lacks are taken, so each Add should succeed, and achievement 1
        // clears only after the third.
        var eggs = new[] { 1, 2, 3, 4, 5, 6, 7 }.Where(e => !g.userDictionary.dicAdults.ContainsKey(e)).Take(3).ToArray();
        foreach (int egg in eggs)
        {
            Assert.False(g.userAchievement.CheckClear(1));
            Assert.True(g.userDictionary.Add(egg));
            g.userAchievement.Add(Constants.eAchievementType.MAKE_EGG_CATEGORY_COUNT, egg);
        }
        Assert.True(g.userAchievement.CheckClear(1));
        // A repeated egg makes Add return false and leaves the count at before + 3.
        Assert.False(g.userDictionary.Add(eggs[0]));
        Assert.Equal(before + 3, g.userDictionary.dicAdults.Count);
    }

    [Fact]
    public void APendingReceiptIsWrittenReadAndDeleted()
    {
        using var w = new TestWorld();
        UserPurchase.mPurchaseInfo = new UserPurchase.PurchaseInfo("item", "receipt", 1, true, "name", "JPY", 1.0, "1", 10);
        Assert.True(UserPurchase.WriteReceiptFile());
        // Clearing the static field first proves that ReadReceiptFile restores the info from disk.
        UserPurchase.mPurchaseInfo = null;
        Assert.True(UserPurchase.ReadReceiptFile());
        Assert.Equal("receipt", UserPurchase.mPurchaseInfo.mPurchasableReceipt);
        Assert.True(UserPurchase.DeleteReceiptFile());
        Assert.False(UserPurchase.IsReceiptFile());
        Assert.False(UserPurchase.ReadReceiptFile());
    }
}
