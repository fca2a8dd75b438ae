/*
 * Checks visitor and traffic behaviour during festival days: cars and parking, entry fees,
 * wandering, shows, camping, leaving, food stands, toilets, the ATM, the rides, moods and the
 * visitor panel. Most tests start from Festival, which skips the tutorial, readies a stage, runs
 * extra building commands and starts the day; they then wait for visitors through Inside and set
 * need levels on CharacterEmotion directly to provoke the behaviour under test. Waits are bounded,
 * by Game.WaitFor, by Inside's 60 polls or by Game.RunUntil to a clock time, so a visitor that
 * never acts fails the test rather than hanging it.
 */
using System;
using System.Linq;
using PopulationEngine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Visitors.</summary>
public class VisitorTests
{
    /// <summary>A festival day with a stage whose band plays at 13, after these building commands.</summary>
    static string Festival(params string[] build)
    {
        string folder = Game.Load();
        Game.SkipTutorial();
        Game.ReadyStage(0, 1);
        Game.Do(build);
        Game.Do("FestivalManager.StartFestival");
        return folder;
    }

    static NPCMotor[] Visitors { get { return Object.FindObjectsOfType<NPCMotor>(); } }

    /// <summary>Waits until this many visitors are inside the festival.</summary>
    static NPCMotor[] Inside(int count)
    {
        // Polls in 2-second waits up to 60 times, 120 seconds of game time, and visitors still
        // walking to the festival are not counted; the assert then fails if too few are inside.
        for (int i = 0; i < 60 && Visitors.Count(v => !v.walkingToFestival) < count; i++) Game.Do("wait 2");
        NPCMotor[] inside = Visitors.Where(v => !v.walkingToFestival).ToArray();
        Assert.True(inside.Length >= count);
        return inside;
    }

    /// <summary>
    /// Open, Stand and Place together set down food stand 1 at the default construction spot, which
    /// the tests tap at (305, 205).
    /// </summary>
    const string Open = "FestivalManager.OpenConstructWindow", Stand = "FestivalManager.SetVendor 1", Place = "FestivalManager.DoneSettingVendor";

    [Fact]
    public void CarsDriveTheirLanesAndParkOnceTheDayStarts()
    {
        Game.Load();
        var traffic = Game.Get<TrafficManager>();
        // Both lanes must have cars, and within 20 seconds at least one car must show a lower
        // curPt than it had at the start.
        Assert.Contains(traffic.currentTrafficVehicles, c => c.isLeft);
        Assert.Contains(traffic.currentTrafficVehicles, c => !c.isLeft);
        int[] points = traffic.trafficObjectTransforms.Select(t => t.GetComponent<SimpleTraffic>().curPt).ToArray();
        Game.Do("wait 20");
        Assert.Contains(traffic.trafficObjectTransforms, t => t.GetComponent<SimpleTraffic>().curPt < points[traffic.trafficObjectTransforms.IndexOf(t)]);

        Game.SkipTutorial();
        Game.ReadyStage(0, 1);
        // The current save folder is taken from this environment variable so that the reload below
        // reopens the same saves.
        string folder = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
        Game.Do("FestivalManager.StartFestival", "wait 25");
        SimpleTraffic[] parked = Object.FindObjectsOfType<SimpleTraffic>().Where(c => c.isParked).ToArray();
        Assert.NotEmpty(parked);
        ParkingLot lot = Game.Get<ParkingLot>();
        foreach (SimpleTraffic car in parked)
        {
            // Each parked car must own its spot: spotsTaken is set, the car is within 2 units of
            // it, and its entry in currentTrafficVehicles, found through num, is also parked.
            Assert.True(lot.spotsTaken[car.spotParking]);
            Assert.True(Vector3.Distance(car.transform.position, lot.spots[car.spotParking].position) < 2);
            Assert.True(traffic.currentTrafficVehicles[car.GetComponent<TrafficVehicle>().num].isParked);
        }
        // Every parked car brings exactly one visitor.
        Assert.Equal(parked.Length, Visitors.Length);
        // The lot holds 19 spots, so with 5 taken curPercentFilled is 5 / 19, about 0.2632,
        // compared to four places.
        Assert.Equal(lot.spotsTaken.Count(taken => taken) / 19f, lot.curPercentFilled, 4);

        // The janitor change writes the saves, and the parked cars must come back in the same
        // number with their spots still marked.
        Game.Do("EmployeeManager.IncreaseEmployee janitor");
        Game.Load(folder: folder);
        SimpleTraffic[] back = Object.FindObjectsOfType<SimpleTraffic>().Where(c => c.isParked).ToArray();
        Assert.Equal(parked.Length, back.Length);
        Assert.All(back, car => Assert.True(Game.Get<ParkingLot>().spotsTaken[car.spotParking]));
        Game.NoErrors();
    }

