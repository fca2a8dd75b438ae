/*
 * Saves the game to two JSON files under Application.persistentDataPath using Newtonsoft.Json. One
 * file holds player-wide state gathered from many managers' static fields and instances; the other
 * holds per-tile placement data. The single instance registers itself as saveMan in Awake, and the
 * static save and load methods use it; DoSaveManagerAwake must run first to link FestivalManager
 * and create empty data objects. Loading reads the tile file and rebuilds the placed props, then
 * either restores player state and calls each manager's reload method, or, when there is no player
 * file, fills in defaults, applies them and writes a first save. Pausing the app deletes both
 * files during the tutorial; outside the tutorial it saves, but only before a festival has
 * started.
 */
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;
using System.IO;

public class SaveManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. SaveDataToDisk, LoadGameData and ResetTheJson all go through it, so calling
    /// them before Awake has run throws NullReferenceException.
    /// </summary>
    public static SaveManager saveMan;

    [Header("Managers")]
    public FestivalManager festMan; 
    public TimelineCoordinator timeCoord;
    public PlayerManager playMan;
    public FoodManager foodMan;
    public UpgradesManager upgradeMan;
    public EmployeeManager empMan;
    public MarketingManager marketMan;
    public ParkingManager parkingMan;
    public CampGround campScript;
    public TrafficManager trManager;

    //Tile Saving Management
    public GridTiles tileScript;
    /// <summary>
    /// Lines up index for index with tileDat.tileProps: entry i is written to and read from
    /// tileProps[i]. So tileDat.tileProps must have at least as many slots as this list has
    /// entries.
    /// </summary>
    public List<TileProperty> tilePropScripts = new List<TileProperty>(); 
    /// <summary>
    /// Holds the last state that was saved or loaded. SaveDataToDisk overwrites its fields in place
    /// before serializing it.
    /// </summary>
    public static GameData saveDat = new GameData();
    /// <summary>
    /// Created empty in DoSaveManagerAwake and replaced by the deserialized tile file in
    /// LoadJSONData.
    /// </summary>
    public TileData tileDat;
    private string jsonData;
    private string jsonPlayerData;
    
    //Festivals
    public static float festivalSatisfaction = 0;

    //Data Used
    public static bool didTutorial = false;
    public static int cumulAttendees = 0;    

    //Tutorial Management
    public GameObject tutorialObject;

    //Debug
    public float festSatisDebug;
    public float saveDebugCash;

    //Stages Used
    public bool bought0;
    public bool bought1;
    public bool bought2;
    public bool bought3;
    public bool bought4;

    //Reopening System
    public static bool comingFromReopen = false;
    public static bool comingFromReset = false;
    public static bool comingFromNotTutorial = false;

    //Object Prefabs
    public GameObject[] propPrefabs;

    void Awake()
    {
        saveMan = this;
    }
    /// <summary>
    /// Must run before LoadGameData. It supplies the FestivalManager and the tutorial object used
    /// while loading, and it replaces both data objects, throwing away anything loaded before.
    /// </summary>
    public void DoSaveManagerAwake(FestivalManager festS)
    {
        festMan = festS;
        tutorialObject = festMan.tutObj;
        tileDat = new TileData();
        saveDat = new GameData();
    }

    void Update()
    {
        festSatisDebug = festivalSatisfaction;
    }

    /// <summary>
    /// Copies live state from static fields and manager instances into saveDat and writes it to the
    /// player file. It then copies each TileProperty into tileDat and writes the tile file.
    /// File.WriteAllText replaces any earlier file.
    /// </summary>
    public static void SaveDataToDisk()
    {
        //Clear Traffic
        saveMan.trManager.StopTraffic();

        //Save Game Data
        saveDat.festivalSatisfaction = festivalSatisfaction;

        saveDat.curDay = FestivalManager.currentFestivalDay;
        saveDat.curCash = PlayerManager.mCurrentCash;
        saveDat.cumulativeAttendees = cumulAttendees;
        //Save Stage Data
        saveDat.B1 = UpgradesManager.stagesBought[0];
        saveDat.B2 = UpgradesManager.stagesBought[1];
        saveDat.B3 = UpgradesManager.stagesBought[2];
        saveDat.B4 = UpgradesManager.stagesBought[3];
        saveDat.B5 = UpgradesManager.stagesBought[4];
        //Save Awards
        saveDat.gaveStartFestAwd = AwardManager.gaveStartFestivalAward;
        saveDat.gaveFinishFestAwd = AwardManager.gaveFinishedFirstFestivalAward;
        saveDat.gaveAtnd25Awd = AwardManager.gaveAttendees_25;
        saveDat.gaveAtnd50Awd = AwardManager.gaveAttendees_50;
        saveDat.gaveAtnd250Awd = AwardManager.gaveAttendees_250;
        saveDat.gaveAtnd500Awd = AwardManager.gaveAttendees_500;
        saveDat.gaveAtnd1000Awd = AwardManager.gaveAttendees_1000;
        saveDat.showedBreakdownAwd = AwardManager.gaveFirstStageBreakdown;
        saveDat.showedInvOutAwd = AwardManager.gaveFirstInventoryZero;
        saveDat.gaveFirst1000ProfitAwd = AwardManager.gaveFirst1000Profit;
        saveDat.showedNeedMoreBandsAwd = AwardManager.showedNeedMoreBands;
        saveDat.showedNeedTrashCansAwd = AwardManager.showedNeedTrashCans;
        saveDat.showedCampgroundAwd = AwardManager.showedNeedCampground;
        //Save Employee Data
        saveDat.emp_BeverageGirl = EmployeeManager.employeeBevGirlAmt;
        saveDat.emp_Janitor = EmployeeManager.employeeJanitorAmt;
        saveDat.emp_Security = EmployeeManager.employeeSecurityAmt;
        //Save Timeline Talent Data
        saveDat.talentsBought = saveMan.timeCoord.talentBought;
        //Save Food Data
        saveDat.currentFoodsBought = saveMan.foodMan.currentFoodsBought;
        saveDat.currentFoodQtySold = saveMan.foodMan.currentAmtsSold;
        saveDat.currentFoodRevSold = saveMan.foodMan.currentRevSold;
        saveDat.currentFoodAmtsSpent = saveMan.foodMan.currentAmtSpentOnFood;
        //Save Parking Lot Data
        saveDat.curParkLvl = ParkingManager.curParkingLevel;
        //Save Expansions
        saveDat.expansionsBought = saveMan.tileScript.boughtExpansions;
        //Save If Tutorial Not First Time
        saveDat.didTutorial = didTutorial;
        //Save Marketing Values
        saveDat.socialVal = MarketingManager.socialVal;
        saveDat.streetVal = MarketingManager.streetVal;
        saveDat.teleVal = MarketingManager.teleVal;
        // No line here copies boughtVendors, the three lock arrays or tents; they reach the file
        // through saveDat itself. LoadGameData hands the vendor and tent collections to
        // FoodManager and CampGround by reference, so changes made there are saved.
        saveDat.trVehs = saveMan.trManager.currentTrafficVehicles;
        


        // Serializing the whole object writes every public field of GameData, including those not
        // refreshed above.
        saveMan.jsonPlayerData = JsonConvert.SerializeObject(saveDat);
        string saveFilePath = Path.Combine(Application.persistentDataPath, "ZalritiaGame_PlayerSave.json");

        File.WriteAllText(saveFilePath, saveMan.jsonPlayerData);




        //Saving Tile Data
        for(int i = 0; i < saveMan.tilePropScripts.Count; i++)
        {
            // Copies the field values from TileProperty i into slot i. If i is past the end of
            // tileProps, this throws.
            saveMan.tileDat.tileProps[i].tileObjectUsed = saveMan.tilePropScripts[i].tileUsed;
            saveMan.tileDat.tileProps[i].currentObjectOn = saveMan.tilePropScripts[i].objectOn;
            saveMan.tileDat.tileProps[i].currentObjectOrientation = saveMan.tilePropScripts[i].objectRotation;
            saveMan.tileDat.tileProps[i].currentObjectPosition = saveMan.tilePropScripts[i].objectPosition;
        }

        saveMan.jsonData = JsonConvert.SerializeObject(saveMan.tileDat);

        string saveTilePath = Path.Combine(Application.persistentDataPath, "ZalritiaGame_TileSave.json");

        File.WriteAllText(saveTilePath, saveMan.jsonData);
    }

    /// <summary>
    /// Tiles are loaded first, through LoadJSONData, then the player file. Both branches end with
    /// the managers reloaded from saveDat, and traffic is spawned after either branch.
    /// </summary>
    public static void LoadGameData()
    {
        saveMan.LoadJSONData();

        string saveFilePath = Path.Combine(Application.persistentDataPath, "ZalritiaGame_PlayerSave.json");

        // Check if the save file exists
        if (File.Exists(saveFilePath))
        {
            //Load Player Data
            string jsonData = File.ReadAllText(saveFilePath);
            // Replaces saveDat with a new object. Fields missing from the file keep GameData's
            // initial values, such as curDay 1 and empty tent and traffic lists.
            saveDat = JsonConvert.DeserializeObject<GameData>(jsonData);
            //Add in values
            festivalSatisfaction = saveDat.festivalSatisfaction;
            FestivalManager.currentFestivalDay = saveDat.curDay;
            PlayerManager.mCurrentCash = saveDat.curCash;

            cumulAttendees = saveDat.cumulativeAttendees;

            UpgradesManager.stagesBought[0] = saveDat.B1;
            UpgradesManager.stagesBought[1] = saveDat.B2;
            UpgradesManager.stagesBought[2] = saveDat.B3;
            UpgradesManager.stagesBought[3] = saveDat.B4;
            UpgradesManager.stagesBought[4] = saveDat.B5;
            // UpdatePurchasedStages runs here and again after the locks are restored below.
            saveMan.upgradeMan.UpdatePurchasedStages();

            MarketingManager.socialVal = saveDat.socialVal;
            MarketingManager.teleVal = saveDat.teleVal;
            MarketingManager.streetVal = saveDat.streetVal;

            // From here TimelineCoordinator, FoodManager and GridTiles hold the very arrays
            // saveDat holds, so a later SaveDataToDisk picks up their changes.
            saveMan.timeCoord.talentBought = saveDat.talentsBought;

            saveMan.foodMan.currentFoodsBought = saveDat.currentFoodsBought;
            saveMan.foodMan.currentAmtsSold = saveDat.currentFoodQtySold;
            saveMan.foodMan.currentRevSold = saveDat.currentFoodRevSold;
            saveMan.foodMan.currentAmtSpentOnFood = saveDat.currentFoodAmtsSpent;
            //USED FOR SAVING MORE VENDORS - Set the bool array.
            saveMan.foodMan.vendorsPurchased = saveDat.boughtVendors;

            saveMan.tileScript.boughtExpansions = saveDat.expansionsBought;

            // The restored flag decides below whether the tutorial object is shown and whether the
            // loaded cash is kept.
            didTutorial = saveDat.didTutorial;

            ParkingManager.curParkingLevel = saveDat.curParkLvl;

            //Awards
            AwardManager.gaveStartFestivalAward = saveDat.gaveStartFestAwd;
            AwardManager.gaveFinishedFirstFestivalAward = saveDat.gaveFinishFestAwd;
            AwardManager.gaveAttendees_25 = saveDat.gaveAtnd25Awd;
            AwardManager.gaveAttendees_50 = saveDat.gaveAtnd50Awd;
            AwardManager.gaveAttendees_250 = saveDat.gaveAtnd250Awd;
            AwardManager.gaveAttendees_500 = saveDat.gaveAtnd500Awd;
            AwardManager.gaveAttendees_1000 = saveDat.gaveAtnd1000Awd;
            AwardManager.gaveFirstStageBreakdown = saveDat.showedBreakdownAwd;
            AwardManager.gaveFirstInventoryZero = saveDat.showedInvOutAwd;
            AwardManager.gaveFirst1000Profit = saveDat.gaveFirst1000ProfitAwd;
            AwardManager.showedNeedMoreBands = saveDat.showedNeedMoreBandsAwd;
            AwardManager.showedNeedTrashCans = saveDat.showedNeedTrashCansAwd;
            AwardManager.showedNeedCampground = saveDat.showedCampgroundAwd;

            //Employees
            EmployeeManager.employeeBevGirlAmt = saveDat.emp_BeverageGirl;
            EmployeeManager.employeeJanitorAmt = saveDat.emp_Janitor;
            EmployeeManager.employeeSecurityAmt = saveDat.emp_Security;
        
            //Load Traffic
            saveMan.trManager.currentTrafficVehicles = saveDat.trVehs;

            if (didTutorial)
            {
                Debug.Log("PLAYER DID THE TUTORIAL.");
                saveMan.tutorialObject.SetActive(false);
            }
            else
            {
                Debug.Log("PLAYER DID NOT!!!! DO THE TUTORIAL.");
                //This is a default
                PlayerManager.mCurrentCash = 95000;
                saveMan.tutorialObject.SetActive(true);
            }

            //Load Locks
            saveMan.playMan.lockStatus_Concession = saveDat.Locked_Concession;
            saveMan.playMan.lockStatus_Misc = saveDat.Locked_Misc;
            saveMan.playMan.lockStatus_Stages = saveDat.Locked_Stages;
            TimelineCoordinator.LoadStageStuff();
            FoodManager.LoadFoodsBought();
            FoodManager.LoadVendorsBought();
            //LOAD EMPLOYEES
            saveMan.empMan.LoadEmployees();
            //Load Expansions
            saveMan.tileScript.CheckExpansions();
            //Load Stage Buttons
            saveMan.upgradeMan.UpdatePurchasedStages();
            //Reload Unlocks
            saveMan.playMan.GetPlayerItemLocks(saveDat.Locked_Concession, saveDat.Locked_Misc, saveDat.Locked_Stages);
            //Load Marketing
            saveMan.marketMan.LoadMarketing();
            //Load Parking Start
            saveMan.parkingMan.StartParkingLotLevels();

            //Load Tent Information
            saveMan.campScript.curTents = saveDat.tents;
            //Load Traffic
            saveMan.trManager.currentTrafficVehicles = saveDat.trVehs;
            //Reset Tent Info
            saveMan.campScript.LoadTentThings();
        }
        else //There is no data file for JSON!
        {
            //Make all default
            saveDat.festivalSatisfaction = 0;
            // Starting cash. mCurrentCash is set to the same 95000 further down.
            saveDat.curCash = 95000;
            saveDat.cumulativeAttendees = 0;
            saveDat.curDay = 1;

            //Stages Bought
            saveDat.B1 = false;
            saveDat.B2 = false;
            saveDat.B3 = false;
            saveDat.B4 = false;
            saveDat.B5 = false;
            
            //Done Tutorial
            saveDat.didTutorial = false;

            //Awards
            saveDat.gaveStartFestAwd = false;
            saveDat.gaveFinishFestAwd = false;
            saveDat.gaveAtnd25Awd = false;
            saveDat.gaveAtnd50Awd = false;
            saveDat.gaveAtnd250Awd = false;
            saveDat.gaveAtnd500Awd = false;
            saveDat.gaveAtnd1000Awd = false;
            saveDat.showedBreakdownAwd = false;
            saveDat.showedInvOutAwd = false;
            saveDat.gaveFirst1000ProfitAwd = false;
            saveDat.showedNeedMoreBandsAwd = false;
            saveDat.showedNeedTrashCansAwd = false;
            saveDat.showedCampgroundAwd = false;
            //Marketing Values
            saveDat.socialVal = 0;
            saveDat.teleVal = 0;
            saveDat.streetVal = 0;

            //Parking Lot
            saveDat.curParkLvl = 0;
            
            //Reset Unlocks
            saveDat.talentsBought = new bool[11];
            saveMan.timeCoord.talentBought = saveDat.talentsBought;
            //Load Foods
            saveDat.currentFoodsBought = new int[12];
            // Copies element by element into FoodManager's arrays, which must already have at
            // least 12 entries. Unlike in the file branch, these arrays are not shared with
            // saveDat until the next save.
            for(int i = 0; i < saveDat.currentFoodsBought.Length; i++)
            {
                // Each of the 12 foods starts with 50 bought and, below, 50 spent, with nothing
                // sold and no revenue.
                saveDat.currentFoodsBought[i] = 50;
                saveMan.foodMan.currentFoodsBought[i] = saveDat.currentFoodsBought[i];
            }
            saveDat.currentFoodQtySold = new int[12];
            for (int i = 0; i < saveDat.currentFoodQtySold.Length; i++)
            {
                saveDat.currentFoodQtySold[i] = 0;
                saveMan.foodMan.currentAmtsSold[i] = saveDat.currentFoodQtySold[i];
            }
            saveDat.currentFoodRevSold = new int[12];
            for (int i = 0; i < saveDat.currentFoodRevSold.Length; i++)
            {
                saveDat.currentFoodRevSold[i] = 0;
                saveMan.foodMan.currentRevSold[i] = saveDat.currentFoodRevSold[i];
            }
            saveDat.currentFoodAmtsSpent = new float[12];
            for(int i = 0; i < saveDat.currentFoodAmtsSpent.Length; i++)
            {
                saveDat.currentFoodAmtsSpent[i] = 50;
                saveMan.foodMan.currentAmtSpentOnFood[i] = saveDat.currentFoodAmtsSpent[i];
            }

            // Twelve vendors, none bought. The array is shared with FoodManager further down.
            saveDat.boughtVendors = new bool[12];
            // This list has capacity 174 but Count 0. It is replaced below by a list that actually
            // holds 174 tents.
            saveDat.tents = new List<CampGround.Tents>(174);

            //Reset Eployees
            saveDat.emp_BeverageGirl = 0;
            saveDat.emp_Janitor = 0;
            saveDat.emp_Security = 0;

            //Load Expansions
            saveDat.expansionsBought = new bool[3];

            //Default Locks For Item Purchases - True For Locked
            //Locked_Concession false - plain
            //Locked_Concession false - bacon
            saveDat.Locked_Concession = new bool[12];
            for (int i = 0; i < saveDat.Locked_Concession.Length; i++)
            {
                saveDat.Locked_Concession[i] = true;
            }
            // Of the 12 concession slots, only indices 0 and 4 start unlocked.
            saveDat.Locked_Concession[0] = false;
            saveDat.Locked_Concession[4] = false;
            //Locked_Misc false - trash can, nam toilet, toilet, dumpster, costume
            //Locked_Misc false - mainstage light tower, guitarist display
            //Locked_Misc false - statues monkey and dragon
            //Locked_Misc false - vip entrance
            //Locked_Misc false - porta potty
            saveDat.Locked_Misc = new bool[14];
            for (int i = 0; i < saveDat.Locked_Misc.Length; i++)
            {
                saveDat.Locked_Misc[i] = true;
            }
            // Of the 14 misc slots, five start unlocked: 3, 5, 6, 10 and 13.
            saveDat.Locked_Misc[3] = false;
            saveDat.Locked_Misc[5] = false;
            saveDat.Locked_Misc[6] = false;
            saveDat.Locked_Misc[10] = false;
            saveDat.Locked_Misc[13] = false;
            //Locked_Stages false - mainstage
            saveDat.Locked_Stages = new bool[5];
            for (int i = 0; i < saveDat.Locked_Stages.Length; i++)
            {
                saveDat.Locked_Stages[i] = true;
            }
            // Only stage slot 2 of the 5 starts unlocked.
            saveDat.Locked_Stages[2] = false;
            //List For Tents
            saveDat.tents = new List<CampGround.Tents>(174);
            // Adds one default Tents entry per campsite slot, 174 in all, so CampGround gets a
            // full list rather than an empty one.
            for (int i = 0; i < 174; i++)
            {
                saveDat.tents.Add(new CampGround.Tents());
            }
            //Reset Vendors
            saveMan.foodMan.vendorsPurchased = saveDat.boughtVendors;

            // The statics that SaveDataToDisk copies back take the defaults too, so a value left
            // from earlier in the session is not saved over them.
            FestivalManager.currentFestivalDay = saveDat.curDay;
            cumulAttendees = saveDat.cumulativeAttendees;
            MarketingManager.socialVal = saveDat.socialVal;
            MarketingManager.teleVal = saveDat.teleVal;
            MarketingManager.streetVal = saveDat.streetVal;
            ParkingManager.curParkingLevel = saveDat.curParkLvl;
            EmployeeManager.employeeBevGirlAmt = saveDat.emp_BeverageGirl;
            EmployeeManager.employeeJanitorAmt = saveDat.emp_Janitor;
            EmployeeManager.employeeSecurityAmt = saveDat.emp_Security;

            //Implement Timeline
            TimelineCoordinator.LoadStageStuff();
            //Load Expansions
            saveMan.tileScript.CheckExpansions();

            //Reset Money
            PlayerManager.mCurrentCash = 95000;
            //Reset Locks
            saveMan.playMan.GetPlayerItemLocks(saveDat.Locked_Concession, saveDat.Locked_Misc, saveDat.Locked_Stages);

            //Reset Stage Buttons
            UpgradesManager.stagesBought[0] = false;
            UpgradesManager.stagesBought[1] = false;
            UpgradesManager.stagesBought[2] = false;
            UpgradesManager.stagesBought[3] = false;
            UpgradesManager.stagesBought[4] = false;
        
            //Load Stage Manager
            saveMan.upgradeMan.UpdatePurchasedStages();
            //Load Item Unlocks
            FoodManager.LoadVendorsBought();
            FoodManager.LoadFoodsBought();

            //Reset Awards
            AwardManager.gaveStartFestivalAward = false;
            AwardManager.gaveFinishedFirstFestivalAward = false;
            AwardManager.gaveAttendees_25 = false;
            AwardManager.gaveAttendees_50 = false;
            AwardManager.gaveAttendees_250 = false;
            AwardManager.gaveAttendees_500 = false;
            AwardManager.gaveAttendees_1000 = false;
            AwardManager.gaveFirstStageBreakdown = false;
            AwardManager.gaveFirstInventoryZero = false;
            AwardManager.gaveFirst1000Profit = false;
            AwardManager.showedNeedMoreBands = false;
            AwardManager.showedNeedTrashCans = false;
            AwardManager.showedNeedCampground = false;

            //Load Marketing
            saveMan.marketMan.LoadMarketing();

            //Reset Tent Infomration
            saveMan.campScript.curTents = saveDat.tents;
            // didTutorial is not copied back from saveDat in this branch, so it keeps its current
            // value. On a first launch that value is false, so the tutorial object is shown.
            if (didTutorial)
            {
                saveMan.tutorialObject.SetActive(false);
            }
            else
            {
                //This is a default
                PlayerManager.mCurrentCash = 95000;
                saveMan.tutorialObject.SetActive(true);
            }

            // Writes both files at once, so the defaults, including the 174 tents, persist. This
            // call also stops traffic before SpawnTraffic below restarts it.
            SaveDataToDisk();
        }

        //Traffic
        saveMan.trManager.SpawnTraffic();
    }

    /// <summary>
    /// Does nothing when there is no tile file, leaving tileDat and the tiles as they are.
    /// Otherwise it replaces tileDat, gives each TileProperty its matching slot, and instantiates a
    /// prop on each used tile.
    /// </summary>
    void LoadJSONData()
    {
        string saveTilePath = Path.Combine(Application.persistentDataPath, "ZalritiaGame_TileSave.json");

        // Check if the save file exists
        if (File.Exists(saveTilePath))
        {
            //Load Tile Data
            string jsonData = File.ReadAllText(saveTilePath);
            tileDat = JsonConvert.DeserializeObject<TileData>(jsonData);


            //[0] = Tile Property
            for (int i = 0; i < saveMan.tilePropScripts.Count; i++)
            {
                // Each TileProperty gets slot i of the loaded data, and ReloadValues runs before
                // tileUsed and objectOn are read below.
                tilePropScripts[i].properties = saveMan.tileDat.tileProps[i];

                tilePropScripts[i].ReloadValues();
                int objOn = tilePropScripts[i].properties.currentObjectOn;

                //Making The Props
                if (tilePropScripts[i].tileUsed)
                {
                    // An objectOn of -1 marks a tile with nothing on it, the same value ResetJson
                    // writes into every slot.
                    if (tilePropScripts[i].objectOn != -1)
                    {
                        // The prefab is chosen by the saved currentObjectOn id, placed at the
                        // saved position and rotated by the saved Euler angles.
                        var loadedObj = Instantiate(propPrefabs[objOn], tilePropScripts[i].properties.currentObjectPosition, Quaternion.Euler(tilePropScripts[i].properties.currentObjectOrientation));
                     
                        PlacingObject loaded_placingObj = loadedObj.GetComponent<PlacingObject>();

                        //Used to Activate Selector For Expandable Objects
                        if (loaded_placingObj.boxColSelectors.Length > 0)
                        {
                            foreach (BoxCollider b in loaded_placingObj.boxColSelectors)
                            {
                                b.enabled = true;
                            }
                        }

                        //Parking Lot Set Material
                        if (loaded_placingObj.isParkingLot)
                        {
                            loaded_placingObj.ParkingFinishMaterial();
                        }

                        //Campground Lot Set Material
                        if (loaded_placingObj.isCampGround)
                        {
                            loaded_placingObj.ParkingFinishMaterial();
                        }

                        //If Stage, Activate All Things.
                        if (loaded_placingObj.isStage)
                        {
                            // Any loaded stage marks the festival as having a stage.
                            if (!festMan.hasStage)
                            {
                                festMan.hasStage = true;
                            }

                            //Need to deactivate arrows so they do not show.
                            if (loaded_placingObj.stageArrowDirection != null)
                            {
                                loaded_placingObj.stageArrowDirection.SetActive(false);
                            }
                         

                            // Sets these on the new instance, so every loaded stage ends up tagged
                            // "Stage" with its BoxCollider enabled, whatever the prefab holds.
                            loadedObj.tag = "Stage";
                            BoxCollider stageStopper = loadedObj.GetComponent<BoxCollider>();
                            stageStopper.enabled = true;



                            //Assign The Stage Information On Load

                            if(loaded_placingObj.stageName == "BigTop")
                            {
                                festMan.stageInfo_BigTop = loadedObj.GetComponent<StageInformation>();
                            }
                            else if(loaded_placingObj.stageName == "Carousel")
                            {
                                festMan.stageInfo_Carousel = loadedObj.GetComponent<StageInformation>();
                            }
                            else if (loaded_placingObj.stageName == "Comedy")
                            {
                                festMan.stageInfo_Comedy = loadedObj.GetComponent<StageInformation>();
                            }
                            else if (loaded_placingObj.stageName == "Funhouse")
                            {
                                festMan.stageInfo_Funhouse = loadedObj.GetComponent<StageInformation>();
                            }
                            else if (loaded_placingObj.stageName == "Pendulum")
                            {
                                festMan.stageInfo_Pendulum = loadedObj.GetComponent<StageInformation>();
                            }
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Static entry point that forwards to the saveMan instance.
    /// </summary>
    public static void ResetTheJson()
    {
        saveMan.ResetJson();
    }

    /// <summary>
    /// Works in memory only: each slot gets objectOn -1, zero position and rotation, and
    /// tileObjectUsed false. Nothing is written until SaveDataToDisk runs.
    /// </summary>
    public void ResetJson()
    {
        for(int i = 0; i < tileDat.tileProps.Length; i++)
        {
            tileDat.tileProps[i].currentObjectOn = -1;
            tileDat.tileProps[i].currentObjectOrientation = Vector3.zero; 
            tileDat.tileProps[i].currentObjectPosition = Vector3.zero;
            tileDat.tileProps[i].tileObjectUsed = false;
        }
    }

    /// <summary>
    /// Serialized form of every tile. New instances get 2098 slots, but after deserialization the
    /// array length is whatever the file holds.
    /// </summary>
    [System.Serializable]
    public class TileData
    {
        public TileProperty.myProp[] tileProps = new TileProperty.myProp[2098];
    }

    /// <summary>
    /// Plain record of player-wide state. Newtonsoft.Json writes and reads every public field to
    /// and from the player file.
    /// </summary>
    [System.Serializable]
    public class GameData
    {
        //Money & Sat
        public int curCash;
        public float festivalSatisfaction;
        public int cumulativeAttendees;

        //Stage Bought
        public bool B1;
        public bool B2;
        public bool B3;
        public bool B4;
        public bool B5;

        //Timeline
        public bool[] talentsBought;

        //Concession Menu
        public int[] currentFoodsBought;
        public int[] currentFoodQtySold;
        public int[] currentFoodRevSold;
        public float[] currentFoodAmtsSpent;
        public bool[] expansionsBought;

        //Did Tutorial
        public bool didTutorial;

        //Locks
        public bool[] Locked_Concession;
        public bool[] Locked_Misc;
        public bool[] Locked_Stages;

        //Vendors
        public bool[] boughtVendors;

        //Awards
        public bool gaveStartFestAwd;
        public bool gaveFinishFestAwd;
        public bool gaveAtnd25Awd;
        public bool gaveAtnd50Awd;
        public bool gaveAtnd250Awd;
        public bool gaveAtnd500Awd;
        public bool gaveAtnd1000Awd;
        public bool showedBreakdownAwd;
        public bool showedInvOutAwd;
        public bool gaveFirst1000ProfitAwd;
        public bool showedNeedMoreBandsAwd;
        public bool showedNeedTrashCansAwd;
        public bool showedCampgroundAwd;


        //Employees
        public int emp_BeverageGirl;
        public int emp_Janitor;
        public int emp_Security;

        //Marketing
        public float socialVal;
        public float teleVal;
        public float streetVal;

        //Parking Lot
        public int curParkLvl;

        //Days
        public int curDay = 1;

        //Tent Information
        public List<CampGround.Tents> tents = new List<CampGround.Tents>();

        //Traffic
        public List<TrafficManager.TrafficVehicleInformation> trVehs = new List<TrafficManager.TrafficVehicleInformation>();
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background. During the in-game tutorial
    /// both save files are deleted, so the next load starts from defaults. Otherwise it saves only
    /// while no festival has started.
    /// </summary>
    void OnApplicationPause (bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            if (FestivalManager.isInGameTutorial)
            {
                // Construct the save file path
                string saveTilePath = Path.Combine(Application.persistentDataPath, "ZalritiaGame_TileSave.json");
                string saveFilePath = Path.Combine(Application.persistentDataPath, "ZalritiaGame_PlayerSave.json");


                // Delete the save files
                File.Delete(saveTilePath);
                File.Delete(saveFilePath);
            }
            else
            {
                if (!FestivalManager.StartedFestival)
                {
                    // curType picks the stage being handled. Its bought flag is kept so it can be
                    // put back after the save.
                    bool bought = UpgradesManager.stagesBought[UpgradesManager.curType];
                    if (UpgradesManager.movingStage)
                    {
                        // A stage still being moved is written as not bought; the live flag is
                        // put back after the save.
                        UpgradesManager.stagesBought[UpgradesManager.curType] = false;
                    }

                    SaveDataToDisk(); 
                    // Puts the live flag back whether or not it was changed above.
                    UpgradesManager.stagesBought[UpgradesManager.curType] = bought;
                }
            }
        }
    }
}
