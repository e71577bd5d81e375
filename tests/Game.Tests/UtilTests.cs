/*
 * Checks number and time text helpers and the GameFlag store. GameFlag writes a main file and a
 * backup, reports whether a save did anything, falls back to the backup when the main file is
 * damaged, and, when saving on its thread, keeps going after a write that fails.
 */
using System;
using System.IO;
using Xunit;

public class UtilTests
{
    [Fact]
    public void GpTextsCarryCommasBothWays()
    {
        Assert.Equal("1,234,567", GDUtillity.IntToCommaString(1234567));
        // Zero gives "0", and an empty string reads back as 0.
        Assert.Equal("0", GDUtillity.IntToCommaString(0));
        Assert.Equal(1234567, GDUtillity.CommmaStringToInt("1,234,567"));
        Assert.Equal(0, GDUtillity.CommmaStringToInt(""));
        // One hour, one minute and five seconds apart gives "01:01:05".
        Assert.Equal("01:01:05", GDUtillity.GetDistanceTime(new DateTime(2020, 1, 1, 0, 0, 0), new DateTime(2020, 1, 1, 1, 1, 5)));
        // An end before the start gives "00:00:00", not a negative time.
        Assert.Equal("00:00:00", GDUtillity.GetDistanceTime(new DateTime(2020, 1, 2), new DateTime(2020, 1, 1)));
    }

    [Fact]
    public void GameFlagsSaveOnlyWhenChangedAndComeBackFromTheBackupWhenTheFileIsDamaged()
    {
        string dir = Path.Combine(Path.GetTempPath(), "util-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string path = Path.Combine(dir, "gameFlags.dat"), bk = Path.Combine(dir, "gameFlags_bk.dat");

        var flags = new GameFlag(path, bk);
        flags["tutorial_cooking"] = 1;
        Assert.True(flags.Save(false, true, false));
        // Nothing changed since the last save, so this call does nothing and returns false.
        Assert.False(flags.Save(false, true, false));
        // With the third argument set, the save runs again and returns true.
        Assert.True(flags.Save(false, false, true));

        var loaded = new GameFlag(path, bk);
        loaded.Load();
        Assert.Equal(1, loaded["tutorial_cooking"]);
        // A key never set reads as 0.
        Assert.Equal(0, loaded["never_set"]);

        File.WriteAllText(path, "damaged");
        var recovered = new GameFlag(path, bk);
        // The damaged main file is skipped and the value comes from the backup.
        recovered.Load();
        Assert.Equal(1, recovered["tutorial_cooking"]);

        recovered.DeleteSaveFile();
        Assert.False(File.Exists(path) || File.Exists(bk));

        // On the save thread, a write that fails (its folder is gone) doesn't stop the saves after it.
        var lost = new GameFlag(Path.Combine(dir, "gone", "gameFlags.dat"), bk);
        lost["tutorial_cooking"] = 1;
        Assert.True(lost.Save(true, false, false));
        // The pause gives the failing write time to happen first.
        System.Threading.Thread.Sleep(300);
        Assert.True(recovered.Save(true, false, true));
        // The later save still writes its file, waited for up to 5.
        TestWorld.TickUntil(() => File.Exists(path), 5);
    }
}