    [Fact]
    public void AFullLotShowsItsHintOnceAndTakesNoMoreCars()
    {
        Game.Load();
        ParkingLot lot = Game.Get<ParkingLot>();
        // Taking spots 0 to 18 fills all 19 and shows the hint; after the text is cleared, taking
        // spot 19 must not bring it back, so the hint shows only once.
        for (int i = 0; i < 19; i++) lot.SetSpotTaken(i);
        Assert.True(ParkingLot.lotFull);
        Assert.Equal("Your parking lot is full!", Game.Text("HintManager.hintText"));
        Game.Find("HintManager.hintText").GetComponent<Text>().text = "";
        lot.SetSpotTaken(19);
        Assert.Equal("", Game.Text("HintManager.hintText"));

        Game.SkipTutorial();
        Game.ReadyStage(0, 1);
        // Vendor 18 is placed at (105, 5); with the lot full, no car parks and no visitor appears
        // even after 30 seconds.
        Game.Do(Open, "FestivalManager.SetVendor 18", "drag 105 25 105 5", Place, "FestivalManager.StartFestival", "wait 30");
        Assert.DoesNotContain(Object.FindObjectsOfType<SimpleTraffic>(), c => c.isParked);
        Assert.Empty(Visitors);
        // Tapping that vendor and upgrading the lot clears lotFull, and cars park again.
        Game.Do("tap 105 5", "ParkingManager.UpgradeLot", "wait 30");
        Assert.False(ParkingLot.lotFull);
        Assert.Contains(Object.FindObjectsOfType<SimpleTraffic>(), c => c.isParked);
        Game.NoErrors();
    }

