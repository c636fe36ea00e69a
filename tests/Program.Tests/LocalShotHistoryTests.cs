/*
 * Tests the local shot history kept by LocalShotDataManager. Each test gets its own temp folder as
 * the persistent data path, and the manager reads the history file when its Start runs.
 * AddNewShotData ignores a shot whose date is already present, keeps the list in date order,
 * writes the file, and trims the list to the newest 1000. A second list, lSaveShotData_Real, holds
 * only some shot types. Saved shots come back both when a new manager starts and when
 * GetDataFromLocal is called.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Part 006's local shot history: SC4ProShotData.json in persistentDataPath, newest 1000 kept, sorted by date.
[Collection("Engine")]
public class LocalShotHistoryTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own empty folder and
    /// history file.
    /// </summary>
    private readonly string folder = Path.Combine(Path.GetTempPath(), "shots_" + Guid.NewGuid().ToString("N"));
    private readonly GameHost game = new GameHost(withServer: false);

    public LocalShotHistoryTests()
    {
        Directory.CreateDirectory(folder);
        StandIn.PersistentDataPath = folder;
    }

    public void Dispose()
    {
        game.Dispose();
        StandIn.PersistentDataPath = null;
        // The delete is recursive, so it also removes the history file the manager wrote.
        Directory.Delete(folder, true);
    }

    private static string Date(int minutes)
    {
        // Each date is the same base time plus the given minutes, formatted with the invariant
        // culture. Date(30) is 30 minutes after Date(0), so it sorts between Date(0) and Date(60).
        return new DateTime(2026, 3, 1, 9, 0, 0).AddMinutes(minutes).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
    }

    private static SC4ProShotData Shot(string date, int type, float total = 200f)
    {
        var shot = new SC4ProShotData();
        shot.Init(date, 1, 40f, 60f, 1.5f, 12f, -2f, 2600f, 2500f, -300f, 1f, total, 180f, 25f, type);
        return shot;
    }

    // The manager of the scene, started (Start reads the file).
    private static LocalShotDataManager Started()
    {
        LocalShotDataManager manager = LocalShotDataManager.I;
        // One frame lets Start run, and Start is where the file is read.
        StandIn.Frame();
        return manager;
    }

    [Fact]
    public void ShotsAreAddedOnceSortedByDateAndReadBackFromTheFile()
    {
        LocalShotDataManager manager = Started();
        manager.AddNewShotData(Shot(Date(60), 1, 210f));
        manager.AddNewShotData(Shot(Date(0), 7));
        manager.AddNewShotData(Shot(Date(30), 3));
        manager.AddNewShotData(Shot(Date(60), 1, 999f));

        Assert.Equal(new[] { Date(0), Date(30), Date(60) }, manager.lSaveShotData.Select(s => s.strShotDate));
        Assert.Equal(210f, manager.lSaveShotData[2].fTotalDistance);
        // Types 7 and 1 are in the second list and type 3 is not, even though all three are in the
        // main list.
        Assert.Equal(new[] { 7, 1 }, manager.lSaveShotData_Real.Select(s => s.nShotype));
        Assert.True(File.Exists(Path.Combine(folder, "SC4ProShotData.json")));

        // Destroying the manager and running a frame makes Started return a new instance, so the
        // checks that follow can only pass if the data came from the file.
        UnityEngine.Object.Destroy(manager.gameObject);
        StandIn.Frame();
        LocalShotDataManager again = Started();
        Assert.NotSame(manager, again);
        Assert.Equal(new[] { Date(0), Date(30), Date(60) }, again.lSaveShotData.Select(s => s.strShotDate));
        Assert.Equal(new[] { 7, 3, 1 }, again.lSaveShotData.Select(s => s.nShotype));
        Assert.Equal(210f, again.lSaveShotData[2].fTotalDistance);
        Assert.Equal(2500f, again.lSaveShotData[2].fBackSpin);
        Assert.Equal(new[] { 7, 1 }, again.lSaveShotData_Real.Select(s => s.nShotype));
    }

    [Fact]
    public void OnlyTheNewestThousandStayAndAnUnreadableDateGoesFirst()
    {
        LocalShotDataManager manager = Started();
        // The shots are added straight to the list, newest first, so they are neither sorted nor
        // saved.
        for (int i = 998; i >= 0; i--)
            manager.lSaveShotData.Add(Shot(Date(i), 1));
        manager.lSaveShotData.Add(Shot("not a date", 1));

        // The list now holds 999 + 1 + 1 = 1001 shots. After sorting, the unreadable date comes
        // first and is the one dropped, which leaves Date(0) at the front.
        manager.AddNewShotData(Shot(Date(5000), 1));
        Assert.Equal(1000, manager.lSaveShotData.Count);
        Assert.Equal(Date(0), manager.lSaveShotData[0].strShotDate);
        Assert.Equal(Date(5000), manager.lSaveShotData[999].strShotDate);

        // One older than all of them is dropped at once.
        manager.AddNewShotData(Shot(Date(-10), 1));
        // Date(-10) sorts to the front and is dropped in the same call, so the count and the first
        // entry stay the same.
        Assert.Equal(1000, manager.lSaveShotData.Count);
        Assert.Equal(Date(0), manager.lSaveShotData[0].strShotDate);

        // Reloading from the file gives 1000 shots in both lists, because every one of them is
        // type 1.
        manager.GetDataFromLocal();
        Assert.Equal(1000, manager.lSaveShotData.Count);
        Assert.Equal(1000, manager.lSaveShotData_Real.Count);
        Assert.Equal(Date(0), manager.lSaveShotData[0].strShotDate);
    }
}
