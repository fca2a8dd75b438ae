/*
 * Plays through a festival day with the Game test harness. Each test starts with Game.Load, often
 * skips the tutorial, and drives play through named calls, taps, drags and waits in Game.Do or
 * RunUntil. It then checks UI text, visibility and static manager fields. The tests cover ticket
 * pricing, hiring and booking talent, starting the day, the rating, the clock, stage performances
 * and the midnight report, and most end with Game.NoErrors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The festival day.</summary>
public class FestivalDayTests
{
    [Fact]
    public void TheTenTicketButtonsChangeTheirPriceAndTheCrowdMultiplier()
    {
        Game.Load();
        // Each price moves a net single step: down for the regular, all-star and car tickets, and
        // up for the big balla and RV tickets.
        Game.Do("FestivalManager.DecreaseRegularTicketCost", "FestivalManager.IncreaseAllStarTicketCost", "FestivalManager.DecreaseAllStarTicketCost",
            "FestivalManager.DecreaseAllStarTicketCost", "FestivalManager.IncreaseBigBallaTicketCost", "FestivalManager.DecreaseBigBallaTicketCost",
            "FestivalManager.IncreaseBigBallaTicketCost", "FestivalManager.IncreaseCarTicketCost", "FestivalManager.DecreaseCarTicketCost",
            "FestivalManager.DecreaseCarTicketCost", "FestivalManager.IncreaseRVTicketCost", "FestivalManager.DecreaseRVTicketCost", "FestivalManager.IncreaseRVTicketCost");
        Assert.Equal("$145", Game.Text("FestivalManager.mTicketInput"));
        Assert.Equal("$90", Game.Text("FestivalManager.mTicketAllStar"));
        Assert.Equal("$410", Game.Text("FestivalManager.mTicketBigBallas"));
        Assert.Equal("$70", Game.Text("FestivalManager.mTicketCar"));
        Assert.Equal("$135", Game.Text("FestivalManager.mTicketRVTrailer"));
        // Only the regular, RV and car prices feed the multiplier: 145/1000 + 135/7000 + 70/7000 =
        // 0.145 + about 0.0193 + 0.01, about 0.1743, compared to five decimal places.
        Assert.Equal(145 / 1000f + 135 / 7000f + 70 / 7000f, FestivalManager.Global_FestivalTicketMultiplier, 5);
        Game.NoErrors();
    }

    [Fact]
    public void TicketPricesStayWithinOneToAThousandAndTheRegularPriceUnderItsDailyCap()
    {
        Game.Load();
        // Forty decreases and seventy increases are more than enough to reach the $1 floor and the
        // $1000 ceiling.
        for (int i = 0; i < 40; i++) Game.Do("FestivalManager.DecreaseRegularTicketCost", "FestivalManager.DecreaseAllStarTicketCost");
        for (int i = 0; i < 70; i++) Game.Do("FestivalManager.IncreaseBigBallaTicketCost");
        Assert.Equal("$1", Game.Text("FestivalManager.mTicketInput"));
        Assert.Equal("$1", Game.Text("FestivalManager.mTicketAllStar"));
        Assert.Equal("$1000", Game.Text("FestivalManager.mTicketBigBallas"));
        for (int i = 0; i < 6; i++) Game.Do("FestivalManager.IncreaseRegularTicketCost");
        Assert.Equal("$21", Game.Text("FestivalManager.mTicketInput"));
        // Six increases from $1 stop at $21; after the festival day is set to 3, the same six
        // increases stop at $36, so the regular price's cap rises with the day.
        FestivalManager.currentFestivalDay = 3;
        for (int i = 0; i < 6; i++) Game.Do("FestivalManager.IncreaseRegularTicketCost");
        Assert.Equal("$36", Game.Text("FestivalManager.mTicketInput"));
    }

    [Fact]
    public void ATalentIsHiredForItsCost()
    {
        Game.Load();
        Game.SkipTutorial();
        // Selecting talent 2 opens the confirmation popup; HireTalentFunction then spends its
        // cost, leaving 85000 cash, and closes the popup.
        Game.Do("TimelineCoordinator.SelectATalent 2");
        Assert.Equal("Are you sure you want to hire The Tent Poles?", Game.Text("HireTalent.Title"));
        Assert.True(Game.Shown("HireTalent.obj"));
        Game.Do("HireTalent.HireTalentFunction");
        Assert.Equal(85000, PlayerManager.mCurrentCash);
        Assert.False(Game.Shown("HireTalent.obj"));
        // A bought talent opens no popup again, its shop button is disabled and greyed, and the
        // purchase is written to the player save at index 2.
        Game.Do("TimelineCoordinator.SelectATalent 2");
        Assert.False(Game.Shown("HireTalent.obj"));
        Button shop = Game.Get<TimelineCoordinator>().talentDealershipButtons[2];
        Assert.False(shop.interactable);
        Assert.Equal(Color.grey, shop.GetComponent<Image>().color);
        Assert.Contains("\"talentsBought\":[false,false,true,", File.ReadAllText(Game.PlayerSave));

        // With 100 cash, talent 3 is unaffordable: the not-enough-money panel shows, and calling
        // HireTalentFunction anyway leaves the cash and talentBought[3] unchanged.
        PlayerManager.mCurrentCash = 100;
        Game.Do("TimelineCoordinator.SelectATalent 3");
        Assert.True(Game.Shown("TimelineCoordinator.notEnoughMoney"));
        Game.Do("HireTalent.HireTalentFunction");
        Assert.Equal(100, PlayerManager.mCurrentCash);
        Assert.False(Game.Get<TimelineCoordinator>().talentBought[3]);
        Game.NoErrors();
    }

    [Fact]
    public void ATalentIsBookedOnTheTimelineAndItsCostCountedOnce()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(4);
        var timeline = Game.Get<TimelineCoordinator>();
        // Selecting Stage3Slot2 opens the talent list, and SetCurTalent highlights Talent4.
        // ChooseSelectedTalent then closes the list and writes the act's name into the slot, which
        // can no longer be pressed or reopened.
        Game.Do("TimelineCoordinator.SelectTilelineTile Stage3Slot2");
        Assert.True(Game.Shown("TimelineCoordinator.talScrollBox"));
        Game.Do("Talent4:TalentSelect.SetCurTalent");
        Assert.True(Game.Find("Talent4").GetComponent<TalentSelect>().highlight.activeSelf);
        Game.Do("TimelineCoordinator.ChooseSelectedTalent");
        Assert.False(Game.Shown("TimelineCoordinator.talScrollBox"));
        Assert.Equal("DJ Glowstick", Game.Text("Stage3Slot2"));
        Assert.True(Game.Find("Stage3Slot2").GetComponent<Text>().enabled);
        Assert.False(Game.Find("Stage3Slot2").GetComponent<Button>().interactable);
        Game.Do("TimelineCoordinator.SelectTilelineTile Stage3Slot2");
        Assert.False(Game.Shown("TimelineCoordinator.talScrollBox"));
        Game.Do("TimelineCoordinator.SelectTilelineTile Stage3Slot4", "Talent5:TalentSelect.SetCurTalent", "TimelineCoordinator.CancelTimelineTile");
        Assert.False(Game.Find("Talent5").GetComponent<TalentSelect>().highlight.activeSelf);
        // Stage3Slot2 is stored at index 2 of the Pendulum stage's event arrays, as a Band event
        // with band number 4.
        StageInformation stage = Game.Get<FestivalManager>().stageInfo_Pendulum;
        Assert.Equal("Band", stage.eventTimeStrings[2]);
        Assert.Equal(4, stage.eventBandNumber[2]);
        // A slot confirmed with no act chosen since it was selected stays free.
        Game.Do("TimelineCoordinator.SelectTilelineTile Stage3Slot7", "TimelineCoordinator.ChooseSelectedTalent");
        Assert.Equal("", stage.eventTimeStrings[7]);
        var costs = TimelineCoordinator.totalBandCosts;
        // Picking Talent4 again and confirming must leave totalBandCosts exactly as it was.
        Game.Do("Talent4:TalentSelect.SetCurTalent", "TimelineCoordinator.ChooseSelectedTalent", "TimelineCoordinator.CancelTimelineTile");
        Assert.Equal(costs, TimelineCoordinator.totalBandCosts);
        Game.Book(3, 3, 4);
        // The total of 15000 is the single cost BandManager lists for DJ Glowstick, even though
        // Talent4 has been chosen more than once; the band multiplier becomes 0.9.
        Assert.Equal(15000, TimelineCoordinator.totalBandCosts);
        Assert.Equal(0.9f, TimelineCoordinator.Global_BandMultiplier, 5);
        Assert.True(FestivalManager.hasBand);

        // Dragging TalentTile1 onto a selected slot books band 1 there, hides the tile and adds
        // 23000 - 15000 = 8000 to the total.
        Game.Do("TimelineCoordinator.SelectTilelineTile Stage3Slot5", "uidrag TalentTile1");
        Assert.Equal(1, stage.eventBandNumber[5]);
        Assert.False(Game.Shown("TalentTile1"));
        Assert.Equal(23000, TimelineCoordinator.totalBandCosts);

        // Cancelling a selected slot clears currentSelectedTimeSlot and leaves that slot's event
        // empty.
        Game.Do("TimelineCoordinator.SelectTilelineTile Stage3Slot6", "TimelineCoordinator.CancelTimelineTile");
        Assert.Null(timeline.currentSelectedTimeSlot);
        Assert.Equal("", stage.eventTimeStrings[6]);
        Game.NoErrors();
    }

    [Fact]
    public void StartingTheDayNeedsAStageAndABandThenTheCrowdComes()
    {
        Game.Load();
        Game.SkipTutorial();
        // With no stage the start is refused with noStagePopup; the popup is hidden by hand so
        // that the next check sees it shown again.
        Game.Do("FestivalManager.StartFestival");
        Assert.True(Game.Shown("FestivalManager.noStagePopup"));
        Game.Find("FestivalManager.noStagePopup").SetActive(false);
        // A stage that is bought and placed is still refused, since the day also needs a band.
        Game.Do("UpgradesManager.BuyAStage 2", "FestivalManager.DoneSettingStage", "FestivalManager.StartFestival");
        Assert.True(Game.Shown("FestivalManager.noStagePopup"));
        Assert.False(FestivalManager.StartedFestival);

        Game.ReadyStage(0, 0);
        // The first StartFestival only opens a waiting period at 11:50 am; after 4.2 seconds a
        // second call starts day 1 with a crowd of 10 and no attendees counted yet.
        Game.Do("FestivalManager.StartFestival");
        Assert.Equal("Congratulations on your new festival!", Game.Text("AwardManager.awardTextDescription"));
        Assert.Equal("Wait for it...", Game.Text("FestivalManager.curFestDayText"));
        Assert.Equal("11:50 am", Game.Text("DayNightCycle.mTimeText"));
        // While the day waits to begin, a tapped stage opens without moving or selling.
        Game.Do("tap 235 235");
        Assert.True(Game.Shown("FestivalManager.mStageInfo"));
        Assert.False(Game.Find("TilesManager.editMoveBtn").GetComponent<Button>().interactable);
        Game.Do("FestivalManager.SetStageUnSelected");
        Game.Do("wait 4.2", "FestivalManager.StartFestival");
        Assert.True(FestivalManager.StartedFestival);
        Assert.Equal("Day: 1", Game.Text("FestivalManager.curFestDayText"));
        Assert.Equal("Rating: 1", Game.Text("FestivalManager.mRatingText"));
        Assert.Equal(10, FestivalManager.totalCrowd);
        Assert.Equal("Attendees: 0", Game.Text("ReportsManager.curAttendeesText"));
        // The hints come on a timer: the trash-can hint 33 seconds after the start, and the
        // campground hint 8.4 seconds after that.
        Game.Do("wait 33");
        Assert.Equal("You'll need to place trash cans around your festival.", Game.Text("AwardManager.awardTextDescription"));
        Game.Do("wait 8.4");
        Assert.Equal("Campgrounds allow more people to come. Build one!", Game.Text("AwardManager.awardTextDescription"));
        Game.NoErrors();
    }

    /// <summary>
    /// Each row sets only the social marketing value and the band multiplier before BeginFestival.
    /// Values of 0, 40000, 80000 and 160000 with a multiplier of 1 give ratings 1 to 4, and 200000
    /// with a multiplier of 2 gives 5.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 1)]
    [InlineData(40000, 1, 2)]
    [InlineData(80000, 1, 3)]
    [InlineData(160000, 1, 4)]
    [InlineData(200000, 2, 5)]
    public void TheRatingBandsFollowTheCrowdEstimate(float marketing, float bandMultiplier, int rating)
    {
        Game.Load();
        MarketingManager.socialVal = marketing;
        TimelineCoordinator.Global_BandMultiplier = bandMultiplier;
        FestivalManager.BeginFestival();
        Assert.Equal("Rating: " + rating, Game.Text("FestivalManager.mRatingText"));
    }

    [Fact]
    public void TheClockShowsTwelveHourTimeMovesTheSunAndSwitchesTheStreetLights()
    {
        Game.Load();
        // At 9:30 am the sun sits at the cycle's own x position, to two decimals.
        Game.RunUntil(9, 30);
        Assert.Equal("9:30 am", Game.Text("DayNightCycle.mTimeText"));
        Vector3 sun = Game.Get<DayNightCycle>().sun.transform.position;
        Assert.Equal(Game.Get<DayNightCycle>().transform.position.x, sun.x, 2);
        Game.RunUntil(13, 5);
        // The afternoon appears in 12-hour form as 1:05 pm, and the sun has left its 9:30
        // position.
        Assert.Equal("1:05 pm", Game.Text("DayNightCycle.mtimeText_Started"));
        Assert.NotEqual(sun, Game.Get<DayNightCycle>().sun.transform.position);
        Game.RunUntil(21, 0);
        // Street lights are on at 21:00 and off again by 6:00 the next morning.
        Assert.True(Game.Shown("DayNightCycle.streetlights[3]"));
        Game.RunUntil(6, 0);
        Assert.False(Game.Shown("DayNightCycle.streetlights[0]"));

        // PauseTime sets the time scale to 0, and RegularTime sets it to 1.2 rather than 1.
        Game.Do("DayNightCycle.PauseTime");
        Assert.Equal(0, Time.timeScale);
        Game.Do("DayNightCycle.RegularTime");
        Assert.Equal(1.2f, Time.timeScale);
        Game.NoErrors();
    }

    [Fact]
    public void ABookedHourPlaysAndTheSameBandCarriesOnUntilAFreeHour()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(0, 0, 1);
        Game.Do("UpgradesManager.BuyAStage 0", "drag 235 235 175 235", "FestivalManager.DoneSettingStage");
        Game.Do("EmployeeManager.IncreaseEmployee beveragegirl", "FestivalManager.StartFestival");
        StageInformation stage = Game.Get<FestivalManager>().stageInfo_Pendulum;
        // At 12:10 the booked hour is playing: the band is shown, the audio is on, and every light
        // is active and following.
        Game.RunUntil(12, 10);
        Assert.True(stage.bandObject.activeSelf);
        Assert.True(stage.audSrc.isPlaying);
        Assert.All(stage.lightObjects, l => Assert.True(l.activeSelf && l.GetComponent<LeadLight>().following));
        Game.RunUntil(12, 50);
        // RepairStage at 12:50 restores the stage before the 13:10 check; the worn-stage test
        // shows that a broken stage hides its band.
        stage.RepairStage();
        Game.RunUntil(13, 10);
        Assert.True(stage.bandObject.activeSelf);
        Assert.Contains(stage.curNPCmotors, m => m.atEvent);
        // By 14:10 the hour is free, so the band is hidden and the audio stops.
        Game.RunUntil(14, 10);
        Assert.False(stage.bandObject.activeSelf);
        Assert.False(stage.audSrc.isPlaying);
        Game.NoErrors();
    }

    [Fact]
    public void AtMidnightTheDayEndsWithItsReport()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(0, 0);
        Game.Do("EmployeeManager.IncreaseEmployee beveragegirl", "MarketingManager.IncreaseSocial", "FestivalManager.StartFestival");
        // Cash and attendees are read a minute before midnight so that the report's changes can be
        // measured against them.
        Game.RunUntil(23, 59);
        int cash = PlayerManager.mCurrentCash;
        int attendees = FestivalManager.totalAttendeePopulation;
        Assert.True(attendees > 0);
        // A sale count is planted so the end of the day can be seen resetting it to 0.
        FoodManager.foodMan.currentAmtsSold[0] = 3;
        Game.RunUntil(0, 0);
        Game.Do("wait 0.1");

        Assert.False(FestivalManager.StartedFestival);
        Assert.Equal("Day: 2", Game.Text("FestivalManager.curFestDayText"));
        Assert.Equal("Congratulations, your festival has ended for the day!", Game.Text("AwardManager.awardTextDescription"));
        Assert.Equal(attendees, SaveManager.cumulAttendees);
        // Cash falls by 1,100: the $100 Stage Crew wage that the report lists, plus 1,000 more.
        Assert.Equal(cash - 1000 - 100, PlayerManager.mCurrentCash);
        Assert.Equal("Stage Crew:      $100", Game.Text("EmployeeManager.mBevGirlText"));
        Assert.Equal("Total Costs: $100", Game.Text("EmployeeManager.totalCostText"));
        Assert.Equal("Money Total: $" + PlayerManager.mCurrentCash, Game.Text("EmployeeManager.moneyMadeText"));
        Assert.True(Game.Shown("EmployeeManager.mLog"));
        // The report holds the time scale at 0 until CloseEmpScreen sets it back to 1.2.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, FoodManager.foodMan.currentAmtsSold[0]);
        Assert.True(Game.Shown("FestivalManager.day_Construct"));
        Assert.Contains("\"curDay\":2", File.ReadAllText(Game.PlayerSave));
        Game.Do("EmployeeManager.CloseEmpScreen");
        Assert.Equal(1.2f, Time.timeScale);
        Game.NoErrors();
    }
}