    [Fact]
    public void VisitorsEnterPayOnceWanderGoToTheShowAndCampAtNight()
    {
        string folder = Festival();
        int cash = PlayerManager.mCurrentCash;
        NPCMotor[] inside = Inside(10);
        // Twenty more seconds let the visitors start wandering before their destinations are
        // watched.
        Game.Do("wait 20");
        // A wandering visitor waits once at each spot, so its destination changes now and then,
        // not on every frame of a wait.
        Vector3[] last = inside.Select(v => v.agent.destination).ToArray();
        int[] changes = new int[inside.Length];
        // Over 500 frames each visitor may change its destination at most 4 times; a change counts
        // when the destination differs from the last one seen.
        for (int frame = 0; frame < 500; frame++)
        {
            PlayerLoop.Frame();
            for (int i = 0; i < inside.Length; i++)
                if (inside[i].agent.destination != last[i]) { changes[i]++; last[i] = inside[i].agent.destination; }
        }
        Assert.True(changes.Max() <= 4, string.Join(",", changes));
        int n = Visitors.Length;
        Assert.Equal(n, FestivalManager.totalAttendeePopulation);
        // Each visitor adds 150 to cash once, on entry: 10 visitors raise it by 1500, and the
        // attendee count and report text follow the same number.
        Assert.Equal(cash + 150 * n, PlayerManager.mCurrentCash);
        Assert.Equal("Attendees: " + n, Game.Text("ReportsManager.curAttendeesText"));
        Assert.All(inside, v => Assert.False(v.entering));

        Game.RunUntil(13, 10);
        Assert.Contains(Visitors, v => v.atEvent);

        Game.RunUntil(21, 0);
        // At 21:00 the visitors still present and without a problem alert are made fully happy so
        // that they all camp.
        NPCMotor[] campingOut = Visitors.Where(v => !v.leftFestival && !v.mEmotionScript.problemAlert.activeSelf).ToArray();
        foreach (NPCMotor v in campingOut) v.mEmotionScript.happinessLevel = 1;
        int campers = campingOut.Length;
        Assert.True(campers > 0);
        Game.RunUntil(22, 30);
        // By 22:30 every camper has a visible tent and has itself been hidden.
        Assert.Equal(campers, Game.Get<CampGround>().tentsToAppear.Count(t => t.activeSelf));
        Assert.All(campingOut, v => Assert.False(v.gameObject.activeSelf));
        Game.RunUntil(0, 0);
        Game.Do("wait 0.1");
        // The count of tents in use just after midnight must match the visitors brought back by
        // the reload, each within 1 unit of a tent.
        int claimed = Game.Get<CampGround>().curTents.Count(t => t.tentUsed);
        Game.Load(folder: folder);
        Assert.Equal(claimed, Visitors.Length);
        GameObject[] tents = Game.Get<CampGround>().tentsToAppear;
        Assert.All(Visitors, v => Assert.Contains(tents, t => Vector3.Distance(t.transform.position, v.transform.position) < 1));
        cash = PlayerManager.mCurrentCash;
        // Campers do not pay entry again: 30 seconds leave cash unchanged, and they all use the
        // camp entrance points.
        Game.Do("wait 30");
        Assert.Equal(cash, PlayerManager.mCurrentCash);
        Assert.All(Visitors, v => Assert.Same(Game.Get<FestivalManager>().entPointsCamp, v.entrancePoints));
        Game.NoErrors();
    }

    [Fact]
    public void AnUnhappyVisitorLeavesAndWithNoFreeTentVisitorsLeaveAtNight()
    {
        Festival();
        Inside(5);
        // After the first random event has stopped the visitor it picked, the unhappy visitor is
        // chosen among those whose agent is not stopped.
        Game.WaitFor(() => Game.Shown("RandomEvents.alertObj"));
        NPCMotor unhappy = Visitors.First(v => !v.walkingToFestival && !v.agent.isStopped);
        unhappy.mEmotionScript.happinessLevel = 0;
        Game.Do("wait 0.1");
        // The departure is counted within 0.1 seconds, before the visitor is hidden.
        Assert.Equal("Amount Who Left: 1", Game.Text("ReportsManager.amountWhoLeftText"));
        Game.WaitFor(() => !unhappy.gameObject.activeSelf);

        // With every tent marked used there is nowhere to camp, so by 21:01 every visitor has left
        // and no tent shows.
        foreach (CampGround.Tents tent in Game.Get<CampGround>().curTents) tent.tentUsed = true;
        Game.RunUntil(21, 1);
        Assert.All(Visitors, v => Assert.True(v.leftFestival));
        Assert.DoesNotContain(Game.Get<CampGround>().tentsToAppear, t => t.activeSelf);
        Game.NoErrors();
    }

    [Fact]
    public void HungryVisitorsQueueAndPayAtAFoodStand()
    {
        Festival(Open, Stand, Place);
        VendorProperties stand = Object.FindObjectOfType<VendorProperties>();
        NPCMotor[] hungry = Inside(3).Take(3).ToArray();
        foreach (NPCMotor v in hungry) v.mEmotionScript.hungerLevel = 1;
        // Three fully hungry visitors queue; waiting until the last in line reaches place 0 and
        // then for 15 made shows that all three paid 5, and stock falls from 50 to 47.
        Game.WaitFor(() => stand.npcsInLine[2] != null || stand.npcsInLine[1] != null);
        NPCWaypoint last = stand.npcsInLine.Last(w => w != null);
        Game.WaitFor(() => last.placeInLine == 0);
        Game.WaitFor(() => stand.MoneyMade == 15);
        Assert.Equal(47, FoodManager.foodMan.currentFoodsBought[0]);
        Assert.Equal("Concessions: $ 15", Game.Text("ReportsManager.concessionEarningsText"));
        Assert.All(hungry, v => Assert.True(v.mEmotionScript.hungerLevel < 0.5f));
        Game.NoErrors();
    }

