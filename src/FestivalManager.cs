/*
 * Runs a festival scene's build-and-run loop: it spawns stages and props for the player to place,
 * handles taps on placed objects, sets ticket prices and moves through the festival phases. A
 * placement starts in SetStage, or in SetVendor and SetVendSpawn, which hand the new object to
 * tileManager and keep it in mObjToRotate. It ends in DoneSettingStage or DoneSettingVendor, which
 * tag the object and clear mObjToRotate. Update reacts to taps only while nothing is being placed
 * or edited, no popup window is open and no object is selected. StartFestival opens a wait period,
 * BeginFestival turns ticket prices, band and marketing values into a crowd size and rating, and
 * AddDayToFestival closes the day, resets the daily counters and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PopulationEngine;
using UnityEngine.Monetization;
using BE;
using UnityEngine.EventSystems;

/// <summary>
/// State is split between instance fields wired in the inspector and static flags that other
/// scripts read; static methods reach the scene instance through mThisManager, which Start assigns.
/// </summary>
public class FestivalManager : MonoBehaviour
{

    /// <summary>
    /// Set when a tap opens an info popup for a stage, NPC or prop. While it is true, Update
    /// ignores further taps until a Close method, CloseNPCThing or SetObjectDeselected clears it.
    /// </summary>
    public bool objectSelected;
    /// <summary>
    /// Read by DoneSettingStage and DoneSettingVendor. While it is false, pressing done does
    /// nothing and the object stays in placement mode; this class only reads it.
    /// </summary>
    public static bool canPlaceObject = true;
    public static bool canPlaceParkingObject = true;
    /// <summary>
    /// Checked only for the first parking lot, when ParkingManager reports no lots yet;
    /// DoneSettingVendor refuses that lot while this is false.
    /// </summary>
    public static bool entranceByStreet = true;
    /// <summary>
    /// Blocks editing of placed objects from a tap in Update, and makes DoneSettingVendor advance
    /// the tutorial after a placement.
    /// </summary>
    public static bool isInGameTutorial;
    /// <summary>
    /// Cleared in Start. StartFestival needs both this and hasStage, or it shows noStagePopup
    /// instead.
    /// </summary>
    public static bool hasBand;
    public GameObject mStage;
    /// <summary>
    /// Set by BeginFestival and cleared by StartFestival, AddDayToFestival and Start. Together with
    /// StartedFestival, startedWaitPeriodForFestival and isInGameTutorial it decides whether a tap
    /// may start an edit.
    /// </summary>
    public static bool waitedFestivalDay;
    public Button festStartButton;
	/// <summary>
	/// While it is true, the second raycast in Update, which picks concessions, lots, dumpsters,
	/// toilets and ATMs, is skipped.
	/// </summary>
	bool isMovingAStage;
	bool isRotatingAStage;

    [Header("Managers")]
	public PlayerManager mPlayerManager;
    /// <summary>
    /// Set by DoneSettingStage once a stage is accepted; half of StartFestival's requirement.
    /// </summary>
    public bool hasStage;
	/// <summary>
	/// True from BeginFestival until AddDayToFestival. While it holds, OpenConstructWindow shows
	/// cannotConstructWindow instead of the build menu.
	/// </summary>
	public static bool StartedFestival;
	/// <summary>
	/// Assigned in Start. The static helpers in this class all go through it, so they need Start to
	/// have run on the scene instance.
	/// </summary>
	public static FestivalManager mThisManager;
    public TimelineCoordinator timeCoord;
	/// <summary>
	/// The object being placed or edited. While it is non-null and not destroyed, Update ignores
	/// taps; the DoneSetting methods, StopEditing and SetStageUnSelected clear it.
	/// </summary>
	public Transform mObjToRotate;

	[Header ("Camera")]
	public Camera mCamera;
	public Transform cameraTransform;

	[Header ("UI")]
	public GameObject mDoneSettingStageButton;
	public GameObject mMoveStageButtons;
    public GameObject mDoneSettingVendButton;
    public Button sellBtn;
    public Sprite selSprite;
    public Sprite regSprite;
    public Image[] bottomBtns;

    [Header("Tickets")]
    public float mTicketRegularPrice = 150;
    public float mTicketAllStarPrice = 100;
    public float mTicketBigBallasPrice = 400;
    public float mTicketRVTrailerPrice = 125;
    public float mTicketCarPrice = 80;

	public Text mTicketInput;
    public Text mTicketAllStar;
    public Text mTicketBigBallas;
    public Text mTicketRVTrailer;
    public Text mTicketCar;

    [Header("Vendors")]
	public GameObject ConstructWindow;
	Vector3 mVendPos;
    public Transform parkingLotSpawnPoint;
	public bool isSmall;

	//Population
	[Header ("Attendees")]
	public PopulationGenerator popGenerator;
	int timesSpawned;

	public int totalSpawned;
	/// <summary>
	/// Set by BeginFestival to the rounded crowd estimate for the day.
	/// </summary>
	public static int totalCrowd;
    public Text mRatingText;
    public Text mMoneyAdded;

	//Audio
	[Header ("Audio")]
	public AudioSource mAudSource;

	public int mActualCrowd;
    public InputField mTicketInputText;
    public Toggle mToggleStage;

    //Stage Info
    public GameObject mStageInfo;
    public StageInformation mStageInfoCurrent;

    [Header("Other Stages")]
    public GameObject stage_Large;
    public GameObject stage_Large_alt;
    public GameObject stage_Funhouse;
    public GameObject stage_Funhouse_Alt;
    public GameObject stage_BigTop;
    /// <summary>
    /// The stage most recently created by SetStage; DoneSettingStage tags it and OpenStageInfo
    /// reads it.
    /// </summary>
    GameObject mStageActive;
    public Transform smallStagePos;
    public Transform largeStagePos;

    [Header("Props")]
    public GameObject Prop_Porta;
    public GameObject Prop_Tree;
    public GameObject Prop_VIPTent;
    public GameObject Prop_LostFound;
    public GameObject Prop_Billboard;
    public GameObject Prop_Plus;
    public GameObject Prop_Deluxe;
    public GameObject Prop_RotBillboard;
    public GameObject Prop_Ferris;
    public GameObject Prop_Trash;
    public GameObject Prop_Dumpster;
    public GameObject Prop_FoodTruck;
    public GameObject Prop_ATM;
    public GameObject Prop_Trailer1;
    public GameObject Prop_CTents1;
    public GameObject parkingLot_Small;
    public GameObject cactus_0;
    public GameObject Prop_AutographTent;
    public GameObject Prop_InfoTent;
    public GameObject Prop_Coaster;
    public GameObject Prop_FirstAidTent;
    public GameObject Prop_PavilionTent;
    public GameObject Prop_TarotTent;

    [Header("Concessions Props")]
    public GameObject Prop_HarrysHotDog;
    public GameObject Prop_CheesisBurger;
    public GameObject Prop_SuperSubs;
    public GameObject Prop_CrazyCookies;
    public GameObject Prop_DrinkStand;
    public GameObject Prop_Liquor;
    public GameObject Prop_GrillsAndCheeses;
    public GameObject Prop_GeekyGreek;
    public GameObject Prop_LegsAndThighs;
    public GameObject Prop_OrangeCarrot;
    public GameObject Prop_YogyYogurt;
    public GameObject Prop_DinkyDonuts;

    public Transform vendSpawn;
    public Transform campSpawn;

    bool isMovingVendor;
    public string[] stageTypeValues;
    public int stageSelected;

    [Header("Stage Info Buttons")]
    public Image[] stageStartTimeBtns;
    public Image[] stagePlayTimeBtns;
    public Button[] buttonsToCancel;

    [Header("Layermasks")]
    public LayerMask vendMask;

    [SerializeField]
    int debugFestivalDay;
    public Text curFestDayText;
    public Text curFestDayStarted_Text;

    /// <summary>
    /// Base set that CheckDestinations puts first in randomDestinations, ahead of any enabled area
    /// list.
    /// </summary>
    public Transform[] defaultDestinations;
    public Transform[] area1Destinations;
    public Transform[] area2Destinations;
    public Transform[] area3Destinations;

    [Header("NPC Things")]
    public PersonInfo personInfoScript;
    /// <summary>
    /// Toggled together with camera movement by EnableDisableBottom.
    /// </summary>
    public Button[] uiTurnOff;

    bool settingMisc;
    /// <summary>
    /// True from SetVendor with prop type 18 until DoneSettingVendor accepts the lot. While it is
    /// true, rotation stays disabled and DoneSettingVendor applies the parking checks.
    /// </summary>
    [SerializeField]
    bool settingParkingLot;

    public GameObject vendPopup;
    public GameObject parkingPopup;
    public TilePropInfo_ParkingLot parkingLotInfoScript;
    public GameObject dumpsterPopup;
    public TilePropInfo_Dumpster dumpsterInfoScript;


    public Button RotateBtn;

    [Header("Prop Money Values")]
    public int curProp;
    /// <summary>
    /// Indexed by the same prop type number as the branches of SetVendSpawn and
    /// mPlayerManager.propsLocked. SetVendor compares an entry with PlayerManager.mCurrentCash
    /// before anything is spawned.
    /// </summary>
    public int[] currentPropCosts;

    public TilesManager tileManager;

    /// <summary>
    /// Incremented by SetVendor for each bought prop of type 12, which SetVendSpawn turns into
    /// Prop_Trash; it counts at purchase, before the can is placed.
    /// </summary>
    public static int currentTrashCanCount;
    public BE.MobileRTSCam cameraScript;



    public GameObject noStagePopup;

    [Header("Destinations")]
    public List<Transform> destinations = new List<Transform>();
    public List<Transform> randomDestinations = new List<Transform>();
    public List<Transform> stageDestinations = new List<Transform>();

    [Header("Stage Files")]
    public StageInformation stageInfo_BigTop;
    public StageInformation stageInfo_Carousel;
    public StageInformation stageInfo_Pendulum;
    public StageInformation stageInfo_Funhouse;
    public StageInformation stageInfo_Comedy;

    [Header("Vendors")]
    public GameObject cannotConstructWindow;

    public ParkingManager parkingMan;
    public EmotionManager emoManager;
    public ParkingLot park;
    public TilePropInfo tilePropInfoScript;
    public TilePortoInfo tilePortoInfoScript;
    public GameObject tilePortoObject;
    public TileATMInfo tileATMInfoScript;
    public GameObject tileATMObject;

    //Stage floats
    public float[] festivalLocationMultipliers;
    /// <summary>
    /// Sum of regular price / 1000, RV price / 7000 and car price / 7000 from
    /// UpdateTicketMultiplier. BeginFestival scales its crowd term by one minus this value, so
    /// higher prices shrink the crowd.
    /// </summary>
    public static float Global_FestivalTicketMultiplier;

    public GameObject lockedNotifier;

    [Header("Touching a Stage")]
    TouchPhase touchPhase = TouchPhase.Ended;

    /// <summary>
    /// While it is true, Update ignores taps. The parking popup sets it, and CloseWindow,
    /// CloseVendPopup, SetStage and SetVendSpawn clear it.
    /// </summary>
    public bool windowOpen;

    public AwardManager awardMan;
    /// <summary>
    /// True from StartFestival until AddDayToFestival; it blocks editing from taps during the wait
    /// before a festival day.
    /// </summary>
    public static bool startedWaitPeriodForFestival;
    /// <summary>
    /// Factor in BeginFestival's crowd formula; at 1.0 it leaves the crowd term unchanged.
    /// </summary>
    public static float Global_FestivalLocationMultiplier = 1.0f;

    public GameObject animatedCoinObject;
    public Transform[] gateEntrancePoints;

    [Header("Time and stuff")]
    public GameObject time_Construct;
    public GameObject day_Construct;
    public GameObject time_Started;
    public GameObject day_Started;
    public Button finishBtn;
    public Button finishBtnVendor;
    public Vector3 stageOffSetFollow;
    public Vector3 vendorOffsetFollow;

    [Header("Max Attendees")]
    [SerializeField]
    int maxAttendees;
    /// <summary>
    /// Starts at 1, is raised by AddDayToFestival and is reset to 1 by ResetGame.
    /// IncreaseRegularTicketCost derives its price ceiling from it.
    /// </summary>
    public static int currentFestivalDay = 1;
    /// <summary>
    /// Raised by one for each AddMoneyTicket call. It drives CheckAmountOfFestivalGoers and is
    /// added to SaveManager.cumulAttendees when a day ends.
    /// </summary>
    public static int totalAttendeePopulation;
    public AudioClip[] musicSounds;

    public FoodManager foodMan;
    public Button advTab;

    [Header("Bottom Menu")]
    public Text[] btmTabTexts;
    public Color tabOnCol;
    public Color tabOffCol;

    public GameObject tutObj;
    /// <summary>
    /// Disabled whenever a placed object is picked for editing, so only the vendor done button can
    /// finish that edit.
    /// </summary>
    public Button[] finishPlacBtn;
    public DayNightCycle dayCycleScript;

    [Header("Entrance and Exit Points")]
    public Transform[] entPoints;
    public Transform[] entPointsCamp;
    public Transform[] exitPoints;
    public bool UIcontrolsInUse;

    /// <summary>
    /// Hands this instance to the scene's SaveManager during Awake, before Start has assigned
    /// mThisManager. FindObjectOfType returns null when no SaveManager exists, and the call on it
    /// then throws.
    /// </summary>
    void Awake ()
    {
		SaveManager saveMan = FindObjectOfType<SaveManager> ();
		saveMan.DoSaveManagerAwake (this);
	}
	
	// Use this for initialization
	void Start ()
    {
        // mThisManager is set here rather than in Awake, so static members that reach it during
        // Awake see whatever it held before.
        mThisManager = this;
        UpdateTicketMultiplier();
        // A time scale of 1.2 runs game time 20% faster than real time, so every WaitForSeconds in
        // this class ends sooner: 40 game seconds take about 33.3 real seconds.
        Time.timeScale = 1.2f;
        curFestDayText.text = "Build your festival!";
        // Clearing the phase flags puts the scene in build mode: Update allows edits from taps,
        // and OpenConstructWindow opens the build menu.
        startedWaitPeriodForFestival = false;
        StartedFestival = false;
        waitedFestivalDay = false;
        hasBand = false;
        // With a band multiplier of zero, BeginFestival's crowd term drops to its 0.1 base, which
        // gives 10 attendees.
        TimelineCoordinator.Global_BandMultiplier = 0;
        TimelineCoordinator.totalBandCosts = 0;
        // Writes the inspector prices to the labels and recomputes the ticket multiplier again
        // through UpdateTicketMultiplier.
        UpdateTicketCost();
	}
	
    #region AddDestinationsBasedOnParkingLot
    /// <summary>
    /// Appends without checking for duplicates; the next CheckDestinations call rebuilds the list
    /// and drops entries added this way.
    /// </summary>
    public static void AddRandomDestination(Transform dest)
    {
        mThisManager.randomDestinations.Add(dest);
    }

    /// <summary>
    /// Rebuilds randomDestinations from scratch: defaults first, then each area list whose flag is
    /// true, in area order. With 3 defaults, 2 entries in area 1 and 4 in area 3, the flags (true,
    /// false, true) give 9 entries.
    /// </summary>
    public static void CheckDestinations(bool has1, bool has2, bool has3)
    {
        mThisManager.randomDestinations.Clear();
        for (int i = 0; i < mThisManager.defaultDestinations.Length; i++)
        {
            mThisManager.randomDestinations.Add(mThisManager.defaultDestinations[i]);
        }


        if (has1)
        {
            for (int i = 0; i < mThisManager.area1Destinations.Length; i++)
            {
                    mThisManager.randomDestinations.Add(mThisManager.area1Destinations[i]);
            }
        }
        if (has2)
        {
            for (int i = 0; i < mThisManager.area2Destinations.Length; i++)
            {
                mThisManager.randomDestinations.Add(mThisManager.area2Destinations[i]);
            }
        }
        if (has3)
        {
            for (int i = 0; i < mThisManager.area3Destinations.Length; i++)
            {
                mThisManager.randomDestinations.Add(mThisManager.area3Destinations[i]);
            }
        }

    }
    #endregion

    /// <summary>
    /// During a running festival only the cannot-construct notice opens. Otherwise the build menu
    /// opens and the bottom UI and camera are locked until EnableDisableBottom(true) runs.
    /// </summary>
    public void OpenConstructWindow()
    {
        if (StartedFestival == true)
        {
            cannotConstructWindow.SetActive(true);
        }
        else
        {
            ConstructWindow.SetActive(true);
            EnableDisableBottom(false);
        }
    }

    /// <summary>
    /// Passing true enables camera movement and every button in uiTurnOff; passing false disables
    /// both.
    /// </summary>
    public void EnableDisableBottom(bool disableBool)
    {
        BE.MobileRTSCam.cameraCanMove = disableBool;
        for(int i=0; i<uiTurnOff.Length; i++)
        {
            uiTurnOff[i].interactable = disableBool;
        }
    }

	public void CloseWindow()
	{
		windowOpen = false;
	}

    /// <summary>
    /// Spawns a stage from the chosen prefab and puts it into placement mode. mCurrentStage only
    /// picks which prefab is copied: stage_Large spawns at smallStagePos, stage_Funhouse,
    /// stage_BigTop and stage_Funhouse_Alt spawn at largeStagePos, and any other value falls
    /// through to stage_Large_alt at largeStagePos.
    /// </summary>
    public void SetStage(GameObject mCurrentStage, int mMoney, string curStageName)
    {


        // Set true here, but SetStageButtonsOn at the end sets it false again. After SetStage
        // returns, isMovingAStage is false and isRotatingAStage is true.
        isMovingAStage = true;

        mStageActive = mCurrentStage;
		// Camera movement is turned on here and off again further down, before the camera is
		// pointed at the new stage.
		MobileRTSCam.cameraCanMove = true;
        festStartButton.interactable = false;
        windowOpen = false;

        cameraScript.targetOffsetFollow = stageOffSetFollow;

        if (mCurrentStage == stage_Large)
        {
            mStageActive = Instantiate(stage_Large, smallStagePos.position, smallStagePos.rotation) as GameObject;

            // tileManager gets the object before SetPropOffSet runs and before the PlacingObject
            // is given its tileMan reference; the same five steps repeat in every branch.
            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();
            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else if(mCurrentStage == stage_Funhouse)
        {
            mStageActive = Instantiate(stage_Funhouse, largeStagePos.position, largeStagePos.rotation) as GameObject;

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();
            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else if (mCurrentStage == stage_BigTop)
        {
            mStageActive = Instantiate(stage_BigTop, largeStagePos.position, largeStagePos.rotation) as GameObject;

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();
            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else if (mCurrentStage == stage_Funhouse_Alt)
        {
            mStageActive = Instantiate(stage_Funhouse_Alt, largeStagePos.position, largeStagePos.rotation) as GameObject;

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();
            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }
        else
        {
            mStageActive = Instantiate(stage_Large_alt, largeStagePos.position, largeStagePos.rotation) as GameObject;

            tileManager.objectToMove = mStageActive;
            tileManager.SetPropOffSet();
            tileManager.objToMoveScript = mStageActive.GetComponent<PlacingObject>();
            mStageActive.GetComponent<PlacingObject>().UpdateGroundCheck();
            mStageActive.GetComponent<PlacingObject>().tileMan = tileManager;
        }



        // Registers the new stage's StageInformation in the slot named by curStageName so that
        // StopEndBands can reach it. A second stage with the same name replaces the earlier
        // reference. A name outside the five listed fills no slot, but mStageInfoCurrent is still
        // set below.
        if (curStageName == "BigTop")
        {
            stageInfo_BigTop = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Carousel")
        {
            stageInfo_Carousel = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Pendulum")
        {
            stageInfo_Pendulum = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Funhouse")
        {
            stageInfo_Funhouse = mStageActive.GetComponent<StageInformation>();
        }
        else if (curStageName == "Comedy")
        {
            stageInfo_Comedy = mStageActive.GetComponent<StageInformation>();
        }

        mStageInfoCurrent = mStageActive.GetComponent<StageInformation>();

        // Hides tile selection boxes while the stage is placed; editing, selling and camera
        // panning stay off until DoneSettingStage.
        tileManager.TurnSelectionBoxesOff();

        MobileRTSCam.cameraCanMove = false;
        tileManager.editMoveBtn.interactable = false;
        sellBtn.interactable = false;
        RotateBtn.interactable = true;

        CloseBottomMenu();
        StageEditWindow();
        // Passes false, as SetVendor does with a prop cost after checking that the cash covers it;
        // AddMoneyTicket passes true with ticket income.
        mPlayerManager.UpdateMoney(mMoney, false);
        mObjToRotate = mStageActive.transform;

        // Marks the spawned PlacingObject as moving and enables its selection collider;
        // DoneSettingStage later calls DisableScriptAndResetMat on it.
        PlacingObject mPlace = mObjToRotate.GetComponent<PlacingObject>();
        mPlace.isMoving = true;
        mPlace.boxColliderSelection.enabled = true;

        // Makes the camera follow the new stage using the stage offset set near the top of this
        // method.
        cameraScript.curObj = mObjToRotate;
        cameraScript.SetTargetPosition();
        SetStageButtonsOn();
    }

    /// <summary>
    /// Shows the move and rotate controls shared by stage and prop placement; StopEditing and the
    /// DoneSetting methods hide them again.
    /// </summary>
    public void StageEditWindow()
    {
		mMoveStageButtons.SetActive (true);
	}

    /// <summary>
    /// Swaps in the stage done button so that DoneSettingStage, not DoneSettingVendor, finishes
    /// this placement.
    /// </summary>
    void SetStageButtonsOn()
    {
        isMovingAStage = false;
        isRotatingAStage = true;

        mDoneSettingStageButton.SetActive(true);
        mDoneSettingVendButton.SetActive(false);
    }

    /// <summary>
    /// Buys a prop by type number and starts placing it. The purchase needs enough cash for
    /// currentPropCosts[propType] and the type must not be locked in mPlayerManager.propsLocked. If
    /// either check fails, lockedNotifier is shown and the bottom UI is restored. A propType beyond
    /// the cost array throws before anything changes.
    /// </summary>
    public void SetVendor(int propType)
    {
        if (PlayerManager.mCurrentCash >= currentPropCosts[propType]&&!mPlayerManager.propsLocked[propType])
        {
            mPlayerManager.UpdateMoney(currentPropCosts[propType], false);
            settingMisc = true;
            // Type 12 is the trash can in SetVendSpawn, so each purchase raises the trash can
            // count.
            if (propType == 12)
            {
                currentTrashCanCount++;
            }
            ConstructWindow.SetActive(false);
            isMovingVendor = true;
            isRotatingAStage = false;
            mDoneSettingStageButton.SetActive(false);
            mDoneSettingVendButton.SetActive(true);
            // Type 18 is the small parking lot. Only DoneSettingVendor clears settingParkingLot,
            // so it stays true until the lot is accepted.
            if (propType == 18)
            {
                settingParkingLot = true;
            }
            RotateBtn.gameObject.SetActive(true);
            if (settingParkingLot)
            {
                RotateBtn.interactable = false;
            }
            else
            {
                RotateBtn.interactable = true;
            }
            // The move controls and button states are set before SetVendSpawn creates the object
            // and applies the final interactable states.
            StageEditWindow();
            SetVendSpawn(propType);
            MobileRTSCam.cameraCanMove = true;
        }
        else
        {
            EnableDisableBottom(true);
            lockedNotifier.SetActive(true);
            MobileRTSCam.cameraCanMove = true;
        }
    }

    /// <summary>
    /// Reports a food vendor's vendorNumber to FoodManager at purchase time, before it is placed.
    /// </summary>
    void AddToVendorBoughtList(PlacingObject vend)
    {
        FoodManager.AddedVendorBought(vend.vendorNumber);
    }

    /// <summary>
    /// Instantiates the prefab for a prop type number and makes it the object being placed. Food
    /// vendors (types 1, 2, 3, 13 and 25 to 32) are also reported to FoodManager. Type 18, the
    /// small parking lot, spawns at parkingLotSpawnPoint and every other type at vendSpawn. A
    /// number outside 0 to 32 matches no branch and spawns nothing.
    /// </summary>
    void SetVendSpawn(int TypeOfObject)
    {
        cameraScript.targetOffsetFollow = vendorOffsetFollow;

        if (TypeOfObject == 0)
        {
            GameObject vendorObj = Instantiate(Prop_Porta, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 1)
        {
            GameObject vendorObj = Instantiate(Prop_HarrysHotDog, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 2)
        {
            GameObject vendorObj = Instantiate(Prop_CheesisBurger, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 3)
        {
            GameObject vendorObj = Instantiate(Prop_SuperSubs, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 4)
        {
            GameObject vendorObj = Instantiate(Prop_Tree, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 5)
        {
            GameObject vendorObj = Instantiate(Prop_FirstAidTent, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 6)
        {
            GameObject vendorObj = Instantiate(Prop_Billboard, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 7)
        {
            GameObject vendorObj = Instantiate(Prop_RotBillboard, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 8)
        {
            GameObject vendorObj = Instantiate(Prop_Plus, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 9)
        {
            GameObject vendorObj = Instantiate(Prop_Deluxe, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 10)
        {
            GameObject vendorObj = Instantiate(Prop_Ferris, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 11)
        {
            GameObject vendorObj = Instantiate(Prop_AutographTent, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 12)
        {
            GameObject vendorObj = Instantiate(Prop_Trash, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 13)
        {
            GameObject vendorObj = Instantiate(Prop_FoodTruck, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 14)
        {
            GameObject vendorObj = Instantiate(Prop_TarotTent, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 15)
        {
            GameObject vendorObj = Instantiate(Prop_LostFound, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 16)
        {
            GameObject vendorObj = Instantiate(Prop_Dumpster, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 17)
        {
            GameObject vendorObj = Instantiate(Prop_ATM, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 18)
        {
            // The only type that spawns away from vendSpawn.
            GameObject vendorObj = Instantiate(parkingLot_Small, parkingLotSpawnPoint.position, parkingLotSpawnPoint.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 19)
        {
            GameObject vendorObj = Instantiate(Prop_Trailer1, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 20)
        {
            GameObject vendorObj = Instantiate(Prop_CTents1, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 21)
        {
            GameObject vendorObj = Instantiate(cactus_0, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 22)
        {
            GameObject vendorObj = Instantiate(Prop_PavilionTent, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 23)
        {

            GameObject vendorObj = Instantiate(Prop_InfoTent, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 24)
        {
            GameObject vendorObj = Instantiate(Prop_Coaster, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
        }
        else if (TypeOfObject == 25)
        {
            GameObject vendorObj = Instantiate(Prop_CrazyCookies, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 26)
        {
            GameObject vendorObj = Instantiate(Prop_DrinkStand, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 27)
        {
            GameObject vendorObj = Instantiate(Prop_Liquor, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 28)
        {
            GameObject vendorObj = Instantiate(Prop_GeekyGreek, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 29)
        {
            GameObject vendorObj = Instantiate(Prop_LegsAndThighs, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 30)
        {
            GameObject vendorObj = Instantiate(Prop_OrangeCarrot, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 31)
        {
            GameObject vendorObj = Instantiate(Prop_YogyYogurt, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }
        else if (TypeOfObject == 32)
        {
            GameObject vendorObj = Instantiate(Prop_DinkyDonuts, vendSpawn.position, vendSpawn.rotation) as GameObject;
            mObjToRotate = vendorObj.transform;
            AddToVendorBoughtList(vendorObj.GetComponent<PlacingObject>());
        }

        // Selling, editing and starting the festival stay disabled until the placement is
        // finished. Rotation stays disabled for a parking lot.
        tileManager.TurnSelectionBoxesOff();
        windowOpen = false;
        festStartButton.interactable = false;
        tileManager.editMoveBtn.interactable = false;
        RotateBtn.interactable = !settingParkingLot;
        sellBtn.interactable = false;
        CloseBottomMenu();
        //Moving camera

        MobileRTSCam.cameraCanMove = false;
        // Parking lots and type 21 move the camera to fixed world positions before it is pointed
        // at the object. Other types rely on the follow target alone.
        if (settingParkingLot)
        {
            cameraTransform.position = new Vector3(685, 80, -170);
        }
        else if (TypeOfObject == 21)
        {
            cameraTransform.position = new Vector3(825, 80, -169.7134f);
        }

        cameraScript.curObj = mObjToRotate;
        cameraScript.SetTargetPosition();

        // Same handoff to tileManager as in SetStage: the object and its offset first, then the
        // PlacingObject and its ground check, then the back reference.
        tileManager.objectToMove = mObjToRotate.gameObject;
        tileManager.SetPropOffSet();
        tileManager.objToMoveScript = mObjToRotate.GetComponent<PlacingObject>();
        tileManager.objToMoveScript.UpdateGroundCheck();

        tileManager.objToMoveScript.tileMan = tileManager;

        PlacingObject mPlace = mObjToRotate.GetComponent<PlacingObject>();
        mPlace.isMoving = true;
        mPlace.boxColliderSelection.enabled = true;

        isMovingAStage = false;

        // A parking lot is never marked as rotating, which matches its disabled rotate button.
        if (settingParkingLot == false)
        {
            isRotatingAStage = true;
        }

        
        // Showing the vendor done button routes the finish to DoneSettingVendor.
        mDoneSettingStageButton.SetActive(false);
        mDoneSettingVendButton.SetActive(true);
        
    }

    /// <summary>
    /// Switches the placement controls to edit mode for an already placed object picked in Update.
    /// Rotation and every finish button are disabled and only the vendor done button is shown, so
    /// DoneSettingVendor finishes the edit even for a stage.
    /// </summary>
    public void SetVendorPlacementOn()
    {
        festStartButton.interactable = false;
        mDoneSettingStageButton.SetActive(false);
        mDoneSettingVendButton.SetActive(true);

        RotateBtn.interactable = false;

        for (int i = 0; i < finishPlacBtn.Length; i++)
        {
            finishPlacBtn[i].interactable = false;
        }

        mMoveStageButtons.SetActive(true);
    }

    /// <summary>
    /// Re-enables the festival start button and hides the move controls; StopEditing calls it when
    /// an edit ends.
    /// </summary>
    public void SetVendorPlacementOff()
    {
        festStartButton.interactable = true;
        mMoveStageButtons.SetActive(false);
    }

    #region AddDestenationsToNPCs

    /// <summary>
    /// Appends every shared destination to the motor's list. Calling it twice on the same motor
    /// adds each destination twice.
    /// </summary>
    public void AddDestinationsToNPC(NPCMotor motor)
    {
        for(int i = 0; i < destinations.Count; i++)
        {
            motor.currentPlacesTransforms.Add(destinations[i]);
        }
    }

    /// <summary>
    /// Appends to the scene instance's list, so it needs Start to have set mThisManager first.
    /// </summary>
    public static  void AddObjectsToDestinations(Transform dest)
    {
        mThisManager.destinations.Add(dest);
    }

    public static void AddObjectsToStageDestinations(Transform dest)
    {
        mThisManager.stageDestinations.Add(dest);
    }

    public void CloseNPCThing()
    {
        objectSelected = false;
    }
    #endregion

    public void SetWindowOpenClose(bool type)
    {
        windowOpen = type;
    }

    // Update is called once per frame
    void Update ()
    {
        // This is sampled once per frame. Taps over UI, by the mouse or the first touch, are
        // ignored, so a popup button press does not also select the object behind it.
        UIcontrolsInUse = EventSystem.current.IsPointerOverGameObject() || (Input.touchCount > 0 && EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId));
        // Taps count only while nothing is selected, no popup window is open, no object is being
        // placed or edited and the pointer is not over UI. A null or destroyed Transform counts as
        // false in the test on mObjToRotate.
        if (objectSelected == false && windowOpen == false && !mObjToRotate && !UIcontrolsInUse)
        {
            // The first cast hits any layer and handles stages, NPCs, money pickups, stage repairs
            // and NPC problems.
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = mCamera.ScreenPointToRay (Input.mousePosition);
                RaycastHit hit;

                if (Physics.Raycast(ray, out hit,Mathf.Infinity))
                {
                    // A stage must carry the Stage tag, which DoneSettingStage sets, and a
                    // collider object whose name contains StageSetParent.
                    if (hit.collider.CompareTag("Stage")&& hit.collider.name.Contains("StageSetParent"))
                    {
                        StageInformation stageInfoScript = hit.collider.gameObject.GetComponent<StageInformation>();
                        mStageInfoCurrent = stageInfoScript;
                        mStageInfo.GetComponent<StageInfoPopup>().mFireworks = stageInfoScript.mFireworks;
                        mStageInfo.GetComponent<StageInfoPopup>().stageInfo = stageInfoScript;
                        mStageInfo.SetActive(true);

                        // Editing is allowed only in build mode: before StartFestival's wait
                        // period or BeginFestival's start, and outside the tutorial. Otherwise the
                        // popup still opens, but without edit controls.
                        if(StartedFestival==false && isInGameTutorial == false && waitedFestivalDay == false && startedWaitPeriodForFestival == false)
                        {
                            tileManager.editMoveBtn.interactable = true;
                            sellBtn.interactable = false;
                            // For a stage the collider's own object is edited, whereas the prop
                            // branches below edit the collider's parent.
                            tileManager.objToEdit = hit.collider.transform.gameObject;
                            mObjToRotate = hit.collider.transform;
                            RotateBtn.interactable = false;
                            for (int i = 0; i < finishPlacBtn.Length; i++)
                            {
                                finishPlacBtn[i].interactable = false;
                            }
                            SetVendorPlacementOn();
                        }

                        objectSelected = true;
                    }

                    if(hit.collider.CompareTag("PersonNPC"))
                    {

                        // Hands the shared person info panel to the tapped NPC's emotion script to
                        // show.
                        hit.collider.gameObject.GetComponent<CharacterEmotion>().SetPersonScriptToGo(personInfoScript);
                        objectSelected = true;

                    }

                    if (hit.collider.CompareTag("MoneyWhoop"))
                    {
                        // Double is checked before triple, so 200 is paid if both flags are set;
                        // otherwise the pickup pays 300 or 100. The pickup is hidden, not
                        // destroyed.
                        if (AdvertisementManager.isInDouble)
                        {
                            PlayerManager.UpdateMoneyAmount(200);
                        }
                        else if (AdvertisementManager.isInTriple)
                        {
                            PlayerManager.UpdateMoneyAmount(300);
                        }
                        else
                        {
                            PlayerManager.UpdateMoneyAmount(100);
                        }

                        Instantiate(animatedCoinObject, hit.collider.transform.position, Quaternion.identity);
                        hit.collider.gameObject.SetActive(false);
                    }

                    if (hit.collider.CompareTag("StageRepair"))
                    {
                       hit.collider.gameObject.GetComponent<StageRepair>().RepairStage();
                    }

                    if (hit.collider.CompareTag("NPCProblem"))
                    {
                        hit.collider.gameObject.GetComponent<NPCIssue>().SendHelpToNPC();
                    }
                }
            }

            // The same click is cast again, limited to vendMask, and skipped while isMovingAStage
            // is true. The guard above was tested once, so a selection made by the first cast does
            // not stop this one.
            if(Input.GetMouseButtonDown(0))
            {
                Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;


                if (Physics.Raycast(ray, out hit, Mathf.Infinity, vendMask) && isMovingAStage == false)
                {
                    // Concessions open the vendor popup and, in build mode, become the object to
                    // move or sell.
                    if (hit.collider.CompareTag("Concessions"))
                    {
                        VendorProperties windowProps = hit.collider.gameObject.GetComponent<VendorProperties>();

                        tilePropInfoScript.SetProperties(windowProps);
                        vendPopup.SetActive(true);

                        if (StartedFestival == false && isInGameTutorial == false && waitedFestivalDay == false && startedWaitPeriodForFestival == false)
                        {
                            tileManager.editMoveBtn.interactable = true;
                            sellBtn.interactable = true;
                            tileManager.objToEdit = hit.collider.transform.parent.gameObject;
                            mObjToRotate = hit.collider.transform;
                            RotateBtn.interactable = false;
                            for (int i = 0; i < finishPlacBtn.Length; i++)
                            {
                                finishPlacBtn[i].interactable = false;
                            }
                            SetVendorPlacementOn();
                        }

                        objectSelected = true;
                    }
                    else if (hit.collider.CompareTag("ParkingLot"))
                    {
                        parkingLotInfoScript.parkingProps = park;
                        parkingPopup.SetActive(true);
                        objectSelected = true;
                        // Only the parking popup sets windowOpen, which blocks taps until
                        // CloseParkingPopup calls SetWindowOpenClose(false).
                        SetWindowOpenClose(true);
                    }

                    else if (hit.collider.CompareTag("Dumpster"))
                    {
                        dumpsterInfoScript.SetDumpsterInfoShow(hit.collider.GetComponent<DumpsterFill>());
                        dumpsterPopup.SetActive(true);
                        objectSelected = true;
                    }
                    else if (hit.collider.CompareTag("Autograph"))
                    {
                        // Autograph tents share the vendor popup through SetAutoProperties but
                        // never start an edit.
                        AutographTent autoProps = hit.collider.gameObject.GetComponent<AutographTent>();

                        tilePropInfoScript.SetAutoProperties(autoProps);
                        vendPopup.SetActive(true);
                        objectSelected = true;
                    }
                    else if (hit.collider.CompareTag("PortoPotty"))
                    {
                        // Places the toilet info panel at a fixed height and offset from the
                        // toilet: a toilet at x 100, z 50 puts it at (80, 31, 70).
                        tilePortoObject.transform.position = new Vector3(hit.collider.transform.position.x - 20, 31, hit.collider.transform.position.z + 20);

                        PortableToilet mPortoScript = hit.collider.GetComponent<PortableToilet>();
                        tilePortoInfoScript.SetPortoInfoShow(mPortoScript);
                        tilePortoObject.SetActive(true);

                        if (StartedFestival == false && isInGameTutorial == false && waitedFestivalDay == false && startedWaitPeriodForFestival == false)
                        {
                            tileManager.editMoveBtn.interactable = true;
                            sellBtn.interactable = true;
                            tileManager.objToEdit = hit.collider.transform.parent.gameObject;
                            mObjToRotate = hit.collider.transform;
                            RotateBtn.interactable = false;
                            for (int i = 0; i < finishPlacBtn.Length; i++)
                            {
                                finishPlacBtn[i].interactable = false;
                            }
                            SetVendorPlacementOn();
                        }

                        objectSelected = true;
                    }
                    else if (hit.collider.CompareTag("ATM"))
                    {
                        // ATMs follow the toilet pattern: an info panel, then the same build-mode
                        // edit setup.
                        ATM_machine mATMScript = hit.collider.GetComponent<ATM_machine>();
                        tileATMInfoScript.SetATMInfoShow(mATMScript);
                        tileATMObject.SetActive(true);

                        if (StartedFestival == false && isInGameTutorial == false && waitedFestivalDay == false && startedWaitPeriodForFestival == false)
                        {
                            tileManager.editMoveBtn.interactable = true;
                            sellBtn.interactable = true;
                            tileManager.objToEdit = hit.collider.transform.parent.gameObject;
                            mObjToRotate = hit.collider.transform;
                            RotateBtn.interactable = false;
                            for (int i = 0; i < finishPlacBtn.Length; i++)
                            {
                                finishPlacBtn[i].interactable = false;
                            }
                            SetVendorPlacementOn();
                        }

                        objectSelected = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets every tab's sprite and text colour, then highlights menuNum. btmTabTexts and
    /// bottomBtns are indexed in parallel, so both need at least menuNum + 1 entries.
    /// </summary>
    public void OpenBottomMenu(int menuNum)
    {
        for (int i = 0; i < btmTabTexts.Length; i++)
        {
            btmTabTexts[i].color = tabOffCol;
        }
        for (int i = 0; i < bottomBtns.Length; i++)
        {
            bottomBtns[i].sprite = regSprite;
        }

        bottomBtns[menuNum].sprite = selSprite;
        btmTabTexts[menuNum].color = tabOnCol;

    }

    /// <summary>
    /// Same reset as OpenBottomMenu, with no tab highlighted.
    /// </summary>
    public void CloseBottomMenu()
    {
        for (int i = 0; i < btmTabTexts.Length; i++)
        {
            btmTabTexts[i].color = tabOffCol;
        }
        for (int i = 0; i < bottomBtns.Length; i++)
        {
            bottomBtns[i].sprite = regSprite;
        }
    }

    /// <summary>
    /// Closes the vendor popup and ends any edit it started. During the tutorial it also clears the
    /// price editor's step flag.
    /// </summary>
    public void CloseVendPopup()
    {
        windowOpen = false;
        vendPopup.SetActive(false);
        StopEditing();
        if (isInGameTutorial)
        {
            tilePropInfoScript.vendPriceEditScript.addedTutorialStep = false;
        }
        objectSelected = false;
    }

    public void SetObjectDeselected()
    {
        objectSelected = false;
    }

    /// <summary>
    /// Ends any edit started from a tap. It clears the popup's prop references and the tile
    /// manager's edit target, drops mObjToRotate so Update accepts taps again, and re-enables
    /// festival start through SetVendorPlacementOff.
    /// </summary>
    void StopEditing()
    {
        tilePropInfoScript.vendProps = null;
        tilePropInfoScript.autoProps = null;
        tileManager.editingVendor = false;
        tileManager.editMoveBtn.interactable = false;
        sellBtn.interactable = false;
        tileManager.objToEdit = null;
        mObjToRotate = null;
        mMoveStageButtons.SetActive(false);
        SetVendorPlacementOff();
    }

    /// <summary>
    /// Clears the toilet panel's reference before StopEditing so the hidden panel holds no prop.
    /// </summary>
    public void ClosePortoProp()
    {
        tilePortoObject.SetActive(false);
        tilePortoInfoScript.portoProps = null;

        StopEditing();
        objectSelected = false;
    }

    public void CloseATMProp()
    {
        tileATMObject.SetActive(false);
        tileATMInfoScript.atmProps = null;

        StopEditing();
        objectSelected = false;
    }

    /// <summary>
    /// Also clears windowOpen, which only the parking branch in Update sets.
    /// </summary>
    public void CloseParkingPopup()
    {
        parkingPopup.SetActive(false);
        parkingLotInfoScript.parkingProps = null;
        objectSelected = false;
        SetWindowOpenClose(false);
    }

    /// <summary>
    /// Unlike the vendor, toilet and ATM closers, it does not call StopEditing, since a dumpster
    /// tap never starts an edit.
    /// </summary>
    public void CloseDumpsterPopup()
    {
        dumpsterPopup.SetActive(false);
        dumpsterInfoScript.dumpsterProps = null;
        objectSelected = false;
    }

    /// <summary>
    /// Shows the popup for the stage last created by SetStage. Unlike the tap path in Update, it
    /// passes the fireworks value but not the StageInformation to the popup.
    /// </summary>
    public void OpenStageInfo()
    {
        StageInformation scriptTogo = mStageActive.GetComponent<StageInformation>();
        mStageInfoCurrent = scriptTogo;
        mStageInfo.GetComponent<StageInfoPopup>().mFireworks = scriptTogo.mFireworks;
        mStageInfo.SetActive(true);
    }

    /// <summary>
    /// Turns -90 degrees about Y, so four presses bring the object back to its starting rotation,
    /// then refreshes the ground check for the new orientation.
    /// </summary>
    public void RotateStage()
    {
        mObjToRotate.Rotate(0, -90, 0);
        mObjToRotate.GetComponent<PlacingObject>().UpdateGroundCheck();
    }

    /// <summary>
    /// Stops the band on each registered stage slot; a slot SetStage never filled is skipped.
    /// </summary>
    void StopEndBands()
    {
        if(stageInfo_BigTop != null)
        {
            stageInfo_BigTop.StopBandPlay();
        }
        if (stageInfo_Carousel != null)
        {
            stageInfo_Carousel.StopBandPlay();
        }
        if (stageInfo_Comedy != null)
        {
            stageInfo_Comedy.StopBandPlay();
        }
        if (stageInfo_Funhouse != null)
        {
            stageInfo_Funhouse.StopBandPlay();
        }
        if (stageInfo_Pendulum != null)
        {
            stageInfo_Pendulum.StopBandPlay();
        }
    }

    /// <summary>
    /// Closes the running day and returns the scene to build mode. It ends the bands, raises the
    /// day number, charges marketing, saves, clears NPCs and events, zeroes the per-day counters
    /// and food sales, and swaps the UI back to the construct view.
    /// </summary>
    public static void AddDayToFestival()
    {
        mThisManager.StopEndBands();
        //Adding day
        mThisManager.SetCameraMove(false);
        currentFestivalDay = currentFestivalDay + 1;
        mThisManager.debugFestivalDay = currentFestivalDay;
        mThisManager.curFestDayText.text = "Day: " + currentFestivalDay.ToString();
        mThisManager.curFestDayStarted_Text.text = "Day: " + currentFestivalDay.ToString();

        if (AwardManager.gaveFinishedFirstFestivalAward == false)
        {
            AwardManager.GiveAward("FirstFestivalFinished");
        }
        // Adds the day's attendee total to the saved running count.
        SaveManager.cumulAttendees += totalAttendeePopulation;

        // Marketing spend is charged once per finished day: socialVal 1200.4, streetVal 300 and
        // teleVal 500 sum to 2000.4, which rounds to 2000 and is deducted.
        int economyAdded = Mathf.RoundToInt(MarketingManager.socialVal + MarketingManager.streetVal + MarketingManager.teleVal);
        PlayerManager.UpdateMoneyAmount(-economyAdded);

        // The first save stores the finished day before the daily state is reset; the save at the
        // end stores the reset state.
        SaveManager.SaveDataToDisk();
        EmployeeManager.LoadLog();

        // All three phase flags are cleared, so taps may edit again and the construct window
        // opens.
        StartedFestival = false;
        waitedFestivalDay = false;
        startedWaitPeriodForFestival = false;

        RandomEvents.RemoveAllNPCs();
        RandomEvents.EndRandomEvents();

        // Satisfaction restarts at 1 and the emotion list is emptied for the next day.
        EmotionManager.curSatisfactionAmt = 1;
        mThisManager.emoManager.crowdEmotions.Clear();

        mThisManager.maxAttendees = 0;
        mThisManager.totalSpawned = 0;
        mThisManager.timesSpawned = 0;

        mThisManager.advTab.interactable = true;

        // Clears the per-stage time flags so DayNightCycle treats each stage time as not yet
        // updated.
        for (int i = 0; i < mThisManager.dayCycleScript.updatedCurrentStageTime.Length; i++)
        {
            mThisManager.dayCycleScript.updatedCurrentStageTime[i] = false;
        }

        DayNightCycle.npcScripts.Clear();

        // Zeroes each of the four per-day food arrays: amounts sold, revenue, cost and spend.
        for (int i = 0; i < mThisManager.foodMan.currentAmtsSold.Length; i++)
        {
            mThisManager.foodMan.currentAmtsSold[i] = 0;
        }

        for (int i = 0; i < mThisManager.foodMan.currentRevSold.Length; i++)
        {
            mThisManager.foodMan.currentRevSold[i] = 0;
        }

        for (int i = 0; i < mThisManager.foodMan.totalCostOfEach.Length; i++)
        {
            mThisManager.foodMan.totalCostOfEach[i] = 0;
        }

        for (int i = 0; i < mThisManager.foodMan.currentAmtSpentOnFood.Length; i++)
        {
            mThisManager.foodMan.currentAmtSpentOnFood[i] = 0;
        }

        // Shows the start button and construct-time widgets again and hides the running-day ones,
        // the reverse of StartFestival.
        mThisManager.festStartButton.gameObject.SetActive(true);

        mThisManager.day_Construct.SetActive(true);
        mThisManager.time_Construct.SetActive(true);

        mThisManager.day_Started.SetActive(false);
        mThisManager.time_Started.SetActive(false);

        SaveManager.SaveDataToDisk();
    }

    /// <summary>
    /// Accepts a new stage's placement when canPlaceObject is true and something is being placed.
    /// Otherwise the press does nothing and placement continues.
    /// </summary>
    public void DoneSettingStage()
    {
        if (canPlaceObject == true)
        {
            if (mObjToRotate)
            {
                festStartButton.interactable = true;
                EnableDisableBottom(true);
                mDoneSettingStageButton.SetActive(false);
                mMoveStageButtons.SetActive(false);
                isRotatingAStage = false;

                PlacingObject mPlace = mObjToRotate.GetComponent<PlacingObject>();
                mPlace.DisableScriptAndResetMat();

                // The Stage tag lets Update's tap test recognise the stage, and hasStage is half
                // of StartFestival's requirement.
                mStageActive.tag = "Stage";
                hasStage = true;
                // Releasing the camera target and mObjToRotate lets Update accept taps again.
                cameraScript.curObj = null;
                mObjToRotate = null;
                tileManager.FinishEditing();

                isMovingAStage = false;
            }
        }
    }

    /// <summary>
    /// Gives at most one award per call, chosen by the band the count falls in: 10 to 24, 25 to 49,
    /// 50 to 99, 100 to 249 and 250 or more. At 30 attendees the second band matches and
    /// 50Attendees is given if gaveAttendees_50 is false. Below 10 no award is considered.
    /// </summary>
    void CheckAmountOfFestivalGoers()
    {
        if(totalAttendeePopulation >= 10 && totalAttendeePopulation < 25&& AwardManager.gaveAttendees_25 == false)
        {
            AwardManager.GiveAward("25Attendees");
        }
        else if (totalAttendeePopulation >= 25 && totalAttendeePopulation < 50 && AwardManager.gaveAttendees_50 == false)
        {
            AwardManager.GiveAward("50Attendees");
        }
        else if (totalAttendeePopulation >= 50 && totalAttendeePopulation < 100 && AwardManager.gaveAttendees_250 == false)
        {
            AwardManager.GiveAward("250Attendees");
        }
        else if (totalAttendeePopulation >= 100 && totalAttendeePopulation < 250 && AwardManager.gaveAttendees_500 == false)
        {
            AwardManager.GiveAward("500Attendees");
        }
        else if (totalAttendeePopulation >= 250 && AwardManager.gaveAttendees_1000 == false)
        {
            AwardManager.GiveAward("1000Attendees");
        }
    }

    /// <summary>
    /// Drops the current selection and runs StopEditing.
    /// </summary>
    public void SetStageUnSelected()
    {
        objectSelected = false;
        mObjToRotate = null;
        StopEditing();
    }

    public void SetCameraMove(bool property)
    {
        MobileRTSCam.cameraCanMove = property;
    }

    /// <summary>
    /// Finishes a prop placement or an edit along three paths. A first parking lot, when no lot
    /// exists, also needs canPlaceParkingObject and entranceByStreet; a further lot needs
    /// canPlaceParkingObject; any other object needs only canPlaceObject. When a check fails the
    /// press does nothing and the object stays in placement.
    /// </summary>
    public void DoneSettingVendor()
    {
        if (settingParkingLot == true)
        {
            if (ParkingManager.amountofparkinglots == 0)
            {
                if (canPlaceObject == true && canPlaceParkingObject == true && entranceByStreet == true)
                {
                    mDoneSettingVendButton.SetActive(false);
                    mMoveStageButtons.SetActive(false);
                    isRotatingAStage = false;
                    isMovingVendor = false;

                    PlacingObject mPlace = mObjToRotate.GetComponent<PlacingObject>();
                    mPlace.DisableScriptAndResetMat();

                    // The Vendor tag marks the placed lot; mObjToRotate is cleared next so Update
                    // accepts taps again.
                    mObjToRotate.tag = "Vendor";
                    mObjToRotate = null;
                    tileManager.editingVendor = false;

                    cameraScript.curObj = null;



                    if (settingParkingLot == true)
                    {
                        settingParkingLot = false;
                    }

                    festStartButton.interactable = true;

                    EnableDisableBottom(true);
                    tileManager.FinishEditing();

                    // GameObject.Find needs an active object named Tutorial in the scene to
                    // advance the tutorial.
                    if (isInGameTutorial == true)
                    {
                        GameTutorial gameTut = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
						gameTut.SelectNextStage();
                    }
                }
            }
            else
            {
                // This path neither clears tileManager.editingVendor nor advances the tutorial.
                if (canPlaceObject == true && canPlaceParkingObject == true)
                {
                    mDoneSettingVendButton.SetActive(false);
                    mMoveStageButtons.SetActive(false);
                    isRotatingAStage = false;
                    isMovingVendor = false;

                    PlacingObject mPlace = mObjToRotate.GetComponent<PlacingObject>();
                    mPlace.DisableScriptAndResetMat();

                    mObjToRotate.tag = "Vendor";
                    mObjToRotate = null;

                    cameraScript.curObj = null;

                    if (settingParkingLot == true)
                    {
                        settingParkingLot = false;
                    }

                    tileManager.FinishEditing();
                    festStartButton.interactable = true;

                    EnableDisableBottom(true);
                }
            }
        }
        else
        {
            if (canPlaceObject == true)
            {
                mDoneSettingVendButton.SetActive(false);
                mMoveStageButtons.SetActive(false);
                isRotatingAStage = false;
                isMovingVendor = false;

                PlacingObject mPlace = mObjToRotate.GetComponent<PlacingObject>();
                mPlace.DisableScriptAndResetMat();

                // A placed stage edited from a tap is finished here, because SetVendorPlacementOn
                // showed the vendor done button. Keeping its Stage tag lets Update still recognise
                // it as a stage.
                mObjToRotate.tag = mObjToRotate.CompareTag("Stage") ? "Stage" : "Vendor";
                mObjToRotate = null;

                cameraScript.curObj = null;

                tileManager.FinishEditing();

                if (settingParkingLot == true)
                {
                    settingParkingLot = false;
                }

                festStartButton.interactable = true;

                EnableDisableBottom(true);

                // Advances the tutorial after a non-lot placement, as the first-lot path does.
                if (isInGameTutorial == true)
                {
                    GameTutorial gameTut = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
                    gameTut.SelectNextStage();
                }
            }
        }
    }

    /// <summary>
    /// Toggles the build menu without locking the bottom UI, unlike OpenConstructWindow.
    /// </summary>
    public void OpenVendorWindow()
    {
        if (ConstructWindow.activeSelf == true)
        {
            ConstructWindow.SetActive(false);
        }
        else
        {
            ConstructWindow.SetActive(true);
        }
    }

    /// <summary>
    /// StopCoroutine with a string stops only coroutines started on this instance under that same
    /// string name.
    /// </summary>
    public static void StopSpawning()
    {
        mThisManager.StopCoroutine("RandomSpawnTime");
    }

    /// <summary>
    /// Records one attendee. The regular price, rounded, is added with UpdateMoney(…, true): 150
    /// shows "+$150". Mathf.RoundToInt rounds halves to even, so 152.5 gives 152.
    /// </summary>
    public static void AddMoneyTicket()
    {

		int currAmt = Mathf.RoundToInt(mThisManager.mTicketRegularPrice);
		mThisManager.mPlayerManager.UpdateMoney (currAmt, true);

		totalAttendeePopulation++;
		mThisManager.mMoneyAdded.text = "+$" + currAmt.ToString();
		mThisManager.mMoneyAdded.enabled = true;
		mThisManager.mMoneyAdded.GetComponent<Animation>().Play();
		// EndMoney hides the label one game second later; each call starts its own copy.
		mThisManager.StartCoroutine("EndMoney");
		// The attendee count was raised above, so the award check sees the new total.
		mThisManager.CheckAmountOfFestivalGoers();
		ReportsManager.UpdateAttendees();
		mThisManager.emoManager.RefreshEmotionList();
	}

    /// <summary>
    /// Starts the festival day: it sets the running flags and label, estimates the crowd from
    /// ticket prices, band, location and marketing, and shows a rating from 1 to 5. It recomputes
    /// the ticket multiplier first, so price changes made since the last label update count.
    /// </summary>
    public static void BeginFestival()
    {
		StartedFestival = true;
        waitedFestivalDay = true;

        mThisManager.debugFestivalDay = currentFestivalDay;
		mThisManager.curFestDayText.text = "Day: " +  currentFestivalDay.ToString();
        mThisManager.curFestDayStarted_Text.text = "Day: " + currentFestivalDay.ToString();

        mThisManager.UpdateTicketMultiplier();

        // Marketing is scaled so that a combined spend of 20000 gives a factor of 1.
        float countEconomyVal = MarketingManager.socialVal + MarketingManager.streetVal + MarketingManager.teleVal;

        float marketingFactor = countEconomyVal / 20000;

        // Example: regular 150, RV 125 and car 80 give a multiplier of about 0.1793. With a band
        // multiplier of 2, location 1 and marketing of 20000, countCrowd = 0.1 + 0.8207 × 2 =
        // 1.7414. A multiplier above 1 makes the second term negative and pulls the crowd below
        // the 0.1 base.
        float countCrowd = 0.1f + (1 - Global_FestivalTicketMultiplier) * TimelineCoordinator.Global_BandMultiplier * Global_FestivalLocationMultiplier * marketingFactor;

        float total_crowd;
        total_crowd = countCrowd * 100;
        // Only an exact zero leaves maxAttendees at its previous value.
        if(total_crowd!= 0)
        {
            mThisManager.maxAttendees = Mathf.RoundToInt(total_crowd * 1);
        }

        int attendees_Max = Mathf.RoundToInt(total_crowd);
        // avgDaily is 1.56 times the crowd: 174 attendees give 271.44, which rounds to 271.
        int avgDaily = Mathf.RoundToInt(1.56f * attendees_Max);

        int till = Mathf.RoundToInt(attendees_Max);

        int totalAttendeesAllDays = Mathf.RoundToInt(till * avgDaily);

        totalCrowd = till;

        int ratingVal = 1;

        // Rating bands on avgDaily: 2500 and above give 5, 1000 to 2499 give 4, 500 to 999 give 3,
        // 250 to 499 give 2, and below 250 gives 1. The example's 271 rates 2.
        if (avgDaily >= 2500)
        {
            ratingVal = 5;
        }
        else if (avgDaily >= 1000 && avgDaily < 2500)
        {
            ratingVal = 4;
        }
        else if (avgDaily >= 500 && avgDaily < 1000)
        {
            ratingVal = 3;
        }
        else if (avgDaily >= 250 && avgDaily < 500)
        {
            ratingVal = 2;
        }
        else if (avgDaily < 250)
        {
            ratingVal = 1;
        }

        mThisManager.mRatingText.text = "Rating: " + ratingVal.ToString();

        ReportsManager.UpdateAttendees();

        RandomEvents.StartRandomEventCalling();
    }

    /// <summary>
    /// Opens the pre-festival wait when a stage is placed and a band is set; otherwise it only
    /// shows noStagePopup. It hides the construct UI, shows the running-day widgets and hands
    /// timing to DayNightCycle.
    /// </summary>
    public void StartFestival()
	{
        if (hasStage&&hasBand)
        {
            parkingMan.UpdateLotsForFestivalStart();

            if (AwardManager.gaveStartFestivalAward == false)
            {
                AwardManager.GiveAward("FirstFestivalStarted");
            }

            // Started by name, so StopCoroutine("WaitForTrashCampAlerts") on this instance could
            // stop it.
            StartCoroutine("WaitForTrashCampAlerts");

            mThisManager.advTab.interactable = false;
            mObjToRotate = null;

            isMovingAStage = false;

            // waitedFestivalDay stays false until BeginFestival, while
            // startedWaitPeriodForFestival marks the wait.
            waitedFestivalDay = false;

            curFestDayText.text = "Wait for it...";
            curFestDayStarted_Text.text = "Wait for it...";
            DayNightCycle.SetMextFestivalDay();

            startedWaitPeriodForFestival = true;


            festStartButton.gameObject.SetActive(false);

            day_Construct.SetActive(false);
            time_Construct.SetActive(false);

            day_Started.SetActive(true);
            time_Started.SetActive(true);

            DayNightCycle.SetStages();
        }
        else
        {
            noStagePopup.SetActive(true);
        }
    }

    /// <summary>
    /// The hints come 40 and then 10 game seconds later. At the 1.2 time scale from Start, that is
    /// about 33.3 and 8.3 real seconds. Each hint is skipped if AwardManager has already shown it.
    /// </summary>
    IEnumerator WaitForTrashCampAlerts()
    {
        yield return new WaitForSeconds(40f);
        if (AwardManager.showedNeedTrashCans==false)
        {
            AwardManager.GiveAward("YouNeedTrashCans");
        }
        yield return new WaitForSeconds(10f);
        if(AwardManager.showedNeedCampground==false)
        {
            AwardManager.GiveAward("YouNeedCampground");
        }
    }

    /// <summary>
    /// Hides the "+$" label one game second after AddMoneyTicket showed it, about 0.83 real seconds
    /// at a time scale of 1.2.
    /// </summary>
    IEnumerator EndMoney()
    {
        yield return new WaitForSeconds(1.0f);
        mMoneyAdded.enabled = false;
        mMoneyAdded.GetComponent<Animation>().Stop();
    }

    /// <summary>
    /// The regular price may rise only while it is below a ceiling of 20 + 5 × day, or 20 on day 1.
    /// On day 3 the ceiling is 35: a price of 30 rises to 35, and the next press changes nothing. A
    /// price of 150 cannot rise on day 1 until it drops below 20.
    /// </summary>
    public void IncreaseRegularTicketCost()
    {
        
        float currAmt = 20 + (currentFestivalDay * 5);
        if (currentFestivalDay == 1)
        {
            currAmt = 20;
        }

        // A price just below the ceiling can overshoot it by less than 5: 34 becomes 39.
        if (mTicketRegularPrice < currAmt)
        {
            mTicketRegularPrice = mTicketRegularPrice + 5;
            if (mTicketRegularPrice >= 1000)
            {
                mTicketRegularPrice = 1000;
            }
            else if (mTicketRegularPrice <= 0)
            {
                mTicketRegularPrice = 1;
            }

            UpdateTicketCost();
        }
    }

    /// <summary>
    /// Drops by 5 without the ceiling check and floors at 1: 5 becomes 0 and is clamped to 1, and 1
    /// becomes -4 and is clamped to 1.
    /// </summary>
    public void DecreaseRegularTicketCost()
    {
        mTicketRegularPrice = mTicketRegularPrice -5;
        if(mTicketRegularPrice >= 1000)
        {
            mTicketRegularPrice = 1000;
        }
        else if (mTicketRegularPrice<=0)
        {
            mTicketRegularPrice = 1;
        }
              

		UpdateTicketCost();
	}

    /// <summary>
    /// Step of 10, clamped to 1 to 1000: 995 becomes 1000, and 5 lowered by 10 becomes 1 rather
    /// than -5. The all-star price only updates its label here and does not enter the ticket
    /// multiplier.
    /// </summary>
    public void IncreaseAllStarTicketCost()
    {
        mTicketAllStarPrice = mTicketAllStarPrice + 10;
        if (mTicketAllStarPrice >= 1000)
        {
            mTicketAllStarPrice = 1000;
        }
        else if (mTicketAllStarPrice <= 0)
        {
            mTicketAllStarPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseAllStarTicketCost()
    {
        mTicketAllStarPrice = mTicketAllStarPrice - 10;
        if (mTicketAllStarPrice >= 1000)
        {
            mTicketAllStarPrice = 1000;
        }
        else if (mTicketAllStarPrice <= 0)
        {
            mTicketAllStarPrice = 1;
        }


        UpdateTicketCost();
    }

    /// <summary>
    /// Same step and clamp as all-star; this price also stays out of the ticket multiplier.
    /// </summary>
    public void IncreaseBigBallaTicketCost()
    {
        mTicketBigBallasPrice = mTicketBigBallasPrice + 10;
        if (mTicketBigBallasPrice >= 1000)
        {
            mTicketBigBallasPrice = 1000;
        }
        else if (mTicketBigBallasPrice <= 0)
        {
            mTicketBigBallasPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseBigBallaTicketCost()
    {
        mTicketBigBallasPrice = mTicketBigBallasPrice - 10;
        if (mTicketBigBallasPrice >= 1000)
        {
            mTicketBigBallasPrice = 1000;
        }
        else if (mTicketBigBallasPrice <= 0)
        {
            mTicketBigBallasPrice = 1;
        }


        UpdateTicketCost();
    }

    /// <summary>
    /// The car price enters the multiplier divided by 7000, so each dollar weighs a seventh of a
    /// regular-ticket dollar.
    /// </summary>
    public void IncreaseCarTicketCost()
    {
        mTicketCarPrice = mTicketCarPrice + 10;
        if (mTicketCarPrice >= 1000)
        {
            mTicketCarPrice = 1000;
        }
        else if (mTicketCarPrice <= 0)
        {
            mTicketCarPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseCarTicketCost()
    {
        mTicketCarPrice = mTicketCarPrice - 10;
        if (mTicketCarPrice >= 1000)
        {
            mTicketCarPrice = 1000;
        }
        else if (mTicketCarPrice <= 0)
        {
            mTicketCarPrice = 1;
        }


        UpdateTicketCost();
    }

    /// <summary>
    /// The RV price enters the multiplier with the same 7000 divisor as the car price.
    /// </summary>
    public void IncreaseRVTicketCost()
    {
        mTicketRVTrailerPrice = mTicketRVTrailerPrice + 10;
        if (mTicketRVTrailerPrice >= 1000)
        {
            mTicketRVTrailerPrice = 1000;
        }
        else if (mTicketRVTrailerPrice <= 0)
        {
            mTicketRVTrailerPrice = 1;
        }

        UpdateTicketCost();
    }

    public void DecreaseRVTicketCost()
    {
        mTicketRVTrailerPrice = mTicketRVTrailerPrice - 10;
        if (mTicketRVTrailerPrice >= 1000)
        {
            mTicketRVTrailerPrice = 1000;
        }
        else if (mTicketRVTrailerPrice <= 0)
        {
            mTicketRVTrailerPrice = 1;
        }


        UpdateTicketCost();
    }

    /// <summary>
    /// Writes each price with a "$" prefix and float ToString (150 shows "$150"), then refreshes
    /// the multiplier so BeginFestival sees the new prices.
    /// </summary>
    void UpdateTicketCost()
    {
        mTicketInput.text = "$" + mTicketRegularPrice.ToString();
        mTicketAllStar.text = "$" + mTicketAllStarPrice.ToString();
        mTicketBigBallas.text = "$" + mTicketBigBallasPrice.ToString();
        mTicketCar.text = "$" + mTicketCarPrice.ToString();
        mTicketRVTrailer.text = "$" + mTicketRVTrailerPrice.ToString();

        UpdateTicketMultiplier();
    }

    /// <summary>
    /// Example: regular 150 gives 0.15, RV 125 gives about 0.0179 and car 80 gives about 0.0114, so
    /// the multiplier is about 0.1793. All three at the 1000 cap give about 1.2857.
    /// </summary>
    void UpdateTicketMultiplier()
    {
        float reg1 = mTicketRegularPrice / 1000;
        float rv1 = mTicketRVTrailerPrice / 7000;
        float car1 = mTicketCarPrice / 7000;

        Global_FestivalTicketMultiplier = reg1 + rv1 + car1;
    }

    #region Debug Things
    /// <summary>
    /// Clears the employee keys and counts and the saved JSON, restores the starting cash and day
    /// 1, clears the stage and talent purchases, saves, and reloads the menu. The flags mark this
    /// as a reset rather than a reopen.
    /// </summary>
    public void ResetGame()
    {
        // Deletes the employee keys from PlayerPrefs; the in-memory counts are zeroed further
        // down.
        PlayerPrefs.DeleteKey("EmployeeBevGirl");
        PlayerPrefs.DeleteKey("EmployeeJanitor");
        PlayerPrefs.DeleteKey("EmployeeSecurity");

        SaveManager.ResetTheJson();
        // Starting cash and day 1 are written before the purchase flags are cleared and the state
        // is saved.
        PlayerManager.mCurrentCash = 95000;
        currentFestivalDay = 1;

        for (int i = 0; i < mThisManager.dayCycleScript.updatedCurrentStageTime.Length; i++)
        {
            mThisManager.dayCycleScript.updatedCurrentStageTime[i] = false;
        }

        for(int i=0; i<UpgradesManager.stagesBought.Length;i++)
        {
            UpgradesManager.stagesBought[i] = false;
        }

        for(int i=0; i< timeCoord.talentBought.Length;i++)
        {
            timeCoord.talentBought[i] = false;
        }

        EmployeeManager.employeeBevGirlAmt = 0;
        EmployeeManager.employeeJanitorAmt = 0;
        EmployeeManager.employeeSecurityAmt = 0;

        // Saved before the scene is loaded, so the disk holds the reset values when Menu starts.
        SaveManager.SaveDataToDisk();

        SaveManager.comingFromReopen = false;
        SaveManager.comingFromReset = true;

        SceneManager.LoadScene("Menu");
    }

    #endregion
}
