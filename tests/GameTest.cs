// The tests' shared start: a fresh launch of the game on a temporary save folder, driven through
// the same host as example/, and no script error left in the log at the end.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected GameHost Game;

    protected GameTest()
    {
        Directory.CreateDirectory(DataPath);
        DataManager.path = DataPath + "/";
        UnityEngine.Random.InitState(7);
        Game = new GameHost(DataPath);
    }

    /// <summary>Quits and launches the program again on the same saves.</summary>
    protected void Restart()
    {
        AssertNoErrors();
        Game = new GameHost(DataPath);
    }

    /// <summary>From the launch through the loading page and the start page into the garage.</summary>
    protected void ToGarage()
    {
        Game.Wait(3);
        Click("StartGame");
        Game.Wait(1);
    }

    protected void Click(string name, int n = 0)
    {
        Assert.Null(Game.Click(name, n));
    }

    protected string Screen
    {
        get { return Game.Show(); }
    }

    protected static void AssertNoErrors()
    {
        Assert.DoesNotContain(Host.Log, line => line.StartsWith("Error"));
    }

    public void Dispose()
    {
        GMGSDK.AdResult = AdPlayResultCode.SUCCESS;
        GMGSDK.ShareSucceeds = true;
        GMGSDK.ChargeHandler = (id, callback) => callback(false);
        string[] errors = Host.Log.Where(line => line.StartsWith("Error")).ToArray();
        Host.Reset();
        Directory.Delete(DataPath, true);
        Assert.Empty(errors);
    }
}