    [Theory]
    [InlineData(8, 12, true)]
    [InlineData(8, 13, false)]
    [InlineData(5, 9, true)]
    [InlineData(5, 10, false)]
    [InlineData(3, 6, true)]
    [InlineData(3, 7, false)]
    public void AVisitorPaysWhatItsWealthAllows(int wealth, int price, bool pays)
    {
        Festival(Open, Stand, Place);
        VendorProperties stand = Object.FindObjectOfType<VendorProperties>();
        stand.foodPrice = price;
        NPCMotor v = Inside(1)[0];
        v.mEmotionScript.npcWealth = wealth;
        v.mEmotionScript.hungerLevel = 1;
        Game.WaitFor(() => stand.MoneyMade > 0 || v.mEmotionScript.emotions == CharacterEmotion.emotionType.money);
        Assert.Equal(pays ? price : 0, stand.MoneyMade);
    }

    [Fact]
    public void VisitorsUseTheToiletAndTheATM()
    {
        // Vendor 0 adds the portable toilet at the default spot and vendor 17 the ATM at (345,
        // 205).
        Festival(Open, "FestivalManager.SetVendor 0", Place, Open, "FestivalManager.SetVendor 17", "drag 305 205 345 205", Place);
        NPCMotor[] inside = Inside(2);
        // The first visitor is made to need the toilet and the second is left with 10 cash.
        inside[0].mEmotionScript.bladderLevel = 1;
        inside[1].mEmotionScript.cashAmount = 10;
        PortableToilet toilet = Object.FindObjectOfType<PortableToilet>();
        Game.WaitFor(() => toilet.AmtUsed == 1);
        // The skin stays hidden while the toilet is in use and returns once the bladder level
        // drops below 0.5.
        Assert.False(inside[0].GetComponent<NPCWaypoint>().skinRenderer.enabled);
        Game.WaitFor(() => inside[0].GetComponent<NPCWaypoint>().skinRenderer.enabled && inside[0].mEmotionScript.bladderLevel < 0.5f);
        Assert.Equal("Portos Used: 1", Game.Text("ReportsManager.portoText"));
        Game.WaitFor(() => inside[1].mEmotionScript.cashAmount >= 35);
        // Starting from 10 cash, the range 35 to 69 allows a withdrawal of 25 to 59.
        Assert.InRange(inside[1].mEmotionScript.cashAmount, 35, 69);
        Assert.Equal(1, Object.FindObjectOfType<ATM_machine>().amtUsed);
        Assert.Equal("ATMs Used: 1", Game.Text("ReportsManager.atmText"));
        Game.NoErrors();
    }

