using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TrackTests : GameTest
{
    static DriftCountAndTime Drift => Get<DriftCountAndTime>();

    [Fact]
    public void TheSavedCarSpawnsAtTheStartWithItsPackageFigures()
    {
        // Car index 1 with package 2 saved spawns under StartPoint with that package's figures:
        // 250 top speed, 430 × 110 / 40 = 1182.5 torque and 1240 mass.
        PlayerPrefs.SetInt("CurrentCarIndex", 1);
        PlayerPrefs.SetInt("LockIndex.1", 2);
        Drive(1);
        var car = GameObject.FindGameObjectWithTag("Player");
        Assert.Equal("Car1(Clone)", car.name);
        Assert.Equal("StartPoint", car.transform.parent.gameObject.name);
        Assert.Equal(50, car.transform.position.z);
        var rcc = car.GetComponent<RCC_CarControllerV3>();
        Assert.Same(rcc, Get<PlayMaster>().rcc);
        Assert.Equal(250, rcc.maxspeed);
        Assert.Equal(430 * 110 / 40f, rcc.engineTorque);
        Assert.Equal(430 * 110 / 40f, rcc.brakeTorque);
        Assert.Equal(1240, car.GetComponent<Rigidbody>().mass);
        Assert.False(rcc.lowBeamHeadLightsOn || rcc.highBeamHeadLightsOn);
        // Map index 4 is bought so that Drive(5) can load it, and that track turns both headlight
        // beams on.
        Run("finishPoint.NotWatchAdd", "PlayerPref.Hack", "MapSelectMenu.BuyMap 4");
        Drive(5);
        rcc = Get<PlayMaster>().rcc;
        Assert.True(rcc.lowBeamHeadLightsOn && rcc.highBeamHeadLightsOn);
    }

    [Fact]
    public void CountdownRunsASecondAStepWithTapsOffUntilGo()
    {
        // Loading takes three 0.02 s steps, so by 0.06 s the countdown already reads 3 with taps
        // off.
        Run("MapSelectMenu.PlayMap 1", "wait 0.06");
        var cool = Get<CoolDown>();
        Assert.Equal("3", cool.coolDownText.text);
        Assert.False(cool.EventSys.activeSelf);
        // NotWatchAdd during the countdown leaves the race running. Each number holds for one
        // second: it is still 3 at 0.96 s and becomes 2 just after.
        Run("finishPoint.NotWatchAdd", "wait 0.9");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<PlayMaster>());
        Assert.Equal("3", cool.coolDownText.text);
        Run("wait 0.1");
        Assert.Equal("2", cool.coolDownText.text);
        Run("wait 1");
        Assert.Equal("1", cool.coolDownText.text);
        Assert.False(Drift.cooldownfinish);
        // Go turns taps on and marks the countdown finished. A second later the text clears and
        // the pause button appears.
        Run("wait 1");
        Assert.Equal("Go", cool.coolDownText.text);
        Assert.True(cool.EventSys.activeSelf && Drift.cooldownfinish);
        Assert.False(cool.PauseBtn.activeSelf);
        Run("wait 1");
        Assert.Equal("", cool.coolDownText.text);
        Assert.True(cool.PauseBtn.activeSelf);
    }

    [Fact]
    public void RaceClockCountsDownAfterGoAndFinishesAtZero()
    {
        // The clock shows 05:00 through the countdown and starts running only after Go.
        Run("MapSelectMenu.PlayMap 1", "wait 2");
        Assert.Equal("05:00", Drift.timeText.text);
        Run("wait 3.2");
        Assert.Equal("04:58", Drift.timeText.text);
        // With 1.4 s left, the clock shows 00:00 one second later and the finish panel opens.
        Run("set DriftCountAndTime.totalTimeFloat 1.4", "wait 1");
        Assert.Equal("00:00", Drift.timeText.text);
        Assert.True(Get<finishPoint>().FinishPanel.activeSelf);
        Assert.Equal("Total Time : 00:00", Get<finishPoint>().TotalTime.text);
    }

    [Fact]
    public void DriftPointsGrowWithTheMultiplierAndBankThreeSecondsAfterTheDrift()
    {
        Drive();
        // One second of drifting gives 102 points, and after 5 more seconds the multiplier is 2x.
        Run("set RCC_CarControllerV3.driftingNow true", "wait 1");
        Assert.True(Drift.driftUIObj.activeSelf);
        Assert.Equal("102", Drift.pointText.text);
        Run("wait 5");
        Assert.Equal("Multiple : 2x", Drift.multipleText.text);
        // Points bank 3 s after the drift ends, so there is nothing at 2.9 s and the total at 3.1
        // s.
        Run("set RCC_CarControllerV3.driftingNow false", "wait 2.9");
        Assert.Equal("", Drift.topCount.text);
        string points = Drift.pointText.text;
        Run("wait 0.2");
        Assert.Equal("TDP : " + points, Drift.topCount.text);
        Assert.False(Drift.driftUIObj.activeSelf);
        // A new drift starts at 4 here but at 2 after a crash, so banking keeps the 2x multiplier.
        Run("set RCC_CarControllerV3.driftingNow true");
        Assert.Equal("4", Drift.pointText.text);
        Run("wait 1", "set RCC_CarControllerV3.driftingNow false", "wait 3.1");
        // Banked drift time adds the 6 s of the first drift to just over 1 s of the second, about
        // 7.04.
        Assert.Equal(7.04, Drift.savedDT, 2);
    }

    [Fact]
    public void ACrashThrowsTheUnbankedDriftAway()
    {
        Drive();
        // A crash hides the drift display and drops its points. Nothing banks, and the next drift
        // starts back at 2.
        Run("set RCC_CarControllerV3.driftingNow true", "wait 6", "set RCC_CarControllerV3.crasheOsman true");
        Assert.False(Drift.driftUIObj.activeSelf);
        Run("set RCC_CarControllerV3.crasheOsman false", "set RCC_CarControllerV3.driftingNow false", "wait 5");
        Assert.Equal(0, Drift.savedDP);
        Assert.Equal("", Drift.topCount.text);
        Run("set RCC_CarControllerV3.driftingNow true");
        Assert.Equal("2", Drift.pointText.text);
    }

    [Fact]
    public void MultiplierAndBankedPointsReportTheirAchievementsAtTheirThresholds()
    {
        Drive();
        // The multiplier is 9 at 44 s and 10 at 46 s, which reports the 10x achievement once. It
        // is 25 after 75 s more.
        Run("set RCC_CarControllerV3.driftingNow true", "wait 44");
        Assert.Equal(9, Drift.maxMultiple);
        Assert.Empty(Social.reports);
        Run("wait 2");
        Assert.Equal(new[] { "achievement_10x_multiple 100" }, Social.reports);
        Run("wait 75", "set RCC_CarControllerV3.driftingNow false", "wait 3.1");
        Assert.Equal(25, Drift.maxMultiple);
        Assert.Contains("achievement_25x_multiple 100", Social.reports);
        Assert.Contains("achievement_100k_drift 100", Social.reports);
        Assert.DoesNotContain("achievement_250k_drift 100", Social.reports);
        // A further 40 s drift takes the banked total past 250000.
        Run("set RCC_CarControllerV3.driftingNow true", "wait 40", "set RCC_CarControllerV3.driftingNow false", "wait 3.1");
        Assert.True(Drift.savedDP >= 250000);
        Assert.Contains("achievement_250k_drift 100", Social.reports);
    }

    [Fact]
    public void FinishShowsTheSummarySavesAndPostsBestsAndPaysTheBaseReward()
    {
        Drive();
        // 75 s of drift time shows as 01:15, and 5000 points pay 40 cash and 4 gold.
        Run("set DriftCountAndTime.savedDP 5000", "set DriftCountAndTime.maxMultiple 4", "set DriftCountAndTime.savedDT 75", "finish");
        var finish = Get<finishPoint>();
        Assert.True(finish.FinishPanel.activeSelf);
        Assert.Equal("Total Drift Time : 01:15", finish.TotalDriftTime.text);
        Assert.Equal("Max Multiple : 4", finish.MaxMultiple.text);
        Assert.Equal("Total Drift Point : 5000", finish.TotalDriftPoint.text);
        Assert.Equal("40", finish.EarnedCash.text);
        Assert.Equal("4", finish.EarnedGold.text);
        Assert.Equal(4, PlayerPrefs.GetInt("MaxSavedMultiple"));
        Assert.Equal(5000, PlayerPrefs.GetInt("MaxSavedDriftPoint"));
        Assert.Equal(new[] { "leaderboard_max_multiple 4", "leaderboard_max_drift 5000" }, Social.reports);
        // Equal results after a restart are no new bests, so nothing more is posted. NotWatchAdd
        // pays the base reward: 1000 + 40 cash and 100 + 4 gold.
        Restart();
        Drive();
        Run("set DriftCountAndTime.savedDP 5000", "set DriftCountAndTime.maxMultiple 4", "finish");
        Assert.Equal(2, Social.reports.Count);
        Run("finishPoint.NotWatchAdd");
        Assert.Equal("1040", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("104", Get<PlayerPref>().Gold[0].text);
    }

    [Fact]
    public void FinishRunsOnceAndTheDoubleRewardIsNotPaidWithTheBaseOne()
    {
        // The saved best multiple of 9 beats 4, so only the drift best is posted.
        PlayerPrefs.SetInt("MaxSavedMultiple", 9);
        Drive();
        // Neither the second finish nor the clock running out after it may finish the race again,
        // so the summary keeps 5000.
        Run("set DriftCountAndTime.savedDP 5000", "set DriftCountAndTime.maxMultiple 4", "finish",
            "set DriftCountAndTime.savedDP 9000", "finish", "set DriftCountAndTime.totalTimeFloat 0", "wait 0.1");
        var finish = Get<finishPoint>();
        Assert.Equal("Total Drift Point : 5000", finish.TotalDriftPoint.text);
        Assert.Equal(new[] { "leaderboard_max_drift 5000" }, Social.reports);
        Assert.Equal(9, PlayerPrefs.GetInt("MaxSavedMultiple"));
        // The rewarded video pays double, 80 cash and 8 gold, and hides its button. NotWatchAdd
        // afterwards adds nothing.
        Run("set DriftCountAndTime.savedDP 5000", "InGameADS.RewardedGameFinish");
        Assert.False(finish.x2obj.activeSelf);
        Assert.Equal(1080, PlayerPrefs.GetInt("_coin"));
        Run("finishPoint.NotWatchAdd");
        Assert.Equal("1080", Get<PlayerPref>().Cash[0].text);
        Assert.Equal("108", Get<PlayerPref>().Gold[0].text);
        Drive();
        // A skipped video pays the base 40 instead, so 1080 + 40 gives 1120.
        Run("set DriftCountAndTime.savedDP 5000", "set DriftCountAndTime.maxMultiple 4", "finish",
            "set Advertisement.result Skipped", "InGameADS.RewardedGameFinish");
        Assert.Equal("1120", Get<PlayerPref>().Cash[0].text);
    }

    [Fact]
    public void MiniMapStaysOverTheCarTurnedWithIt()
    {
        Drive();
        // The mini map sits 100 above the car and turns with its heading. The x and z of its up
        // axis are sin 30° = 0.5 and cos 30° ≈ 0.866.
        Run("set RCC_CarControllerV3.transform.position 10,2,70", "set RCC_CarControllerV3.transform.eulerAngles 0,30,0");
        var map = Get<MiniMap>().transform;
        Assert.Equal("(10, 100, 70)", map.position.ToString());
        Assert.Equal(30, map.eulerAngles.y, 3);
        var up = map.rotation * new Vector3(0, 1, 0);
        Assert.Equal(0.5f, up.x, 3);
        Assert.Equal(0.866f, up.z, 3);
    }

    [Fact]
    public void TimedObjectIsRemovedAfterItsTimeOutLeavingDetachedChildren()
    {
        // Debris lives for 5 s: it is present at 4.9 s and gone at 5.1 s, and its child Cone is
        // detached and kept.
        Run("MapSelectMenu.PlayMap 1", "wait 4.9");
        Assert.Contains(Obj("Debris"), Engine.objects);
        Run("wait 0.2");
        Assert.DoesNotContain(Engine.objects, o => o.name == "Debris");
        Assert.Null(Obj("Cone").transform.parent);
        Run("finishPoint.NotWatchAdd", "PlayerPref.Hack", "MapSelectMenu.BuyMap 1");
        Drive(2);
        // With detaching turned off, the children are removed along with the object.
        Run("set TimedObjectDestructor.m_DetachChildren false", "wait 2");
        Assert.DoesNotContain(Engine.objects, o => o.name == "Cone");
    }

    [Fact]
    public void InGameVideoShowsASkippableVideo()
    {
        Drive();
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        // The console is restored in finally, so a failing Run still leaves output as it was.
        try { Run("InGameADS.VideoAds"); }
        finally { Console.SetOut(console); }
        Assert.Contains("Ad shown: video,", log.ToString());
        // A plain video pays nothing.
        Assert.Equal(1000, PlayerPrefs.GetInt("_coin"));
    }
}
