/*
 * Plays the tutorial through every stage from 0 to 29 with the commands a player would use,
 * checking currentTutorialStage after each group of actions. Step runs one group and asserts the
 * stage reached, so a group that skips ahead or stalls fails right there; Book builds the three
 * commands that select a timeline slot, pick a talent and confirm it. The groups must run in this
 * order, because each stage waits for the action the stage before it asked for.
 */
using System.IO;
using Xunit;

/// <summary>The tutorial, walked from stage 0 to 29 the way its buttons and watchers move it.</summary>
public class TutorialTests
{
    static void Step(GameTutorial tutorial, int stage, params string[] commands)
    {
        Game.Do(commands);
        Assert.Equal(stage, tutorial.currentTutorialStage);
    }

    static string[] Book(int slot, int talent)
    {
        return new[] { "TimelineCoordinator.SelectTilelineTile Stage1Slot" + slot, "Talent" + talent + ":TalentSelect.SetCurTalent", "TimelineCoordinator.ChooseSelectedTalent" };
    }

    [Fact]
    public void TheTutorialWalksFromItsFirstToItsLastStage()
    {
        Game.Load();
        var tutorial = Game.Get<GameTutorial>();
        Assert.True(FestivalManager.isInGameTutorial);
        // The tutorial opens on its own after the start delay: stage 0 within 4 seconds, then
        // stage 1 0.3 seconds later.
        Step(tutorial, 0, "wait 4");
        Step(tutorial, 1, "wait 0.3");
        Step(tutorial, 2, "press GameTutorial.buttons[0]");
        // Hiring two talents moves the stage from 2 to 3.
        Step(tutorial, 3, "TimelineCoordinator.SelectATalent 0", "HireTalent.HireTalentFunction", "TimelineCoordinator.SelectATalent 1", "HireTalent.HireTalentFunction");
        // Each of the three button presses moves the tutorial on by one stage, from 3 to 6.
        Step(tutorial, 6, "press GameTutorial.buttons[4]", "press GameTutorial.buttons[5]", "press GameTutorial.buttons[6]");
        Step(tutorial, 7, "UpgradesManager.BuyAStage 0", "press GameTutorial.buttons[7]");
        // Placing stage 0 at (255, 275) and pressing two buttons moves the tutorial from 7 to 9.
        Step(tutorial, 9, "drag 235 235 255 275", "FestivalManager.DoneSettingStage", "press GameTutorial.buttons[8]", "press GameTutorial.buttons[9]");
        Step(tutorial, 10, "TimelineCoordinator.SelectTilelineTile Stage1Slot0", "press Stage1Slot0");
        Step(tutorial, 11, "Talent0:TalentSelect.SetCurTalent", "TimelineCoordinator.ChooseSelectedTalent", "press GameTutorial.selectBtnTalSet");
        // Booking talent 0 in slot 1 reaches stage 12; talent 1 in slots 7 and 8 leaves it at 12,
        // and only the booking in slot 9 moves it to 13.
        Step(tutorial, 12, Book(1, 0));
        Game.Do(Book(7, 1));
        Game.Do(Book(8, 1));
        Step(tutorial, 13, Book(9, 1));
        Step(tutorial, 14, "press GameTutorial.manageItems[0]");
        Step(tutorial, 15, "MarketingManager.IncreaseSocial", "MarketingManager.IncreaseStreet", "MarketingManager.IncreaseTele");
        Step(tutorial, 16, "press GameTutorial.manageItems[1]");
        Step(tutorial, 17, "EmployeeManager.IncreaseEmployee beveragegirl", "EmployeeManager.IncreaseEmployee janitor", "EmployeeManager.IncreaseEmployee security");
        Step(tutorial, 19, "press GameTutorial.manageItems[3]", "press GameTutorial.buttons[10]");
        // Vendor 18 is dragged to (105, 5), away from the spot at (305, 205) where the following
        // vendors are placed.
        Step(tutorial, 20, "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 18", "drag 105 25 105 5", "FestivalManager.DoneSettingVendor");
        Step(tutorial, 21, "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 1", "press GameTutorial.concessionItems[0]");
        Step(tutorial, 22, "FestivalManager.DoneSettingVendor");
        Step(tutorial, 23, "tap 305 205", "FoodVendorPrices.IncreaseItemCost");
        // Stands 26, 4 and 12 are each dragged 20 units further along x from (305, 205), so none
        // lands on the one placed before it.
        Step(tutorial, 24, "FestivalManager.CloseVendPopup", "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 26", "drag 305 205 325 205", "FestivalManager.DoneSettingVendor");
        Step(tutorial, 25, "tap 325 205", "FoodVendorPrices.IncreaseItemCost");
        Step(tutorial, 26, "FestivalManager.CloseVendPopup", "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 4", "press GameTutorial.miscItems[5]");
        Step(tutorial, 27, "drag 305 205 345 205", "FestivalManager.DoneSettingVendor");
        Step(tutorial, 28, "FestivalManager.OpenConstructWindow", "FestivalManager.SetVendor 12", "press GameTutorial.miscItems[6]");
        Step(tutorial, 29, "drag 305 205 365 205", "FestivalManager.DoneSettingVendor");

        // Once stage 29 is reached the tutorial flag is cleared, the start button works,
        // didTutorial is saved and slot 2 becomes usable.
        Assert.False(FestivalManager.isInGameTutorial);
        Assert.True(Game.Find("GameTutorial.startFestBtn").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Contains("\"didTutorial\":true", File.ReadAllText(Game.PlayerSave));
        Assert.True(Game.Find("Stage1Slot2").GetComponent<UnityEngine.UI.Button>().interactable);
        // Stage 29's panel gives way to the final part within 4.8 seconds, and 2.6 seconds later
        // that part and the Tutorial object are both gone.
        Game.Do("wait 4.8");
        Assert.False(Game.Shown("GameTutorial.tutorialObjects[29]"));
        Assert.True(Game.Shown("GameTutorial.final_Part"));
        Game.Do("wait 2.6");
        Assert.False(Game.Shown("GameTutorial.final_Part"));
        Assert.False(Game.Shown("Tutorial"));
        Game.NoErrors();
    }
}
