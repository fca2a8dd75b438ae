/*
 * Checks staff hiring and firing, random events with police help, stage wear and repair, fireworks
 * and garbage collection through the Game harness. Most checks count active objects by tag or wait
 * until a condition holds. Two helpers are shared: Festival readies a stage, runs the given calls
 * and starts the day, and Troubled finds the visitor whose problem alert is showing.
 */
using System;
using System.Linq;
using PopulationEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Staff, random events and police, stage wear, repair and fireworks, garbage.</summary>
public class StaffAndEventTests
{
    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so a hidden worker is not counted.
    /// </summary>
    static GameObject[] Tagged(string tag) { return GameObject.FindGameObjectsWithTag(tag); }

    [Fact]
    public void HiringAndFiringStaffSpawnsAndRemovesWorkers()
    {
        string folder = Game.Load();
        Game.SkipTutorial();
        // One beveragegirl, one security officer and two janitors are hired. The janitors show a
        // daily cost of $200, yet only one object carries the NPC_Maintainence tag.
        Game.Do("EmployeeManager.IncreaseEmployee beveragegirl", "EmployeeManager.IncreaseEmployee security", "EmployeeManager.IncreaseEmployee janitor", "EmployeeManager.IncreaseEmployee janitor");
        Assert.Equal("1", Game.Text("EmployeeManager.empValueText_BevGirl"));
        Assert.Equal("Day: $200", Game.Text("EmployeeManager.empValueCostDayText_Janitor"));
        Assert.Single(Tagged("NPC_Maintainence"));
        Assert.Single(Tagged("NPC_Police"));
        Vector3 start = Tagged("NPC_Police")[0].transform.position;
        Game.Do("wait 3");
        Assert.NotEqual(start, Tagged("NPC_Police")[0].transform.position);
        // An officer waits once at each spot, so its destination changes now and then, not on
        // every frame of a wait.
        UnityEngine.AI.NavMeshAgent officer = Tagged("NPC_Police")[0].GetComponent<UnityEngine.AI.NavMeshAgent>();
        Vector3 last = officer.destination;
        int changes = 0;
        // 3000 frames are stepped one at a time, and each new destination is counted; between 1
        // and 6 changes shows the officer both moves and waits.
        for (int frame = 0; frame < 3000; frame++)
        {
            PlayerLoop.Frame();
            if (officer.destination != last) { changes++; last = officer.destination; }
        }
        Assert.True(changes > 0 && changes <= 6, changes.ToString());
        Assert.Contains("\"emp_Janitor\":2", System.IO.File.ReadAllText(Game.PlayerSave));

        // Firing twice from one officer stops at 0 with a $0 daily cost; hiring twice then gives
        // two officers and two tagged objects.
        Game.Do("EmployeeManager.DecreaseEmployee security", "EmployeeManager.DecreaseEmployee security");
        Assert.Equal("0", Game.Text("EmployeeManager.empValueText_Security"));
        Assert.Equal("Day: $0", Game.Text("EmployeeManager.empValueCostDayText_Security"));
        Game.Do("EmployeeManager.IncreaseEmployee security", "EmployeeManager.IncreaseEmployee security");
        Assert.Equal(2, EmployeeManager.employeeSecurityAmt);
        Assert.Equal(2, Tagged("NPC_Police").Length);

        // After a reload the saved counts bring back the same workers, and a new hire adds to
        // them.
        Game.Load(folder: folder);
        Assert.Single(Tagged("NPC_Maintainence"));
        Assert.Equal(2, Tagged("NPC_Police").Length);
        Assert.Equal("2", Game.Text("EmployeeManager.empValueText_Janitor"));
        Game.Do("EmployeeManager.IncreaseEmployee security");
        Assert.Equal(3, Tagged("NPC_Police").Length);
        Game.NoErrors();
    }

