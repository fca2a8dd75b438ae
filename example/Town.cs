/*
 * Builds the Town scene in code. BuildTown creates the canvas and one Manager object carrying
 * every manager component, then the camera, route points, road, parking spots, traffic lanes,
 * campground tents, NPC generators, vehicles, sky and popups, wiring each into the manager fields
 * that use it. Chained assignments make several managers hold the same instance. Fields whose
 * names are built from strings are written through Set. Fill is then run over
 * PlayerLoop.SceneObjects with the canvas and the sizes table, and only after it are the last
 * cross-links made. The constants fix the layer numbers, the tile grid and the price tables.
 */
using System.Collections.Generic;
using System.Linq;
using BE;
using Battlehub.SplineEditor;
using PopulationEngine;
using TalroDor;
using TalroDor.social;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The Town scene: the festival ground of 2,098 tiles (10 units each, x and z from 0 to 460), the
/// road along its south edge, the managers, the UI placeholders and the prefabs.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Layer numbers are used both to place objects and, shifted as 1 &lt;&lt; n, as raycast masks:
    /// TileLayer 9 gives 512, MovingLayer 8 gives 256 and VendLayer 10 gives 1024. IgnoreRaycast is
    /// Unity's built-in layer 2, which default raycasts skip.
    /// </summary>
    public const int MovingLayer = 8, TileLayer = 9, VendLayer = 10, ParkingLayer = 11, IgnoreRaycast = 2;
    /// <summary>
    /// 2098 tiles in rows of 46 make 45 full rows and a last row of 28 (2098 − 45·46), so the top
    /// row stops at x 280 and the grid is not a full square.
    /// </summary>
    public const int TileCount = 2098, Columns = 46;

    /// <summary>The centre of tile i.</summary>
    public static Vector3 TileCentre(int i) { return new Vector3(10 * (i % Columns) + 5, 0, 10 * (i / Columns) + 5); }

    /// <summary>
    /// Array lengths keyed by "Class.field", the form the canvas placeholders below are named in;
    /// BuildTown hands this table to Fill. Several must agree with arrays set in code: propsLocked
    /// 33 matches PropCosts and propFields, lockedBtns_Misc 14 matches MiscTypes, the stage entries
    /// 5 match StagePrices, the talent entries 11 match the talent arrays, and parkingLotLevels 3
    /// matches upgradeAmts.
    /// </summary>
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        { "FestivalManager.bottomBtns", 4 }, { "FestivalManager.btmTabTexts", 4 }, { "FestivalManager.uiTurnOff", 4 },
        { "FestivalManager.finishPlacBtn", 2 }, { "FestivalManager.musicSounds", 11 },
        { "PlayerManager.propsLocked", 33 }, { "PlayerManager.lockedIcons_Concession", 12 }, { "PlayerManager.lockedIcons_Misc", 14 },
        { "PlayerManager.lockedIcons_Stages", 5 }, { "PlayerManager.lockedBtns_Concession", 12 }, { "PlayerManager.lockedBtns_Misc", 14 },
        { "PlayerManager.lockedBtns_Stages", 5 },
        { "UpgradesManager.stageButtons", 5 }, { "UpgradesManager.boughtImages", 5 }, { "UpgradesManager.stagePriceTexts", 5 },
        { "TimelineCoordinator.talentBought", 11 }, { "TimelineCoordinator.talentBoughtImages", 11 }, { "TimelineCoordinator.talentBoughtButtons", 11 },
        { "TimelineCoordinator.talentDealershipButtons", 11 }, { "TimelineCoordinator.talentDealer_NameText", 11 },
        { "TimelineCoordinator.stageTitles", 5 }, { "TimelineCoordinator.scheduledTalents", 11 }, { "TimelineCoordinator.selectorTexts", 11 },
        { "GameTutorial.tutorialObjects", 30 }, { "GameTutorial.buttons", 13 }, { "GameTutorial.bottomButtons", 12 },
        { "GameTutorial.talentButtons", 11 }, { "GameTutorial.talentImages", 11 }, { "GameTutorial.talentTexts", 11 },
        { "GameTutorial.ConstructTabs", 3 }, { "GameTutorial.miscItems", 14 }, { "GameTutorial.manageItems", 4 },
        { "GameTutorial.concessionItems", 12 }, { "GameTutorial.allTabs", 4 }, { "GameTutorial.Arrows", 10 },
        { "GameTutorial.bottomBtnTexts", 4 }, { "GameTutorial.advBtns", 6 }, { "GameTutorial.empHireBtns", 6 },
        { "DayNightCycle.streetlights", 4 }, { "MarketingManager.buttonsToDisable", 6 }, { "ParkingManager.parkingLotLevels", 3 },
        { "GridTiles.boughtExpansions", 3 }, { "GridTiles.constructionObjects", 3 }, { "GridTiles.expansionButtons", 3 },
        { "GridTiles.exp1", 2 }, { "GridTiles.exp2", 2 }, { "GridTiles.exp3", 2 },
        { "WeatherManager.mudOverlayObjects", 4 }, { "ResearchManager.images", 3 },
        { "TabMenu.btnImages", 3 }, { "TabMenu.tabItems", 3 }, { "TabMenu.tabTexts", 3 }, { "BandManager.mBtns", 6 },
        { "FoodManager.inventoryTexts", 12 }, { "FoodManager.vendorItems", 12 }, { "FoodManager.profitTexts", 12 },
        { "IconPreview.icons", 3 },
        { "CharacterEmotion.emotionVisuals", 5 }, { "CharacterEmotion.npcStyles", 3 }, { "CharacterEmotion.npcSprites", 3 },
        { "CharacterEmotion.whoopPossibilities", 3 }, { "CharacterEmotion.whoopClips", 3 },
    };

    /// <summary>Prices of the prop types 0 to 32, as the construct window shows them.</summary>
    public static readonly int[] PropCosts =
    {
        500, 2000, 2500, 2500, 300, 1500, 1000, 1500, 2000, 3000, 20000, 4000, 100, 3500, 1500, 1000, 1500, 1200, 5000,
        6000, 3000, 300, 2500, 1000, 30000, 2000, 1500, 3000, 2500, 2500, 2000, 2000, 2000,
    };

    /// <summary>
    /// The prop types behind the construct window's misc buttons (PlayerManager.lockedBtns_Misc), in
    /// order; the concession buttons are the food types. Rides, the ATM, the autograph tent, the
    /// parking lot, the camping ground and type 23 have no lockable button.
    /// </summary>
    public static readonly int[] MiscTypes = { 5, 6, 7, 0, 8, 4, 12, 9, 14, 15, 16, 19, 21, 22 };

    /// <summary>The construct window's button for a prop type.</summary>
    public static string PropButton(int type)
    {
        // IndexOf gives -1 for a type not in the list, and the food list is tried first, so a type
        // in both maps to a concession button. Example: type 12 is at index 6 of MiscTypes, so, if
        // it is not a food type, the result is "PlayerManager.lockedBtns_Misc[6]"; a type in
        // neither list gets the window's own name.
        int food = System.Array.IndexOf(Prefabs.FoodTypes, type), misc = System.Array.IndexOf(MiscTypes, type);
        return food >= 0 ? "PlayerManager.lockedBtns_Concession[" + food + "]"
            : misc >= 0 ? "PlayerManager.lockedBtns_Misc[" + misc + "]" : "FestivalManager.ConstructWindow";
    }

    /// <summary>
    /// One price per stage, five entries like upgrades.stageNames; BuildTown gives UpgradesManager
    /// a copy, so writes there leave this table alone.
    /// </summary>
    public static readonly int[] StagePrices = { 25000, 30000, 15000, 35000, 20000 };

    /// <summary>
    /// Objects are created before the lines that read them back, such as the StageInfoPopup before
    /// the GetComponent that fetches it and talentNameStrings before the talent loop, so reordering
    /// steps can make those reads fail.
    /// </summary>
    static void BuildTown()
    {
        // Props is indexed by prop type 0 to 32 in the propFields loop, and Stages by the five
        // stage fields.
        var prefabs = new Prefabs();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>();

        // ---- the manager ----
        var manager = Obj("Manager", 0, 0, 0, tag: "Manager");
        var fest = manager.AddComponent<FestivalManager>();
        var player = manager.AddComponent<PlayerManager>();
        var timeline = manager.AddComponent<TimelineCoordinator>();
        var upgrades = manager.AddComponent<UpgradesManager>();
        var parking = manager.AddComponent<ParkingManager>();
        var lot = manager.AddComponent<ParkingLot>();
        manager.AddComponent<FoodManager>();
        var employees = manager.AddComponent<EmployeeManager>();
        manager.AddComponent<MarketingManager>();
        manager.AddComponent<AwardManager>();
        manager.AddComponent<ReportsManager>();
        manager.AddComponent<EmotionManager>();
        var events = manager.AddComponent<RandomEvents>();
        var hints = manager.AddComponent<HintManager>();
        var npcs = manager.AddComponent<NPCManager>();
        var tiles = manager.AddComponent<TilesManager>();
        manager.AddComponent<AdvertisementManager>();
        manager.AddComponent<ResearchManager>();
        manager.AddComponent<UIManager>();
        var budgets = manager.AddComponent<BudgetsManager>();
        var bands = manager.AddComponent<BandManager>();

        // Placed above the middle of the 0 to 460 ground, at height 80.
        var camera = Obj("Main Camera", 230, 80, 230, tag: "MainCamera");
        var cam = camera.AddComponent<Camera>();
        cam.orthographicSize = 250;
        // One MobileRTSCam instance is shared by FestivalManager and TilesManager through the
        // chained assignment.
        fest.cameraScript = tiles.cameraScript = camera.AddComponent<MobileRTSCam>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        // The SaveManager gets the full prefab list here and the tile list only at the end, once
        // the grid exists.
        new GameObject("SaveManager").AddComponent<SaveManager>().propPrefabs = prefabs.All;

        // ---- places ----
        var places = new GameObject("Places");
        // The numbers after the name are read as x, z pairs: here three destinations at (150,
        // 250), (300, 250) and (230, 360).
        fest.defaultDestinations = Points(places, "Destination", 150, 250, 300, 250, 230, 360);
        fest.area1Destinations = Points(places, "Area1Destination", 60, 420);
        fest.area2Destinations = Points(places, "Area2Destination", 230, 440);
        fest.area3Destinations = Points(places, "Area3Destination", 400, 420);
        // The three entrances step north along x 240 from z 20 to 100, the same column as the
        // FestivalEntrance trigger at z 80 and the LeaveArea at z −60, south of the road.
        fest.entPoints = Points(places, "Entrance", 240, 20, 240, 60, 240, 100);
        fest.entPointsCamp = Points(places, "CampEntrance", 440, 200, 400, 150, 300, 130);
        fest.exitPoints = Points(places, "CampWalk", 400, 100, 420, 150, 440, 200);
        fest.gateEntrancePoints = Points(places, "Gate", 220, 130, 260, 130);
        Obj("StagePoint", 230, 0, 300, places.transform);
        Obj("LeaveArea", 240, 0, -60, places.transform, tag: "LeaveArea");
        // Layer 2 keeps this 60-wide trigger out of default raycasts, so tile and object picking
        // looks through it.
        Box(Obj("FestivalEntrance", 240, 0, 80, places.transform, tag: "FestivalEntrance", layer: IgnoreRaycast), 60, 10, 4, trigger: true);
        fest.smallStagePos = Obj("SmallStagePos", 235, 5, 235, places.transform).transform;
        fest.largeStagePos = Obj("LargeStagePos", 235, 5, 235, places.transform).transform;
        fest.vendSpawn = Obj("VendSpawn", 305, 5, 205, places.transform).transform;
        fest.campSpawn = Obj("CampSpawn", 405, 5, 305, places.transform).transform;
        fest.parkingLotSpawnPoint = Obj("ParkingLotSpawn", 105, 5, 25, places.transform).transform;

        // ---- the road, the parking ground and the lot's spots ----
        var road = Obj("Road", 230, 0, -12, tag: "Road", layer: IgnoreRaycast);
        // The road's box is 800 long on x, enough for the traffic lanes that run from x −100 to
        // 560.
        Box(road, 800, 2, 10);
        // A kinematic Rigidbody is never moved by physics but still lets the road take part in
        // Unity's collision and trigger events.
        road.AddComponent<Rigidbody>().isKinematic = true;
        Box(Obj("ParkingGround", 100, -1.5f, 25, layer: ParkingLayer), 200, 1, 50);
        Box(Obj("Parking_Entrance", 140, 0, -25, layer: IgnoreRaycast), 10, 10, 10, trigger: true);
        var spots = new GameObject("ParkingSpots");
        // spots and spotsTaken share one index, so both must keep the length of 122.
        lot.spots = new Transform[122];
        lot.spotsTaken = new bool[122];
        for (int i = 0; i < 122; i++)
        {
            // 24 spots per row, 4 apart on x and 8 apart on z: spot 25 is column 1, row 1 at (146,
            // 0, 13), and spots 120 and 121 form a sixth row of two at z 45.
            var spot = Obj("Spot" + i, 142 + 4 * (i % 24), 0, 5 + 8 * (i / 24), spots.transform);
            Obj("Approach", 0, 0, -3, spot.transform);
            lot.spots[i] = spot.transform;
        }
        // The lot and the ParkingManager hold the same two entrance transforms, one at z −20 by
        // the road and one at z 0.
        lot.lotEntrance = parking.entrancePoint = Obj("LotEntrance", 140, 0, -20, spots.transform).transform;
        lot.lotEntrance2 = parking.entrancePoint2 = Obj("LotEntrance2", 140, 0, 0, spots.transform).transform;
        // Three upgrade amounts, the first free, matching the three parkingLotLevels in sizes.
        parking.upgradeAmts = new[] { 0, 10000, 25000 };

        var traffic = new GameObject("Traffic").AddComponent<TrafficManager>();
        traffic.trafficPrefabs = prefabs.Cars;
        // Eleven x, z pairs each: the left lane is x = −100 + 66i at z −20, so i 0 gives −100 and
        // i 10 gives 560; the right lane covers the same span backwards at z −30. Each lane's
        // first point is its spawn start, so the lanes start at opposite ends.
        traffic.leftLanePts = Points(traffic.gameObject, "LeftLane", Enumerable.Range(0, 11).SelectMany(i => new float[] { -100 + 66 * i, -20 }).ToArray());
        traffic.rightLanePts = Points(traffic.gameObject, "RightLane", Enumerable.Range(0, 11).SelectMany(i => new float[] { 560 - 66 * i, -30 }).ToArray());
        traffic.leftSpawnStart = traffic.leftLanePts[0];
        traffic.rightSpawnStart = traffic.rightLanePts[0];
        // TrafficManager gets the same ParkingLot whose spots and spotsTaken were filled above.
        traffic.parkingScript = lot;

        // ---- the campground ----
        var camp = Obj("CampGround", 430, 0, 330, tag: "CampGround").AddComponent<CampGround>();
        camp.npcObject = prefabs.Visitor;
        camp.tentsToAppear = new GameObject[174];
        // 174 tents in rows of 12, 5 apart, around the campground's origin: tent 13 is column 1,
        // row 1 at (−25, 0, −35), and the last row holds 6 (174 − 14·12). Each starts inactive,
        // and one Tents entry is added per tent alongside it.
        for (int i = 0; i < 174; i++)
        {
            camp.tentsToAppear[i] = Obj("Tent" + i, 5 * (i % 12) - 30, 0, 5 * (i / 12) - 40, camp.transform, active: false);
            camp.curTents.Add(new CampGround.Tents());
        }

        // ---- staff, garbage truck, bonus bus ----
        npcs.policeGen = employees.mPoliceGen = Generator("PoliceGenerator", prefabs.Police);
        npcs.maintGen = employees.mMaintGen = Generator("MaintenanceGenerator", prefabs.Maintenance);

        var truck = Obj("GarbageTruck", 460, 0, -40);
        truck.AddComponent<UnityEngine.AI.NavMeshAgent>().speed = 30;
        var garbage = truck.AddComponent<GarbageTruck>();
        var truckRoute = new GameObject("TruckRoute");
        // The truck drives west on z −20 from x 400 to 100 and returns east on z −30; its last
        // exit point (460, −40) is both its start position and TruckHome, so one run ends where it
        // began.
        garbage.entryPositions = Points(truckRoute, "TruckIn", 400, -20, 350, -20, 300, -20, 250, -20, 200, -20, 150, -20, 100, -20);
        garbage.exitPositions = Points(truckRoute, "TruckOut", 150, -30, 200, -30, 250, -30, 300, -30, 350, -30, 400, -30, 430, -30, 460, -40);
        garbage.startTransform = Obj("TruckHome", 460, 0, -40).transform;

        var bus = Obj("Bus", -150, 0, -20);
        bus.AddComponent<UnityEngine.AI.NavMeshAgent>().speed = 30;
        var busScript = bus.AddComponent<BonusBus>();
        var busRoute = new GameObject("BusRoute");
        // The last stop, x 240, lines up with the entrance column, and the two door points sit 5
        // either side of it at z 0.
        busScript.pts = Points(busRoute, "BusStop", 0, -20, 200, -20, 240, -10);
        busScript.endPts = Points(busRoute, "BusEnd", 400, -30, 560, -30);
        busScript.startPos = Obj("BusHome", -150, 0, -20).transform;
        busScript.npcSpawnPts = Points(busRoute, "BusDoor", 235, 0, 245, 0);
        busScript.npc = prefabs.Visitor;

        // ---- day and night, weather, sky, environment ----
        var day = Obj("DayNightCycle", 230, 0, 230).AddComponent<DayNightCycle>();
        day.sun = new GameObject("Sun").AddComponent<Light>();
        // Play starts at 9:00; the timeline slots built below cover hours 12 to 23.
        day.gameStart = new TimeStamp(9, 0, 0);
        day.secondsInADay = 2160;
        new GameObject("WeatherManager").AddComponent<WeatherManager>();
        var sky = new GameObject("SkyManager").AddComponent<SkyManager>();
        sky.objectParticles.Add(prefabs.SkyItem);
        sky.parent = new GameObject("Sky");
        sky.density = 2;
        sky.minHeight = 800; sky.maxHeight = 1000; sky.minSize = 10; sky.maxSize = 50;
        sky.moveObjects = true; sky.moveSpeed = 5; sky.direction = Vector3.up;
        var environment = new GameObject("Environment").AddComponent<EnvironmentEventHandler>();
        environment.loop = true;
        // Two one-hour transitions repeat while loop is set: to white ambient light from 12:00 to
        // 13:00 and to dark blue (0.1, 0.1, 0.2) from 20:00 to 21:00.
        environment.transitionsQeueu.Add(new Transition { startTime = new TimeStamp(12, 0, 0), stopTime = new TimeStamp(13, 0, 0), ambientLight = Color.white });
        environment.transitionsQeueu.Add(new Transition { startTime = new TimeStamp(20, 0, 0), stopTime = new TimeStamp(21, 0, 0), ambientLight = new Color(0.1f, 0.1f, 0.2f) });
        // Three coins tagged MoneyWhoop at x 120, 140 and 160, z 150.
        for (int i = 0; i < 3; i++) Box(Obj("Coin" + i, 120 + 20 * i, 1, 150, tag: "MoneyWhoop"), 4, 2, 4);

        // ---- manager values a scene holds ----
        fest.currentPropCosts = PropCosts.ToArray();
        // 1 << 10 is 1024, a mask that hits only the vendor layer.
        fest.vendMask = 1 << VendLayer;
        fest.mCamera = cam;
        fest.cameraTransform = camera.transform;
        fest.stageOffSetFollow = fest.vendorOffsetFollow = new Vector3(0, 75, 0);
        fest.stage_BigTop = prefabs.Stages[0];
        fest.stage_Funhouse = prefabs.Stages[1];
        fest.stage_Large = prefabs.Stages[2];
        fest.stage_Large_alt = prefabs.Stages[3];
        fest.stage_Funhouse_Alt = prefabs.Stages[4];
        // Indexed by prop type: propFields[i] names the FestivalManager field that gets
        // prefabs.Props[i], so its order must follow PropCosts and the 33 entries of propsLocked.
        string[] propFields =
        {
            "Prop_Porta", "Prop_HarrysHotDog", "Prop_CheesisBurger", "Prop_SuperSubs", "Prop_Tree", "Prop_FirstAidTent", "Prop_Billboard",
            "Prop_RotBillboard", "Prop_Plus", "Prop_Deluxe", "Prop_Ferris", "Prop_AutographTent", "Prop_Trash", "Prop_FoodTruck",
            "Prop_TarotTent", "Prop_LostFound", "Prop_Dumpster", "Prop_ATM", "parkingLot_Small", "Prop_Trailer1", "Prop_CTents1",
            "cactus_0", "Prop_PavilionTent", "Prop_InfoTent", "Prop_Coaster", "Prop_CrazyCookies", "Prop_DrinkStand", "Prop_Liquor",
            "Prop_GeekyGreek", "Prop_LegsAndThighs", "Prop_OrangeCarrot", "Prop_YogyYogurt", "Prop_DinkyDonuts",
        };
        // Set takes the field's name as a string, so renaming a FestivalManager field breaks this
        // without a compile error.
        for (int i = 0; i < propFields.Length; i++) Set(fest, propFields[i], prefabs.Props[i]);
        fest.animatedCoinObject = prefabs.CoinAnimation;
        var moneyAdded = Obj("FestivalManager.mMoneyAdded", 0, 0, 0, canvas.transform);
        // The money-added Text and an Animation share one object under the canvas.
        fest.mMoneyAdded = moneyAdded.AddComponent<Text>();
        moneyAdded.AddComponent<Animation>();

        upgrades.stagePrices = StagePrices.ToArray();
        upgrades.stageNames = new[] { "BigTop", "Carousel", "Pendulum", "Funhouse", "Comedy" };
        // The talent arrays are parallel by index over 11 talents: talent 10, "Headliner", costs
        // 50000 with multiplier 2. The talent loop below reads these names, so they must be set
        // first.
        timeline.talentNameStrings = new[] { "Anybody Killa", "Big Hoodoo", "The Tent Poles", "Mud Puppies", "DJ Glowstick", "The Fairground", "Comic Carl", "Night Owls", "Brass Tacks", "Lantern Lights", "Headliner" };
        timeline.talentCost = new[] { 5000, 8000, 10000, 12000, 15000, 18000, 6000, 20000, 25000, 30000, 50000 };
        timeline.talentMultipliers = new[] { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f, 0.5f, 1.1f, 1.2f, 1.3f, 2f };
        tiles.layMask = 1 << TileLayer;
        tiles.objSelMask = 1 << MovingLayer;
        tiles.mainCam = cam;
        events.randomEventTitles = new[] { "Someone lost their wallet!", "A fight broke out!", "Someone fainted in the heat!" };
        // BandManager's six arrays are parallel by index; its names are talents 0 to 4 and 6 with
        // the same costs as talentCost, so a price change belongs in both places.
        bands.mNames = new[] { "Anybody Killa", "Big Hoodoo", "The Tent Poles", "Mud Puppies", "DJ Glowstick", "Comic Carl" };
        bands.mCost = new[] { 5000, 8000, 10000, 12000, 15000, 6000 };
        bands.mBuzz = new[] { 3, 5, 4, 6, 7, 2 };
        bands.mPop = new[] { 4, 6, 5, 5, 8, 3 };
        bands.mExcite = new[] { 5, 7, 4, 6, 9, 4 };
        foreach (string slider in new[] { "musicSlider", "miscSlider", "foodSlider", "insurSlider", "artistSlider" })
        {
            var s = Obj("BudgetsManager." + slider, 0, 0, 0, canvas.transform).AddComponent<Slider>();
            // Each budget slider goes up to 100000; the string is both the object's name suffix
            // and the BudgetsManager field Set writes.
            s.maxValue = 100000;
            Set(budgets, slider, s);
        }

        // ---- popups and panels with their own scripts ----
        var stagePopup = Obj("FestivalManager.mStageInfo", 0, 0, 0, canvas.transform, active: false);
        stagePopup.AddComponent<StageInfoPopup>();
        fest.mStageInfo = stagePopup;
        // One vendor popup object is shared by FestivalManager and TilesManager and carries
        // TilePropInfo, FoodVendorPrices and the CanvasGroup TilesManager uses.
        fest.vendPopup = tiles.vendPopup = Obj("FestivalManager.vendPopup", 0, 0, 0, canvas.transform, active: false);
        fest.vendPopup.AddComponent<TilePropInfo>();
        fest.vendPopup.AddComponent<FoodVendorPrices>();
        tiles.vendCanGroup = fest.vendPopup.AddComponent<CanvasGroup>();
        fest.parkingPopup = Obj("FestivalManager.parkingPopup", 0, 0, 0, canvas.transform, active: false);
        fest.parkingPopup.AddComponent<TilePropInfo_ParkingLot>();
        fest.dumpsterPopup = Obj("FestivalManager.dumpsterPopup", 0, 0, 0, canvas.transform, active: false);
        fest.dumpsterPopup.AddComponent<TilePropInfo_Dumpster>();
        fest.tilePortoObject = Obj("FestivalManager.tilePortoObject", 0, 0, 0, canvas.transform, active: false);
        fest.tilePortoObject.AddComponent<TilePortoInfo>();
        fest.tileATMObject = Obj("FestivalManager.tileATMObject", 0, 0, 0, canvas.transform, active: false);
        fest.tileATMObject.AddComponent<TileATMInfo>();
        Obj("PersonInfo", 0, 0, 0, canvas.transform, active: false).AddComponent<PersonInfo>();
        var sell = Obj("TilesManager.sellObjWindow", 0, 0, 0, canvas.transform, active: false);
        tiles.sellObjWindow = sell;
        sell.AddComponent<SellItem>();
        Obj("HireTalent", 0, 0, 0, canvas.transform).AddComponent<HireTalent>();
        var fireworks = Obj("FireworksHelper", 0, 0, 0, canvas.transform).AddComponent<FireworksHelper>();
        // FireworksHelper and the stage popup's StageInfoPopup get the same fireworks popup; the
        // GetComponent call needs the StageInfoPopup added earlier.
        fireworks.fwPopup = stagePopup.GetComponent<StageInfoPopup>().fwPopup = Obj("FireworksHelper.fwPopup", 0, 0, 0, canvas.transform, active: false);
        Obj("TabMenu", 0, 0, 0, canvas.transform, active: false).AddComponent<TabMenu>();
        var hintList = Obj("HintManager.hintContentHolder", 0, 0, 0, canvas.transform);
        hintList.AddComponent<RectTransform>();
        hints.hintContentHolder = hintList.transform;
        // This cast relies on the RectTransform added two lines up.
        hints.vertGroupRect = (RectTransform)hintList.transform;
        hints.hintPrefab = prefabs.HintRow;

        // The five stages' timeline slots, hours 12 to 23; BigTop's are the tutorial's slots.
        var slots = new Button[5][];
        // For s 2 and i 5 the slot is "Stage3Slot5", with stage number 3, slot 5 and hour 17.
        for (int s = 0; s < 5; s++)
        {
            slots[s] = new Button[12];
            for (int i = 0; i < 12; i++)
            {
                var slot = Obj("Stage" + (s + 1) + "Slot" + i, 0, 0, 0, canvas.transform);
                slot.AddComponent<Image>();
                slots[s][i] = slot.AddComponent<Button>();
                var time = slot.AddComponent<CurrentEventTime>();
                time.currentStageNumber = s + 1;
                time.currentTimeNumber = i;
                time.currentTimeHourNumber = 12 + i;
            }
            // Field names are built from the stage number, "stage1Images" to "stage5Images", each
            // set with 12 TimeUsed flags and one Text per slot.
            Set(timeline, "stage" + (s + 1) + "Images", slots[s]);
            Set(timeline, "stage" + (s + 1) + "TimeUsed", new bool[12]);
            // The Texts go on the slot objects themselves and are switched off at the end of
            // BuildTown.
            Set(timeline, "stage" + (s + 1) + "Texts", slots[s].Select(b => b.gameObject.AddComponent<Text>()).ToArray());
        }
        // The talent list that a slot opens, and the talent tiles that can be dragged onto a slot.
        for (int i = 0; i < 11; i++)
        {
            // Each talent i gets a list entry and a drag tile that both carry its name from
            // talentNameStrings and its index i.
            var entry = Obj("Talent" + i, 0, 0, 0, canvas.transform).AddComponent<TalentSelect>();
            entry.talName = timeline.talentNameStrings[i];
            entry.talNumber = i;
            var tile = Obj("TalentTile" + i, 0, 0, 0, canvas.transform);
            tile.AddComponent<CanvasGroup>();
            tile.AddComponent<Image>();
            var drag = tile.AddComponent<ItemDragHandler>();
            drag.thisName = timeline.talentNameStrings[i];
            drag.talentNumber = i;
            // The drag handler is given the CanvasGroup and Image added to its own tile.
            drag.canGroup = tile.GetComponent<CanvasGroup>();
            drag.img = tile.GetComponent<Image>();
        }

        // ---- other screens ----
        Obj("ResetButton", 0, 0, 0, canvas.transform).AddComponent<Button>().gameObject.AddComponent<ReloadScene>();
        Obj("PostScoreButton", 0, 0, 0, canvas.transform).AddComponent<Button>().gameObject.AddComponent<PostScore>();
        Obj("LeaderboardButton", 0, 0, 0, canvas.transform).AddComponent<Button>().gameObject.AddComponent<OpenLeaderboard>();
        Obj("LeaderboardText", 0, 0, 0, canvas.transform).AddComponent<Text>().gameObject.AddComponent<SetText>();
        Obj("MoreGames", 0, 0, 0, canvas.transform).AddComponent<OpenMoreGames>();
        var leaderboard = new GameObject("LeaderboardInit").AddComponent<LeaderboardInit>();
        leaderboard.leaderboardIds.LEADERBOARDID = "festival.attendees";
        new GameObject("RestartScene").AddComponent<RestartScene>();
        new GameObject("ExitScript").AddComponent<ExitScript>();
        Obj("Accordion", 0, 0, 0, canvas.transform).AddComponent<Accordion>();
        Obj("IconPreview", 0, 0, 0, canvas.transform).AddComponent<IconPreview>();
        foreach (bool repeat in new[] { false, true })
        {
            // Two floaters with amplitude 5 and speed 2, differing only in RepeatAfterSeconds.
            var floater = Obj(repeat ? "RepeatFloater" : "Floater", 0, 0, 0, canvas.transform).AddComponent<UIFloater>();
            floater.amplitude = 5;
            floater.speed = 2;
            floater.RepeatAfterSeconds = repeat;
        }
        Obj("Fade", 0, 0, 0, canvas.transform).AddComponent<Image>().gameObject.AddComponent<FadeOut2>().m_Color2 = Color.white;

        // ---- other controls, off until they are switched on ----
        var controls = Obj("ControlCamera", 230, 75, 230);
        controls.AddComponent<Camera>().orthographicSize = 250;
        foreach (Behaviour control in new Behaviour[] { controls.AddComponent<CameraMovement>(), controls.AddComponent<TouchCamera>(), controls.AddComponent<SimpleMouseLook>() })
            control.enabled = false;
        controls.GetComponent<SimpleMouseLook>().lookSensitivity = 2;
        var movers = new GameObject("WorldControls");
        foreach (Behaviour control in new Behaviour[] { movers.AddComponent<MovingObjects>(), movers.AddComponent<Objects>(), movers.AddComponent<TestRaycast>() })
            control.enabled = false;
        // All three world-control scripts share the main camera, and the next lines give them the
        // tile mask 512 and moving-object mask 256, the same values TilesManager holds.
        movers.GetComponent<MovingObjects>().camObj = movers.GetComponent<Objects>().mCamera = movers.GetComponent<TestRaycast>().mainCam = cam;
        movers.GetComponent<Objects>().mMask = movers.GetComponent<TestRaycast>().layMask = 1 << TileLayer;
        movers.GetComponent<TestRaycast>().objSelMask = 1 << MovingLayer;
        Box(Obj("Crate", 405, 3, 405, tag: "MovingObject"), 6, 6, 6);

        // ---- the ground: its tiles are built last, so that the managers have started when it loads the save ----
        var grid = new GameObject("Grid").AddComponent<GridTiles>();
        // Four materials shared by all 2098 tiles, one per outline state: normal, red, green and
        // selected.
        var materials = new[] { new Material("TileNormal"), new Material("TileRed"), new Material("TileGreen"), new Material("TileSelected") };
        for (int i = 0; i < TileCount; i++)
        {
            // TileCentre takes column i % 46 and row i / 46: tile 47 is column 1, row 1, centred
            // at (15, 0, 15), and tile 2097 is column 27, row 45, at (275, 0, 455).
            Vector3 c = TileCentre(i);
            var tile = Obj("Tile" + i, c.x, c.y, c.z, grid.transform, layer: TileLayer);
            Box(tile, 10, 1, 10);
            var prop = tile.AddComponent<TileProperty>();
            prop.rendererProp = tile.AddComponent<MeshRenderer>();
            prop.normalOutline = materials[0];
            prop.redOutline = materials[1];
            prop.greenOutline = materials[2];
            prop.selectedOutline = materials[3];
            // Tiles are added in index order, so tilePropScripts[i] is the tile at TileCentre(i).
            grid.tilePropScripts.Add(prop);
        }
        // FindObjectOfType finds the SaveManager created near the top; ToList hands it a separate
        // list holding the same TileProperty objects.
        GameObject.FindObjectOfType<SaveManager>().tilePropScripts = grid.tilePropScripts.ToList();
        var tutorial = new GameObject("Tutorial").AddComponent<GameTutorial>();
        tutorial.stageTimes = slots[0];
        fest.tutObj = tutorial.gameObject;

        // The lines after this read fields no earlier line sets, such as upgrades.stageButtons,
        // timeline.talentDealershipButtons, fest.festStartButton, fest.sellBtn and
        // tiles.editMoveBtn, so they must stay after this call.
        Fill(PlayerLoop.SceneObjects, canvas.transform, false, sizes);
        // A stage's buy button is the one the game locks and the tutorial opens.
        tutorial.stageButtons = player.lockedBtns_Stages = upgrades.stageButtons;
        tutorial.talentButtons = timeline.talentDealershipButtons;
        tutorial.startFestBtn = fest.festStartButton;
        // Move and sell are made usable when something is selected.
        fest.sellBtn.interactable = tiles.editMoveBtn.interactable = false;
        // Hides the slot Texts added in the stage loop, leaving the buttons and their images
        // shown.
        foreach (Button b in slots.SelectMany(s => s)) b.gameObject.GetComponent<Text>().enabled = false;
    }

    static PopulationGenerator Generator(string name, GameObject prefab)
    {
        // Each generator sits at (230, 0, 150) and spawns from its own transform.
        var gen = Obj(name, 230, 0, 150).AddComponent<PopulationGenerator>();
        gen.npcPrefab = prefab;
        gen.spawnPoint = gen.transform;
        return gen;
    }
}
