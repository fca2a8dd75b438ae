/*
 * Exercises start-up, the menu, new games, saving, restoring and scene control end to end: each
 * test loads a scene through the Game helper, drives it with command strings through Game.Do, and
 * asserts on static game state, UI text and the two save files. Game.Load returns the save folder,
 * and passing that folder back to a later Game.Load reopens the same saves, which is how the
 * restore tests check a round trip. Game.PlayerSave holds JSON read back as SaveManager.GameData,
 * while Game.TileSave is only checked for existence. Most tests finish with Game.NoErrors as a
 * last check.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start, main menu, new game and loading, saving, reset, scene control.</summary>
public class StartAndSaveTests
{
    [Fact]
    public void StartGoesToTheTownWithASavedPlayerNameElseToTheMenu()
    {
        // With no player name stored, Start is expected to settle on level 1.
        Game.Load("Start");
        Assert.Equal(1, PlayerLoop.loadedLevel);

        // The second run uses a new folder and a stored PlayerName, and Start must then pick level
        // 2 instead.
        string folder = Game.NewFolder();
        PlayerPrefs.SetString("PlayerName", "Ann");
        Game.Load("Start", folder);
        Assert.Equal(2, PlayerLoop.loadedLevel);
        Game.NoErrors();
    }

    [Fact]
    public void TheMenuSwipesAndLoadsTheTownThreeSecondsLater()
    {
        Game.Load("Menu");
        // The delay is bracketed: after 2.9 seconds the level must not have changed, and 0.2
        // seconds more (3.1 in total) must reach level 2, so only a delay inside that window
        // passes.
        Game.Do("MainMenu.LoadGame", "wait 2.9");
        Assert.Equal(1, PlayerLoop.loadedLevel);
        Game.Do("wait 0.2");
        Assert.Equal(2, PlayerLoop.loadedLevel);
        Game.NoErrors();
    }

    [Fact]
    public void TheMenuDeletesTheTileSaveOnceAfterAReset()
    {
        Game.Load();
        Assert.True(File.Exists(Game.TileSave));
        // comingFromReset is a static flag that the menu must act on and then clear, so only the
        // first menu visit after a reset removes the tile save while the player save stays.
        SaveManager.comingFromReset = true;
        // LoadMain only leaves for level 1 when the game is paused first, as the scene control
        // test shows, hence PauseUnPause before it.
        Game.Do("DayNightCycle.PauseUnPause", "DayNightCycle.LoadMain", "wait 0.1");
        Assert.False(File.Exists(Game.TileSave));
        Assert.False(SaveManager.comingFromReset);
        Assert.True(File.Exists(Game.PlayerSave));
    }

    [Fact]
    public void ANewGameWritesTheDefaultsAndShowsTheTutorial()
    {
        Game.Load();
        Assert.True(File.Exists(Game.PlayerSave) && File.Exists(Game.TileSave));
        var saved = Newtonsoft.Json.JsonConvert.DeserializeObject<SaveManager.GameData>(File.ReadAllText(Game.PlayerSave));
        Assert.Equal(95000, saved.curCash);
        Assert.Equal(1, saved.curDay);
        // Of the 12 concession slots only indices 0 and 4 start unlocked, of the 5 stages only
        // index 2, and every food stock starts at 50.
        Assert.Equal(new[] { 0, 4 }, Enumerable.Range(0, 12).Where(i => !saved.Locked_Concession[i]));
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 5).Where(i => !saved.Locked_Stages[i]));
        Assert.All(saved.currentFoodsBought, stock => Assert.Equal(50, stock));
        // The money label has a dollar sign, a space and thousands separators.
        Assert.Equal("$ 95,000", Game.Text("PlayerManager.mMoneyText"));
        Assert.Equal("Build your festival!", Game.Text("FestivalManager.curFestDayText"));
        Assert.True(Game.Shown("GameTutorial.tutorialObjects[0]"));

        // A new game later in the same session takes the defaults, not the session's values.
        Game.SkipTutorial();
        // Social marketing and a janitor change the running session's values; with both saves
        // deleted, the next game begun from the menu must write the defaults, not carry those
        // values over.
        Game.Do("MarketingManager.IncreaseSocial", "EmployeeManager.IncreaseEmployee janitor");
        File.Delete(Game.PlayerSave);
        File.Delete(Game.TileSave);
        // The 3.1-second wait covers the menu's three-second delay before level 2 loads.
        Game.Do("DayNightCycle.PauseUnPause", "DayNightCycle.LoadMain", "wait 0.1", "MainMenu.LoadGame", "wait 3.1");
        saved = Newtonsoft.Json.JsonConvert.DeserializeObject<SaveManager.GameData>(File.ReadAllText(Game.PlayerSave));
        Assert.Equal(0, saved.socialVal);
        Assert.Equal(0, saved.emp_Janitor);
        Assert.Equal("$ 0", Game.Text("MarketingManager.socialTextAmt"));
        Game.NoErrors();
    }

    [Fact]
    public void ALaterLoadRestoresWhatWasSaved()
    {
        string folder = Game.Load();
        var tutorial = Game.Get<GameTutorial>();
        // Jumping to stage 28 and advancing once ends the tutorial, so the rest runs outside it
        // and the reloaded scene must have no Tutorial object.
        tutorial.currentTutorialStage = 28;
        tutorial.SelectNextStage();
        // Builds one of each kind of state a save must carry: stage 2 bought, dragged to (255,
        // 275) and rotated once, food stand 1 placed, a beverage worker, social marketing and
        // talent 0 hired.
        Game.Do("UpgradesManager.BuyAStage 2", "drag 235 235 255 275", "FestivalManager.RotateStage", "FestivalManager.DoneSettingStage",
            "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 1", "FestivalManager.DoneSettingVendor",
            "EmployeeManager.IncreaseEmployee beveragegirl", "MarketingManager.IncreaseSocial",
            "TimelineCoordinator.SelectATalent 0", "HireTalent.HireTalentFunction");
        AwardManager.GiveAward("25Attendees");
        Game.Get<CampGround>().ShowATent(3);
        FoodManager.foodMan.currentRevSold[0] = 12;
        FoodManager.foodMan.currentAmtSpentOnFood[0] = 60;
        int cash = PlayerManager.mCurrentCash;
        int cars = Game.Get<TrafficManager>().currentTrafficVehicles.Count;
        // Going to the background writes the saves that the reload below reads.
        Game.Do("background");

        Game.Load(folder: folder);
        Assert.Equal(cash, PlayerManager.mCurrentCash);
        Assert.True(UpgradesManager.stagesBought[2]);
        GameObject stage = GameObject.FindGameObjectWithTag("Stage");
        // The stage keeps its dragged x and z with y at 5, and one rotation leaves it at 270
        // degrees, compared to one decimal place.
        Assert.Equal(new Vector3(255, 5, 275), stage.transform.position);
        Assert.Equal(270, stage.transform.eulerAngles.y, 1);
        // The reloaded stage must also be linked again as FestivalManager's stageInfo_Pendulum,
        // not only re-created.
        Assert.Same(stage.GetComponent<StageInformation>(), Game.Get<FestivalManager>().stageInfo_Pendulum);
        Assert.Equal(new Vector3(305, 5, 205), GameObject.FindGameObjectWithTag("Concessions").transform.position);
        Assert.False(Game.Get<PlayerManager>().lockStatus_Concession[6]);
        // The one hired beverage worker must come back as exactly one object with the
        // NPC_Maintainence tag.
        Assert.Single(GameObject.FindGameObjectsWithTag("NPC_Maintainence"));
        // One IncreaseSocial step is stored and restored as 1000.
        Assert.Equal(1000, MarketingManager.socialVal);
        Assert.Equal(12, FoodManager.foodMan.currentRevSold[0]);
        Assert.Equal(60, FoodManager.foodMan.currentAmtSpentOnFood[0]);
        Assert.True(Game.Get<TimelineCoordinator>().talentBought[0]);
        Assert.Equal(cars, Game.Get<TrafficManager>().currentTrafficVehicles.Count);
        // The visitor shown in tent 3 must be restored within 1 unit of that tent.
        Vector3 tent = Game.Get<CampGround>().tentsToAppear[3].transform.position;
        Assert.True(Vector3.Distance(tent, GameObject.FindGameObjectWithTag("PersonNPC").transform.position) < 1);
        Assert.False(GameObject.Find("Tutorial"));
        Game.NoErrors();
    }

    [Fact]
    public void ChangesAndTheBackgroundSaveBothFiles()
    {
        Game.Load();
        File.Delete(Game.PlayerSave);
        File.Delete(Game.TileSave);
        // With both files removed, one employee change must rewrite the player save with
        // emp_Janitor at 1 and also recreate the tile save.
        Game.Do("EmployeeManager.IncreaseEmployee janitor");
        Assert.Contains("\"emp_Janitor\":1", File.ReadAllText(Game.PlayerSave));
        Assert.True(File.Exists(Game.TileSave));
        Game.NoErrors();
    }

    [Fact]
    public void TheBackgroundDeletesTheSavesInTheTutorialAndSavesAStageBeingMovedAsNotBought()
    {
        Game.Load();
        // A fresh game is still in the tutorial, where going to the background removes both saves
        // instead of writing them.
        Game.Do("background");
        Assert.False(File.Exists(Game.PlayerSave) || File.Exists(Game.TileSave));

        FestivalManager.isInGameTutorial = false;
        // A stage bought but not yet placed is saved with B3 false, so leaving mid-placement keeps
        // no stage that was never set down; finishing placement on return still marks
        // stagesBought[2].
        Game.Do("UpgradesManager.BuyAStage 2", "background");
        Assert.Contains("\"B3\":false", File.ReadAllText(Game.PlayerSave));
        Assert.True(File.Exists(Game.TileSave));
        Game.Do("foreground", "FestivalManager.DoneSettingStage");
        Assert.True(UpgradesManager.stagesBought[2]);

        // While StartedFestival is set, going to the background writes no player save.
        FestivalManager.StartedFestival = true;
        File.Delete(Game.PlayerSave);
        Game.Do("background");
        Assert.False(File.Exists(Game.PlayerSave));
    }

    [Fact]
    public void ResetGameClearsThePurchasesAndTheGround()
    {
        string folder = Game.Load();
        FestivalManager.isInGameTutorial = false;
        // The janitor count is put in PlayerPrefs as well, so the reset can be checked to remove
        // that key.
        PlayerPrefs.SetInt("EmployeeJanitor", 2);
        Game.Do("UpgradesManager.BuyAStage 2", "FestivalManager.DoneSettingStage", "TimelineCoordinator.SelectATalent 0", "HireTalent.HireTalentFunction");
        // ResetGame called straight from the game leaves the level at 2; only after the settings
        // menu is open does the same call go to level 1.
        Game.Do("EmployeeManager.IncreaseEmployee janitor", "FestivalManager.ResetGame");
        Assert.Equal(2, PlayerLoop.loadedLevel);
        Game.Do("UIManager.SettingsMenu", "FestivalManager.ResetGame", "wait 0.1");
        Assert.Equal(1, PlayerLoop.loadedLevel);
        Assert.False(PlayerPrefs.HasKey("EmployeeJanitor"));
        Assert.False(File.Exists(Game.TileSave));
        // The rewritten save holds the default cash, neither stage 2 nor talent 0, and no
        // janitors.
        var saved = Newtonsoft.Json.JsonConvert.DeserializeObject<SaveManager.GameData>(File.ReadAllText(Game.PlayerSave));
        Assert.Equal(95000, saved.curCash);
        Assert.False(saved.B3 || saved.talentsBought[0]);
        Assert.Equal(0, saved.emp_Janitor);

        // Four seconds covers the menu delay; the town must then hold no stage and no tile marked
        // used.
        Game.Do("MainMenu.LoadGame", "wait 4");
        Assert.Equal(2, PlayerLoop.loadedLevel);
        Assert.Null(GameObject.FindGameObjectWithTag("Stage"));
        Assert.DoesNotContain(Game.Get<GridTiles>().tilePropScripts, t => t.tileUsed);
        Game.NoErrors();
    }

    [Fact]
    public void SceneControlsReloadRestartQuitAndPause()
    {
        Game.Load();
        Game.Do("press ResetButton");
        Assert.Equal(0, PlayerLoop.loadedLevel);

        Game.Load();
        // Renaming the manager marks the old instance; after Restart the name is back to Manager,
        // so the scene was rebuilt rather than kept.
        Game.Get<FestivalManager>().name = "Old";
        Game.Do("RestartScene.Restart", "wait 0.1");
        Assert.Equal(2, PlayerLoop.loadedLevel);
        Assert.Equal("Manager", Game.Get<FestivalManager>().name);

        Game.Do("DayNightCycle.PauseUnPause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Game.Shown("DayNightCycle.pauseMenu"));
        Game.Do("DayNightCycle.PauseUnPause");
        // Unpausing restores a time scale of 1.2, not 1.
        Assert.Equal(1.2f, Time.timeScale);

        Game.SkipTutorial();
        Game.ReadyStage(0, 0);
        Game.Do("DayNightCycle.LoadMain");
        Assert.Equal(2, PlayerLoop.loadedLevel);
        Game.Do("DayNightCycle.PauseUnPause", "DayNightCycle.LoadMain");
        Assert.Equal(1, PlayerLoop.loadedLevel);
        // Starting a festival with no stage readied shows noStagePopup; once a stage is readied,
        // the global band multiplier equals talent 0's multiplier.
        Game.Do("MainMenu.LoadGame", "wait 4", "FestivalManager.StartFestival");
        Assert.True(Game.Shown("FestivalManager.noStagePopup"));
        Game.ReadyStage(0, 0);
        Assert.Equal(Game.Get<TimelineCoordinator>().talentMultipliers[0], TimelineCoordinator.Global_BandMultiplier);

        Game.Load();
        Game.Do("key Escape");
        Assert.True(PlayerLoop.QuitRequested);
        Game.NoErrors();
    }
}
