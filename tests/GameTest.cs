using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game at a first launch, with a prefs file of its own, through the host.</summary>
public abstract class GameTest
{
    static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "drift-prefs-test");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("DRIFT_PREFS", prefsFile);
        File.Delete(prefsFile);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        Input.touches = new Touch[0];
        Input.acceleration = default;
        Advertisement.result = ShowResult.Finished;
        UnityPurchasing.pays = false;
        Social.reports.Clear();
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Start();
    }

    /// <summary>Quits and starts again, reading the prefs the quit saved.</summary>
    protected static void Restart()
    {
        Engine.Quit();
        PlayerPrefs.Reload();
        Host.Start();
    }

    protected static void Run(params string[] commands)
    {
        foreach (var c in commands) Host.Execute(c);
    }

    /// <summary>Loads a track as its map button does, and waits out the countdown.</summary>
    protected static void Drive(int scene = 1) => Run("MapSelectMenu.PlayMap " + scene, "wait 3.2");

    protected static T Get<T>() => Engine.objects.SelectMany(o => o.GetComponents()).OfType<T>().First();

    protected static GameObject Obj(string name) => Engine.objects.First(o => o.name == name);
}