    [Fact]
    public void SetEmployeeKeepsItsValueAndAnOfficerBringsTwoPolice()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.Do("EmployeeManager.IncreaseEmployee security");
        // With true, the text Ann is kept as a string; with false, the key ends as the integer 1
        // rather than the text x.
        Game.Do("EmployeeManager.SetEmployee true PlayerName Ann", "EmployeeManager.SetEmployee false EmployeeOfficer x");
        Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
        Assert.Equal(1, PlayerPrefs.GetInt("EmployeeOfficer"));
        // The officer hired before is not spawned again by the saves: one, and the key's two.
        Assert.Equal(3, Tagged("NPC_Police").Length);
        Game.Do("EmployeeManager.OpenEmployeesMenu");
        // The daily cost counts only the one hired officer: $100.
        Assert.Equal("Day: $100", Game.Text("EmployeeManager.empValueCostDayText_Security"));
        Game.NoErrors();
    }

    /// <summary>
    /// Runs the build calls before StartFestival, so any staff they hire exist when the day begins.
    /// </summary>
    static void Festival(params string[] build)
    {
        Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(0, 1);
        Game.Do(build);
        Game.Do("FestivalManager.StartFestival");
    }

    /// <summary>
    /// Returns the first visitor whose problem alert is active, or null when there is none.
    /// </summary>
    static NPCMotor Troubled() { return Object.FindObjectsOfType<NPCMotor>().FirstOrDefault(v => v.mEmotionScript.problemAlert.activeSelf); }

    [Fact]
    public void ARandomEventStopsAVisitorAndThePoliceHelp()
    {
        Festival("EmployeeManager.IncreaseEmployee security");
        Game.WaitFor(() => Game.Shown("RandomEvents.alertObj"), 40);
        NPCMotor visitor = Troubled();
        // The troubled visitor's agent is stopped, and the alert offers SendHelpBtn because an
        // officer was hired.
        Assert.True(visitor.agent.isStopped);
        Assert.Contains(Game.Text("RandomEvents.alertText"), Game.Get<RandomEvents>().randomEventTitles);
        Assert.True(Game.Shown("RandomEvents.SendHelpBtn"));
        Vector3 alert = visitor.mEmotionScript.problemAlert.transform.position;
        // Tapping the alert at its x and z sends the police: the alert hides and the officer
        // starts police work. The visitor walks on only after that work ends.
        Game.Do($"tap {alert.x} {alert.z}");
        Assert.False(Game.Shown("RandomEvents.alertObj"));
        Assert.False(visitor.mEmotionScript.problemAlert.activeSelf);
        NPCWander police = Tagged("NPC_Police")[0].GetComponent<NPCWander>();
        Assert.True(police.doingPolicework);
        Game.WaitFor(() => !police.doingPolicework);
        Assert.False(visitor.agent.isStopped);

        Game.WaitFor(() => Troubled() != null, 200);
        NPCMotor second = Troubled();
        // The second event is handled with the button instead of a tap.
        Game.Do("press RandomEvents.SendHelpBtn");
        Game.WaitFor(() => !second.agent.isStopped);
        Game.NoErrors();
    }

    [Fact]
    public void WithoutPoliceTheAlertAsksForSecurityAndTheNextEventFollows()
    {
        Festival();
        Game.WaitFor(() => Game.Shown("RandomEvents.alertObj"), 40);
        // Without an officer the alert asks for security and offers no help button; the alert then
        // hides itself within 4.3 seconds.
        Assert.True(Game.Shown("RandomEvents.needSecurityText"));
        Assert.False(Game.Shown("RandomEvents.SendHelpBtn"));
        Game.Do("wait 4.3");
        Assert.False(Game.Shown("RandomEvents.alertObj"));
        // No alert is showing 70 seconds later, yet another one appears within the next 90
        // seconds.
        Game.Do("wait 70");
        Assert.False(Game.Shown("RandomEvents.alertObj"));
        Game.WaitFor(() => Game.Shown("RandomEvents.alertObj"), 90);
        Game.NoErrors();
    }

    [Fact]
    public void AWornStageBreaksAndAMaintenanceWorkerRepairsIt()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(0, 0, 1, 2, 3);
        Game.Do("FestivalManager.StartFestival");
        StageInformation stage = Game.Get<FestivalManager>().stageInfo_Pendulum;
        Game.RunUntil(13, 0);
        // By 13:00 the stage's health has worn to between 0.3 and 0.45. Within 60 more seconds it
        // breaks: the repair marker shows and the band is hidden.
        Assert.InRange(stage.mStageHealth, 0.3f, 0.45f);
        Game.WaitFor(() => stage.stageRepairMarker.activeSelf, 60);
        Assert.False(stage.bandObject.activeSelf);
        Assert.Equal("Pendulum Stage is broken down. Send maintanence!", Game.Text("RandomEvents.alertText"));
        Assert.Equal("Your stage is breaking down due to overuse, tap the exclamation to fix it!", Game.Text("AwardManager.awardTextDescription"));

        Vector3 marker = stage.stageRepairMarker.transform.position;
        // With no maintenance worker, a tap on the marker does nothing. After a beveragegirl is
        // hired (the worker found by the NPC_Maintainence tag), the same tap restores full health
        // and clears the alert.
        Game.Do($"tap {marker.x} {marker.z}");
        Assert.True(stage.stageRepairMarker.activeSelf);
        Game.Do("EmployeeManager.IncreaseEmployee beveragegirl", "wait 0.5", $"tap {marker.x} {marker.z}");
        Assert.False(stage.stageRepairMarker.activeSelf);
        Assert.Equal(1, stage.mStageHealth);
        Assert.True(Tagged("NPC_Maintainence")[0].GetComponent<NPCWander>().doingMaintainence);
        Assert.False(Game.Shown("RandomEvents.alertObj"));

        // A second breakdown is repaired from the stage's popup for 1,500, and gives the award no more.
        AwardManager.awardMan.awardTextDescription.text = "";
        // A still-empty award text after the blanking proves that no award was shown. Health just
        // above 0 makes the stage break again by 14:01.
        stage.mStageHealth = 0.001f;
        Game.RunUntil(14, 1);
        Assert.True(stage.stageRepairMarker.activeSelf);
        Assert.Equal("", Game.Text("AwardManager.awardTextDescription"));
        int cash = PlayerManager.mCurrentCash;
        Vector3 at = stage.transform.position;
        // The tap beside the stage opens its popup, whose SetRepairStage spends 1,500 and restores
        // health to 1.
        Game.Do($"tap {at.x + 12} {at.z + 12}", "StageInfoPopup.SetRepairStage");
        Assert.Equal(cash - 1500, PlayerManager.mCurrentCash);
        Assert.Equal(1, stage.mStageHealth);
        Game.NoErrors();
    }

    [Fact]
    public void FireworksCostTenThousandAndLastFiveSeconds()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(0);
        Game.Do("tap 245 245", "StageInfoPopup.SetFireworks");
        Assert.True(Game.Shown("FireworksHelper.fwPopup"));
        int cash = PlayerManager.mCurrentCash;
        // Confirming spends 10,000, hides the popup and plays every firework; all of them are off
        // again 5.1 seconds later.
        Game.Do("press FireworksHelper.yesFW");
        Assert.Equal(cash - 10000, PlayerManager.mCurrentCash);
        Assert.False(Game.Shown("FireworksHelper.fwPopup"));
        StageInformation stage = Game.Get<FestivalManager>().stageInfo_Pendulum;
        Assert.All(stage.mFireworks, f => Assert.True(f.activeSelf && f.GetComponent<ParticleSystem>().isPlaying));
        Game.Do("wait 5.1");
        Assert.All(stage.mFireworks, f => Assert.False(f.activeSelf));

        // At 9,999, one short of the price, confirming spends nothing and the popup stays open.
        PlayerManager.mCurrentCash = 9999;
        Game.Do("StageInfoPopup.SetFireworks", "press FireworksHelper.yesFW");
        Assert.Equal(9999, PlayerManager.mCurrentCash);
        Assert.True(Game.Shown("FireworksHelper.fwPopup"));
        Game.NoErrors();
    }

    [Fact]
    public void AFullDumpsterCallsTheTruckWhichEmptiesItAndDrivesHome()
    {
        Game.Load();
        Game.SkipTutorial();
        // Vendor 16 is placed three times, with two copies dragged to other spots, and the three
        // are then found as DumpsterFill objects.
        Game.Do("FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 16", "FestivalManager.DoneSettingVendor",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 16", "drag 305 205 325 205", "FestivalManager.DoneSettingVendor",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 16", "drag 305 205 345 205", "FestivalManager.DoneSettingVendor");
        DumpsterFill[] bins = Object.FindObjectsOfType<DumpsterFill>();
        GarbageTruck truck = Game.Get<GarbageTruck>();
        Vector3 home = truck.transform.position;
        // At a crowd of 600 the theory below gives 0.01 per 12, which is 0.012 for each waited
        // second. A bin that starts empty reads about 0.62 after 52 seconds (trash0 showing) and
        // about 0.83 after 17 more (trash1 showing). It is full at 1 after 18 more.
        FestivalManager.totalCrowd = 600;
        Game.Do("wait 52");
        Assert.True(bins[0].trash0.activeSelf);
        Assert.False(bins[0].trash1.activeSelf);
        Game.Do("tap 305 205");
        Assert.Equal("Filled: " + Mathf.Round(bins[0].curAmt * 100) + "%", Game.Text("TilePropInfo_Dumpster.dumpsterFilledText"));
        Game.Do("FestivalManager.CloseDumpsterPopup", "wait 17");
        Assert.True(bins[0].trash1.activeSelf);
        Game.Do("wait 18");
        Assert.Equal(1, bins[0].curAmt);
        // A full bin sends the truck away from home. The bins are emptied in turn, each within 240
        // seconds, and the truck is back home within 120.
        Assert.NotEqual(home, truck.transform.position);
        Game.WaitFor(() => bins.Any(b => b.curAmt < 1));
        DumpsterFill emptied = bins.First(b => b.curAmt < 1);
        Assert.Equal(3, bins.Length);
        Assert.False(emptied.trash0.activeSelf);
        foreach (DumpsterFill waiting in bins.Where(b => b != emptied))
        {
            Game.WaitFor(() => waiting.curAmt < 1, 240);
            Assert.False(waiting.trash0.activeSelf);
        }
        Game.WaitFor(() => truck.transform.position == home, 120);
        Game.NoErrors();
    }

    /// <summary>
    /// The expected fill is before + rate × 12 over a 10-second wait, which matches the 1.2 time
    /// scale; at a crowd of 200 that is 0.005 × 12 = 0.06. With no crowd the bin must read 0, to
    /// three decimals.
    /// </summary>
    [Theory]
    [InlineData(0, 0f)]
    [InlineData(50, 0.001f)]
    [InlineData(200, 0.005f)]
    [InlineData(600, 0.01f)]
    public void ADumpsterFillsFasterWithABiggerCrowd(int crowd, float perSecond)
    {
        Game.Load();
        Game.SkipTutorial();
        Game.Do("FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 16", "FestivalManager.DoneSettingVendor");
        DumpsterFill bin = Object.FindObjectOfType<DumpsterFill>();
        FestivalManager.totalCrowd = crowd;
        float before = bin.curAmt;
        Game.Do("wait 10");
        Assert.Equal(crowd == 0 ? 0 : before + perSecond * 12, bin.curAmt, 3);
    }
}