    [Fact]
    public void VisitorsQueueForTheFerrisWheelAndRideIt()
    {
        Festival(Open, "FestivalManager.SetVendor 10", "drag 305 205 145 205", Place);
        FerrisWheel wheel = Object.FindObjectOfType<FerrisWheel>();
        // curNPCwaiting is the visitor at the front of the line; within 40 seconds it must take a
        // seat, be parented to that seat's transform, and set the wheel turning.
        Game.WaitFor(() => wheel.curNPCwaiting != null, 120);
        NPCMotor rider = wheel.curNPCwaiting;
        // The day's own random events, which stop whom they pick (also a visitor in the line), are
        // left out; one is called below.
        RandomEvents.EndRandomEvents();
        Game.WaitFor(() => wheel.ferrisSpots.Any(s => s.curNPCon == rider), 40);
        Assert.Same(rider.transform.parent, wheel.ferrisSpots.First(s => s.curNPCon == rider).thisTransform);
        Assert.True(wheel.moveFerris);
        Assert.NotEqual(Quaternion.identity, wheel.ferrisWheelObj.localRotation);

        // A random event picks no rider.
        NPCMotor walker = Inside(1).First(v => v.agent.enabled);
        // Leaving only the rider and the walker in curNPCs makes them the sole candidates, so the
        // alert on the walker shows that the rider was passed over.
        RandomEvents.curNPCs.RemoveAll(v => v != rider && v != walker);
        Game.Get<RandomEvents>().Invoke("DoRandomEvents", 0);
        Game.Do("wait 0.1");
        Assert.True(walker.mEmotionScript.problemAlert.activeSelf);

        // The rider gets off when the next visitor takes the seat. Everyone on the way to the line
        // walks to its start and none stands there.
        Game.WaitFor(() => rider.agent.enabled, 200);
        Assert.Null(rider.transform.parent);
        Game.Do("wait 60");
        Vector3 lineStart = wheel.GetComponent<LineWalker>().NPCDestination_Start.position;
        // After 60 seconds every visitor still heading for the line has the line start as its
        // destination and stands at least 5 units from it.
        Assert.All(Visitors.Select(v => v.GetComponent<NPCWaypoint>()).Where(w => w.curAction == NPCWaypoint.actionType.special &&
            w.curSpecialAction == NPCWaypoint.specialAction.GoingToLineStart), w =>
        {
            Assert.Equal(lineStart, w.GetComponent<NPCMotor>().agent.destination);
            Assert.True(Vector3.Distance(w.transform.position, lineStart) >= 5);
        });
        Game.NoErrors();
    }

    [Fact]
    public void VisitorsQueueForTheCoasterRideItAndLeaveByItsExit()
    {
        // The coaster is placed at (385, 205) and the toilet, vendor 0, at the default spot.
        Festival(Open, "FestivalManager.SetVendor 24", "drag 305 205 385 205", Place, Open, "FestivalManager.SetVendor 0", Place);
        RollerCoaster coaster = Object.FindObjectOfType<RollerCoaster>();
        Game.WaitFor(() => coaster.curNPCwaiting != null, 120);
        NPCMotor passenger = coaster.curNPCwaiting;
        Game.Do("wait 30");
        // The front visitor still waits after 30 seconds; only SetNextPassengers seats it.
        Assert.Same(passenger, coaster.curNPCwaiting);
        Game.Do("RollerCoaster.SetNextPassengers");
        Assert.Same(coaster.coasterSpots.First(s => s.curNPCon == passenger).thisTransform, passenger.transform.parent);
        // Once the ride has stopped, a second SetNextPassengers takes the riders off: the
        // passenger has no parent, no seat, stands within 2 units of a leave point and has its
        // agent back on.
        Game.WaitFor(() => !coaster.coasterFollowScript.IsRunning);
        Game.Do("RollerCoaster.SetNextPassengers");
        Assert.Null(passenger.transform.parent);
        Assert.DoesNotContain(coaster.coasterSpots, s => s.curNPCon == passenger);
        Assert.Contains(coaster.coasterSpotLeave, leave => Vector3.Distance(leave.position, passenger.transform.position) < 2);
        Assert.True(passenger.agent.enabled);

        // With the car back and its riders off, the next visitor at the front boards; one waiting
        // for the next run keeps waiting with a need and boards when the car is back.
        Game.WaitFor(() => coaster.coasterSpots.Any(s => s.curNPCon != null), 120);
        Game.WaitFor(() => coaster.curNPCwaiting != null, 200);
        NPCMotor next = coaster.curNPCwaiting;
        next.mEmotionScript.bladderLevel = 1;
        Game.WaitFor(() => !coaster.coasterFollowScript.IsRunning);
        // A waiting visitor with a need must still be in its special action when the car stops,
        // and boards on the next call.
        Assert.Equal(NPCWaypoint.actionType.special, next.GetComponent<NPCWaypoint>().curAction);
        Game.Do("RollerCoaster.SetNextPassengers");
        Assert.Contains(coaster.coasterSpots, s => s.curNPCon == next);
        Game.NoErrors();
    }

