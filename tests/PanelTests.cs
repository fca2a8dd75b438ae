/*
 * Checks the side panels through the Game harness: marketing budgets and their limits, awards with
 * their unlocks and hints, attendee milestones, random-event cleanup, research tokens, and the
 * budget, band, tab and settings panels. Awards and unlocks are checked again after reloading from
 * the folder that Game.Load returns, to show they survive a save.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Marketing, awards and hints, reports, research, panels.</summary>
public class PanelTests
{
    /// <summary>
    /// The buttons MarketingManager disables when the budgets exceed the cash.
    /// </summary>
    static Button[] MarketingButtons { get { return Game.Get<MarketingManager>().buttonsToDisable; } }

    [Fact]
    public void MarketingBudgetsSetTheMultiplierWhileTheCashCoversThem()
    {
        Game.Load();
        Game.SkipTutorial();
        // Two social steps, one street step, and one television step undone twice leave 2,000,
        // 1,000 and 0, so a decrease at 0 stays at 0; the $3,000 total gives a multiplier of 0.3.
        Game.Do("MarketingManager.advWindow:GameObject.SetActive true", "MarketingManager.manWindow:GameObject.SetActive true",
            "MarketingManager.IncreaseSocial", "MarketingManager.IncreaseSocial", "MarketingManager.IncreaseStreet", "MarketingManager.IncreaseTele",
            "MarketingManager.DecreaseTele", "MarketingManager.DecreaseTele");
        Assert.Equal("$ 2,000", Game.Text("MarketingManager.socialTextAmt"));
        Assert.Equal("$ 1,000", Game.Text("MarketingManager.streetTextAmt"));
        Assert.Equal("$ 0", Game.Text("MarketingManager.teleTextAmt"));
        Assert.Equal(0.3f, MarketingManager.Global_AdvertisementMultiplier, 5);
        Assert.All(MarketingButtons, b => Assert.True(b.interactable));

        // With cash equal to the $3,000 budget, one more step shows the too-much-cost warning,
        // disables every marketing button and leaves the multiplier at 0.3; a further step then
        // shows $ 1,000 for television.
        PlayerManager.mCurrentCash = 3000;
        Game.Do("MarketingManager.IncreaseTele");
        Assert.True(Game.Shown("MarketingManager.tooMuchAdvCost"));
        Assert.All(MarketingButtons, b => Assert.False(b.interactable));
        Assert.Equal(0.3f, MarketingManager.Global_AdvertisementMultiplier, 5);
        Game.Do("MarketingManager.IncreaseTele");
        Assert.Equal("$ 1,000", Game.Text("MarketingManager.teleTextAmt"));
        Game.NoErrors();
    }

    [Fact]
    public void MarketingBudgetsStayWithinZeroToAHundredThousand()
    {
        Game.Load();
        // 101 steps would pass 100,000, so the street budget stops there, and a social decrease
        // from 0 stays at 0.
        for (int i = 0; i < 101; i++) Game.Do("MarketingManager.IncreaseStreet");
        Game.Do("MarketingManager.DecreaseSocial");
        Assert.Equal(100000, MarketingManager.streetVal);
        Assert.Equal(0, MarketingManager.socialVal);
        Assert.Equal("$ 100,000", Game.Text("MarketingManager.streetTextAmt"));
    }

    [Fact]
    public void AwardsShowTheirTextUnlockTheirItemsAndAddHints()
    {
        string folder = Game.Load();
        Game.SkipTutorial();
        Game.Do("wait 5");
        // GiveAward by key sets the popup text and raises the matching flag. It also unlocks
        // concession items: icon 3 is hidden and button 2 becomes pressable.
        AwardManager.GiveAward("50Attendees");
        Assert.Equal("You're doing great! 50 attendees! You've unlocked the Cookie and Super Subs stands!", Game.Text("AwardManager.awardTextDescription"));
        Assert.True(Game.Shown("AwardManager.awardPopupBox"));
        Assert.True(AwardManager.gaveAttendees_50);
        Assert.False(Game.Shown("PlayerManager.lockedIcons_Concession[3]"));
        Assert.True(Game.Get<PlayerManager>().lockedBtns_Concession[2].interactable);
        Game.Do("wait 4.3");
        Assert.False(Game.Shown("AwardManager.awardPopupBox"));

        AwardManager.GiveAward("YouNeedTrashCans");
        AwardManager.GiveAward("YouNeedCampground");
        Transform list = Game.Get<HintManager>().hintContentHolder;
        // Hints are listed newest first with a leading dash, and the list holder grows to 70 for
        // two entries.
        Assert.Equal("- Campgrounds allow more people to come. Build one!", list.GetChild(0).GetComponent<Text>().text);
        Assert.Equal(2, list.childCount);
        Assert.Equal(70, Game.Get<HintManager>().vertGroupRect.sizeDelta.y);

        // ShowHint shows a passing message that is gone after 3.4 seconds.
        HintManager.ShowHint("Build a stage!");
        Assert.Equal("Build a stage!", Game.Text("HintManager.hintText"));
        Assert.True(Game.Shown("HintManager.hintObject"));
        Game.Do("wait 3.4");
        Assert.False(Game.Shown("HintManager.hintObject"));

        // Reloading from the saved folder keeps the unlock: the icon stays hidden and concession
        // button 3 is pressable.
        Game.Load(folder: folder);
        Assert.False(Game.Shown("PlayerManager.lockedIcons_Concession[3]"));
        Assert.True(Game.Get<PlayerManager>().lockedBtns_Concession[3].interactable);
        Game.NoErrors();
    }

    [Fact]
    public void AttendeeMilestonesGiveTheirAwardsOnceAndTheFirstThousandIsKept()
    {
        string folder = Game.Load();
        Game.SkipTutorial();
        // One ticket sells for $150 and counts one attendee.
        FestivalManager.AddMoneyTicket();
        Assert.Equal("+$150", Game.Text("FestivalManager.mMoneyAdded"));
        Assert.Equal("Attendees: 1", Game.Text("ReportsManager.curAttendeesText"));
        Assert.Equal("Ticket Sales: $ 150", Game.Text("ReportsManager.ticketEarningsText"));
        int[] milestones = { 10, 25, 50, 100, 250 };
        string[] awards = { "Congratulations on your first 25", "You're doing great! 50", "Your festival has 250", "Your festival has 500", "Your festival has 1000" };
        // The award text is checked right after the call that reaches each count in milestones,
        // paired by index with awards. The 10th call must show the "first 25" award, and the 250th
        // call the "1000" award.
        for (int n = 2; n <= 250; n++)
        {
            FestivalManager.AddMoneyTicket();
            int m = System.Array.IndexOf(milestones, n);
            if (m >= 0) Assert.StartsWith(awards[m], Game.Text("AwardManager.awardTextDescription"));
        }
        // After 250 tickets the first-1000-profit and 1000-attendee awards have both been given,
        // and stage 3 is unlocked.
        Assert.True(AwardManager.gaveFirst1000Profit && AwardManager.gaveAttendees_1000);
        Assert.False(Game.Get<PlayerManager>().lockStatus_Stages[3]);
        Game.Do("wait 1.3");
        Assert.False(Game.Find("FestivalManager.mMoneyAdded").GetComponent<Text>().enabled);

        Game.Load(folder: folder);
        Assert.True(AwardManager.gaveFirst1000Profit);
        Assert.True(Game.Get<PlayerManager>().lockedBtns_Stages[3].interactable);
        Game.NoErrors();
    }

    [Fact]
    public void RandomEventsEndWhenEveryAttendeeHasLeft()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(0, 1);
        Game.Do("FestivalManager.StartFestival", "wait 4.3");
        // One departure is counted by hand; 40 seconds later the alert is hidden and its text is
        // empty.
        ReportsManager.UpdateAmountWhoLeft();
        Assert.Equal("Amount Who Left: 1", Game.Text("ReportsManager.amountWhoLeftText"));
        Game.Do("wait 40");
        Assert.False(Game.Shown("RandomEvents.alertObj"));
        Assert.Equal("", Game.Text("RandomEvents.alertText"));
    }

    [Fact]
    public void ResearchTokensFillTheMeters()
    {
        Game.Load();
        Assert.Equal("10", Game.Text("ResearchManager.tokenAmountText"));
        Image meter = Game.Get<ResearchManager>().images[1];
        // Research starts with 10 tokens; giving two to meter 1 leaves 8 and fills the meter to
        // about 0.2.
        Game.Do("ResearchManager.GiveToken 1", "ResearchManager.GiveToken 1");
        Assert.Equal("8", Game.Text("ResearchManager.tokenAmountText"));
        Assert.InRange(meter.fillAmount, 0.2f, 0.21f);
        // AwardAToken adds one token back, and over the 10-second wait the meter also creeps up to
        // about 0.23.
        Game.Do("ResearchManager.AwardAToken", "wait 10");
        Assert.Equal("9", Game.Text("ResearchManager.tokenAmountText"));
        Assert.InRange(meter.fillAmount, 0.23f, 0.24f);
        // Nine more gives from 9 tokens end with the meter full at 1 and one token left, so only
        // eight were spent. A give on a full meter keeps the count at 1.
        for (int i = 0; i < 9; i++) Game.Do("ResearchManager.GiveToken 1");
        Assert.Equal(1, meter.fillAmount);
        Assert.Equal("1", Game.Text("ResearchManager.tokenAmountText"));
        Game.Do("ResearchManager.GiveToken 1");
        Assert.Equal("1", Game.Text("ResearchManager.tokenAmountText"));
        Game.NoErrors();
    }

    [Fact]
    public void PanelsShowBudgetsBandsTabsAndMenus()
    {
        Game.Load();
        Assert.Equal("$ 50500", Game.Text("BudgetsManager.musicTextAmt"));
        Assert.Equal("$ 80000", Game.Text("BudgetsManager.insurTextAmt"));
        Game.Do("slide BudgetsManager.foodSlider 30000", "BudgetsManager.ChangeFood");
        Assert.Equal("$ 30000", Game.Text("BudgetsManager.FoodTextAmt"));

        // Band button 4 shows DJ Glowstick, the act whose cost of 15000 the booking test also
        // sees.
        Game.Do("press BandManager.mBtns[4]");
        Assert.Equal("DJ Glowstick", Game.Text("BandManager.mNameText"));
        Assert.Equal("Cost: 15000", Game.Text("BandManager.mCostText"));
        Assert.Equal("Excitement: 9", Game.Text("BandManager.mExciText"));

        // If Game.Get returns null, the object named TabMenu is searched for instead.
        TabMenu tabs = Game.Get<TabMenu>() ?? Game.Find("TabMenu").GetComponent<TabMenu>();
        Game.Do("TabMenu:GameObject.SetActive true");
        Assert.True(tabs.tabItems[0].activeSelf);
        Game.Do("TabMenu.UpdateTabSelected 2");
        Assert.False(tabs.tabItems[0].activeSelf);
        Assert.True(tabs.tabItems[2].activeSelf);
        Assert.Equal(tabs.tabOnCol, tabs.tabTexts[2].color);
        Assert.Same(tabs.selSprite, tabs.btnImages[2].sprite);
        // Turning the menu off and on again resets it to tab 0.
        Game.Do("TabMenu:GameObject.SetActive false", "TabMenu:GameObject.SetActive true");
        Assert.True(tabs.tabItems[0].activeSelf);

        Game.Do("UIManager.SettingsMenu");
        Assert.True(Game.Shown("UIManager.SettingsObject"));
        Game.Do("UIManager.SettingsMenu", "UIManager.MiscMenu");
        Assert.False(Game.Shown("UIManager.SettingsObject"));
        Assert.True(Game.Shown("UIManager.miscPopup"));
        Game.Do("UIManager.CloseMisc");
        Assert.False(Game.Shown("UIManager.miscPopup"));
        Game.NoErrors();
    }
}