    [Fact]
    public void MoodsShowAsBubblesWhoopsAndTheCrowdsSatisfaction()
    {
        Game.Load();
        Slider satisfaction = Game.Find("EmotionManager.satisfactionSlider").GetComponent<Slider>();
        // Satisfaction reads 1 before any visitor arrives.
        Assert.Equal(1, satisfaction.value);
        Game.Get<FestivalManager>().mTicketRegularPrice = 250;
        Game.SkipTutorial();
        Game.ReadyStage(0, 1);
        // A happiness item slows the fall of happiness; visitors at a show still grow happier.
        Game.Do(Open, "FestivalManager.SetVendor 4", Place);
        Game.Do("FestivalManager.StartFestival", "wait 20");
        Assert.Contains(Visitors, v => v.mEmotionScript.emotionVisuals[3].activeSelf);
        // Between 1 and 3 mood bubbles show at once.
        Assert.InRange(Visitors.Count(v => v.mEmotionScript.BubbleObject.gameObject.activeSelf), 1, 3);

        Game.RunUntil(13, 20);
        Assert.True(ReportsManager.reportMan.whoopAmounts > 0);
        Assert.Equal("Whoops: " + ReportsManager.reportMan.whoopAmounts, Game.Text("ReportsManager.whoopAmtText"));
        NPCMotor[] atShow = Visitors.Where(v => v.atEvent).ToArray();
        Assert.NotEmpty(atShow);
        // Visitors at the show set to half happiness must be above 0.5 two seconds later.
        foreach (NPCMotor v in atShow) v.mEmotionScript.happinessLevel = 0.5f;
        Game.Do("wait 2");
        Assert.All(atShow, v => Assert.True(v.mEmotionScript.happinessLevel > 0.5f));
        Game.RunUntil(14, 10);
        int most = 0;
        bool angry = false;
        // With everyone at 0.1 happiness, ten seconds sampled every half second must show an angry
        // visual, index 0, and never more than 4 bubbles at once.
        foreach (NPCMotor v in Visitors) v.mEmotionScript.happinessLevel = 0.1f;
        for (int i = 0; i < 20; i++)
        {
            Game.Do("wait 0.5");
            most = Math.Max(most, Visitors.Count(v => v.mEmotionScript.BubbleObject.gameObject.activeSelf));
            angry |= Visitors.Any(v => v.mEmotionScript.emotionVisuals[0].activeSelf);
        }
        Assert.True(angry);
        Assert.InRange(most, 1, 4);

        // A visitor who leaves while its bubble shows gives its place in the shared count back, so
        // once the others calm down the count is that of the bubbles still shown.
        Func<NPCMotor, bool> showing = v => !v.leftFestival && v.mEmotionScript.BubbleObject.gameObject.activeSelf;
        // free leaves out visitors in a line or still arriving, so the visitor set to zero
        // happiness has left by the very next frame.
        Func<NPCMotor, bool> free = v => showing(v) && !v.walkingToFestival && !v.GetComponent<NPCWaypoint>().npcIsInLine;
        Game.WaitFor(() => Visitors.Any(free));
        CharacterEmotion leaver = Visitors.First(free).mEmotionScript;
        leaver.happinessLevel = 0;
        PlayerLoop.Frame();
        Assert.True(leaver.leftFestival);
        foreach (NPCMotor v in Visitors.Where(v => !v.leftFestival)) v.mEmotionScript.happinessLevel = 0.6f;
        Game.Do("wait 6");
        Assert.Equal(Visitors.Count(showing), EmotionManager.currentEmotionAmt);
        // The satisfaction slider equals the average happiness of crowdEmotions to two places.
        float average = Game.Get<EmotionManager>().crowdEmotions.Average(e => e.happinessLevel);
        Assert.Equal(average, satisfaction.value, 2);
        Game.NoErrors();
    }

    [Fact]
    public void TappingAVisitorShowsItsPanelAndTappingACoinPays()
    {
        Festival();
        NPCMotor v = Inside(1)[0];
        Vector3 at = v.transform.position;
        // Tapping the ground at the visitor's position opens its panel; the cash label reads
        // "Cash: $" with no space, and a new value shows within 0.1 seconds.
        Game.Do($"tap {at.x} {at.z}");
        Assert.True(Game.Shown("PersonInfo"));
        Assert.Equal(v.mEmotionScript.npcName, Game.Text("PersonInfo.charName"));
        Assert.Equal("Wealth: " + v.mEmotionScript.npcWealth, Game.Text("PersonInfo.wealthText"));
        Assert.Equal("Age: " + v.mEmotionScript.npcAge, Game.Text("PersonInfo.ageText"));
        v.mEmotionScript.cashAmount = 42;
        Game.Do("wait 0.1");
        Assert.Equal("Cash: $42", Game.Text("PersonInfo.cashText"));
        Assert.Equal(v.mEmotionScript.hungerLevel, Game.Find("PersonInfo.hungerSlider").GetComponent<Slider>().value, 2);

        Game.Do("FestivalManager.CloseNPCThing");
        int cash = PlayerManager.mCurrentCash;
        // A coin tapped at (120, 150) pays 100 and plays its animation; with isInTriple set the
        // next coin pays 300, 400 in total.
        Game.Do("tap 120 150");
        Assert.Equal(cash + 100, PlayerManager.mCurrentCash);
        Assert.False(Game.Shown("Coin0"));
        Assert.NotNull(GameObject.Find("CoinAnimation(Clone)"));
        AdvertisementManager.isInTriple = true;
        Game.Do("tap 140 150");
        Assert.Equal(cash + 400, PlayerManager.mCurrentCash);
        Game.NoErrors();
    }

    [Fact]
    public void AStandsPriceStaysWithinOneToAThousandAndAnEmptyStandTakesNoVisitors()
    {
        Game.Load();
        Game.SkipTutorial();
        Game.Do(Open, Stand, Place, "tap 305 205", "FoodVendorPrices.IncreaseItemCost", "FoodVendorPrices.IncreaseItemCost");
        VendorProperties stand = Object.FindObjectOfType<VendorProperties>();
        // Two increases on the placed stand give 7, ten decreases stop at 1, and from 999 two
        // increases stop at 1000; changing the popup's itemCost is enough, because the increase
        // writes the capped value to the stand.
        Assert.Equal(7, stand.foodPrice);
        Assert.Equal("$7", Game.Text("FoodVendorPrices.itemCostText"));
        for (int i = 0; i < 10; i++) Game.Do("FoodVendorPrices.DecreaseItemCost");
        Assert.Equal(1, stand.foodPrice);
        Game.Get<FoodVendorPrices>().itemCost = 999;
        Game.Do("FoodVendorPrices.IncreaseItemCost", "FoodVendorPrices.IncreaseItemCost");
        Assert.Equal(1000, stand.foodPrice);
        Game.Do("FoodVendorPrices.DecreaseItemCost", "FestivalManager.CloseVendPopup");

        Game.Do(Open, Stand, "drag 305 205 325 205", Place);
        VendorProperties second = Object.FindObjectsOfType<VendorProperties>().First(v => v != stand);
        // With one item in stock, the first sale of 5 empties it; the stand then turns visitors
        // away and the award text warns, and a second hungry visitor buys nothing there or at the
        // second stand, leaving stock index 0 at 0.
        FoodManager.foodMan.currentFoodsBought[0] = 1;
        Game.ReadyStage(0, 1);
        stand.foodPrice = 5;
        Game.Do("FestivalManager.StartFestival");
        NPCMotor[] inside = Inside(2);
        inside[0].mEmotionScript.hungerLevel = 1;
        Game.WaitFor(() => stand.MoneyMade == 5);
        Assert.False(stand.canGotoVendor);
        Assert.Equal("A vendor has zero inventory. You need to buy more!", Game.Text("AwardManager.awardTextDescription"));
        inside[1].mEmotionScript.hungerLevel = 1;
        Game.Do("wait 30");
        Assert.Equal(5, stand.MoneyMade);
        Assert.Equal(0, second.MoneyMade);
        Assert.Equal(0, FoodManager.foodMan.currentFoodsBought[0]);
        Game.NoErrors();
    }
}
