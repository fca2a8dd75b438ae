/*
 * Simulates one festival visitor's needs and mood. Start rolls age, wealth, cash, starting needs
 * and per-second drift rates; Update then raises hunger and bladder, moves happiness, and hands
 * the visitor to NPCMotor for food, toilet, ATM or leaving. Each errand turns off need tracking
 * until the matching Reset method turns it back on. Mood bubbles go through ShowEmotion and the
 * WaitForEmotion coroutine, which hold this visitor's slot in the static
 * EmotionManager.currentEmotionAmt for five seconds and then block new bubbles for fifteen more.
 * OnDisable and LeaveFestival hand back any slot still held.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using PopulationEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CharacterEmotion : MonoBehaviour {

    public Transform BubbleObject;

    private FestivalManager festMan;

    private bool doingEmotion; // the emotion spam controller

    [Header("Names and things")]
    [SerializeField] private bool isVIP;

    public enum Gender {Male, Female};
    public Gender mGenderSel;

    private NavMeshAgent agent;
    

    public GameObject[] emotionVisuals;
    public emotionType emotions;

    public float hungerLevel;
    public float bladderLevel;

    [SerializeField] private NPCMotor npcScript;

    public string npcName;
    private string[] femaleNames = { "Savannah", "Holly", "Gabbi", "Ashley", "Hannah", "Abbey", "Stacy", "Michelle", "Paige", "Jenna", "Hannah", "Rebecca", "Elaine", "Roberta", "Karen" };
    private string[] maleNames = { "Bill", "Joe", "Joel", "Steve", "Rob", "Randy", "Paul", "Jason", "Andy", "Rick", "Tom", "Nick", "Carl", "Kyle", "Gary", "Jared" };

    private string sexVal;

    public enum actionType { food, thirst, toilet, ATM, random }
    public actionType curAction;

    //Little bit of happiness control
    private float happinessSpeedFloat = .0001f;
    /// <summary>
    /// These defaults are replaced in Start by random rates, which Update multiplies by
    /// Time.deltaTime, so they are per-second increases on a 0-1 scale.
    /// </summary>
    private float bladderSpeedFloat = .0077f;
    private float hunderSpeedFloat = .0065f;

    /// <summary>
    /// Start resets this to 0.5; Update keeps it near 0-1, and at 0 the visitor leaves or is
    /// flagged to leave.
    /// </summary>
    public float happinessLevel = 1f;
    private bool changingStats = true;

    public bool leftFestival;

    public UpgradesManager upManager;
    public TimelineCoordinator timeCoordinator;

    public struct CurrentStages
    {
        public bool[] timeHasEvent;
    }

    public CurrentStages[] stagesToTravelTo;

    public int npcAge = 21;
    public int npcWealth = 4; // how wealth is the NPC based on age

    public bool checkingStatistics = true;

    public int numberPortoLocations;
    public int numberFoodLocations;
    public int numberATMLocations;

    public string curActionText;

    [Header("Audio")]
    public AudioSource whoopSrc;
    public AudioClip[] whoopClips;

    public GameObject problemAlert;
    public NPCIssue npcIssue;
    public NPCWaypoint waypointScript;
    private int npcStyle;
    public GameObject[] npcStyles;
    public Sprite[] npcSprites;

    public bool[] genderS;
    [Header("Money")]
    public int cashAmount = 35;

    [Header("Whoops")]
    public MeshRenderer whooprenderer;
    public Material[] whoopPossibilities;

    private bool canThisGuyDoEmotion = true;
    private int emotionsShowing; // this visitor's share of EmotionManager.currentEmotionAmt

    private bool RandomBool()
    {
        if (Random.value >= 0.5)
            return true;

        return false;
    }

    void Awake()
    {
        
        // Range's int max is exclusive, so every style can be picked.
        npcStyle = Random.Range(0, npcStyles.Length);
        npcStyles[npcStyle].SetActive(true);
    }

    // Use this for initialization
    public void Start () {

        waypointScript = GetComponent<NPCWaypoint>();
        agent = GetComponent<NavMeshAgent>();
    npcScript = GetComponent<NPCMotor>();

        

        timeCoordinator = GameObject.FindWithTag("Manager").GetComponent<TimelineCoordinator>();
        upManager = GameObject.FindWithTag("Manager").GetComponent<UpgradesManager>();
        festMan = GameObject.FindWithTag("Manager").GetComponent<FestivalManager>();

        // Random.Range with int bounds excludes the maximum, so age is 21-59 and the integer
        // division below gives wealth 2-5. For example, age 34 gives wealth 3, and a roll of 12
        // then gives 36 cash.
        npcAge = Mathf.RoundToInt(Random.Range(21, 60));
        npcWealth = Mathf.RoundToInt(npcAge / 10);

        cashAmount = Mathf.RoundToInt(Random.Range(5, 20) * npcWealth);

        hungerLevel = Random.Range(0f, 0.5f);
        bladderLevel = Random.Range(0f, 0.5f);

        happinessLevel = .5f;

        // Each rate is rolled per visitor, then scaled by age, upgrades, band costs and a final
        // factor of 0.1. For example, a base of 0.002 at age 30 becomes 0.00203, band costs of
        // 100000 subtract 0.0025, and the flat 0.005 lifts it to 0.00453; the last step leaves
        // about 0.00045 per second.
        happinessSpeedFloat = Random.Range(.001f, .0025f);
        bladderSpeedFloat = Random.Range(.001f, .007f);
        hunderSpeedFloat = Random.Range(.001f, .008f);

        //age changes how needy and unhappy they get
        if (npcAge >= 21 && npcAge < 40)
        {
            happinessSpeedFloat *= 1.015f;
            bladderSpeedFloat *= 1.5f;
            hunderSpeedFloat *= 1.5f;
        }
        else if (npcAge >= 40)
        {
            happinessSpeedFloat *= 1.025f;
            bladderSpeedFloat *= 2f;
            hunderSpeedFloat *= 2f;
        }

        //Upgrades make visitors happier
        if (EmotionManager.currentHappinessItems > 0)
        {
            // Halving the base keeps the rate positive, so happiness still falls away from events,
            // only more slowly.
            happinessSpeedFloat *= .5f;
        }

        // how long the timeline is currently make people less happier by the end.. 
        int costs = TimelineCoordinator.totalBandCosts;

        // The largest subtraction below is 0.005, which the flat addition after the bands cancels,
        // so the final rate stays above zero for every cost band.
        if (costs < 50000)
        {
            happinessSpeedFloat += .005f;
        }
        else if (costs >= 50000 && costs < 200000)
        {
            happinessSpeedFloat -= .0025f;
        }
        else if (costs >= 200000 && costs < 500000)
        {
            happinessSpeedFloat -= .005f;
        }
        else
        {
            happinessSpeedFloat -= .001f;
        }

        happinessSpeedFloat += .005f;
        
        for (int i = 0; i < UpgradesManager.stagesBought.Length; i++ )
        {
            if (UpgradesManager.stagesBought[i])
            {
                if (i == 0)
                {
                    StageInformation curMan = festMan.stageInfo_BigTop;

                    for (int s = 0; s < curMan.eventTimeStrings.Length; s++)
                    {

                    }
                }
                else if (i == 1)
                {
                    StageInformation curMan = festMan.stageInfo_Carousel;

                    for (int s = 0; s < curMan.eventTimeStrings.Length; s++)
                    {

                    }
                }
                else if (i == 2)
                {
                    StageInformation curMan = festMan.stageInfo_Pendulum;

                    for (int s = 0; s < curMan.eventTimeStrings.Length; s++)
                    {

                    }
                }
                else if (i == 1)
                {
                    StageInformation curMan = festMan.stageInfo_Funhouse;

                    for (int s = 0; s < curMan.eventTimeStrings.Length; s++)
                    {

                    }
                }
                else if (i == 1)
                {
                    StageInformation curMan = festMan.stageInfo_Comedy;

                    for (int s = 0; s < curMan.eventTimeStrings.Length; s++)
                    {

                    }
                }
            }
            else
            {
                continue;
            }
        }

        happinessSpeedFloat *= .1f;

        // A regular ticket price above 200 shows a money bubble from the start, but only while
        // fewer than three bubbles are up across the crowd; otherwise the bubble object is hidden.
        if (festMan.mTicketRegularPrice > 200)
        {
            emotions = emotionType.money;
            if (EmotionManager.currentEmotionAmt < 3)
            {
                ShowEmotion(emotionType.money);
            }
            else
            {
                BubbleObject.gameObject.SetActive(false);
            }
        }
        else
            BubbleObject.gameObject.SetActive(false);


        npcScript = GetComponent<NPCMotor>();


        // genderS, npcStyles and npcSprites are all indexed by npcStyle, so they must have
        // matching lengths and order.
        if (genderS[npcStyle])
        {
            mGenderSel = Gender.Male;
        }
        else
        {
            mGenderSel = Gender.Female;
        }

        if (mGenderSel == Gender.Female)
        {
            sexVal = "Female";
            npcName = femaleNames[Random.Range(0, femaleNames.Length)];

        }
        else
        {
            sexVal = "Male";

            npcName = maleNames[Random.Range(0, maleNames.Length)];

        }

        // Roughly 15% of visitors become VIP.
        if (Random.value > .85f)
        {
            isVIP = true;
        }

        curAction = actionType.random;
        

    }

    public void IncreaseHappiness(float val)
    {
        happinessLevel += val;

    }

    public void IncreaseHappinessRandom()
    {
        // Unhappy visitors get a bigger boost: below 0.5 they gain 0.4-0.6, otherwise 0.25-0.3.
        // The clamp in Update trims anything above 1 on the next frame.
        if (happinessLevel < .5f)
        {
            happinessLevel += Random.Range(.4f, .6f);
        }
        else
        {
            happinessLevel += Random.Range(.25f, .3f);
        }
    }

    /// <summary>
    /// Stops the emotion coroutine before its end, so the shared currentEmotionAmt it would lower
    /// is lowered here.
    /// </summary>
    public void LeaveFestival()
    {
        StopAllCoroutines();
        CancelInvoke();
        OnDisable();

        // This needs an object tagged LeaveArea in the scene; its transform becomes NPCMotor's
        // destination.
        Transform exit = GameObject.FindWithTag("LeaveArea").transform;
        npcScript.LeaveFest(exit);
        // The departure is counted once per call; Update sets leftFestival right after calling
        // this method, so Update does not call it again.
        ReportsManager.UpdateAmountWhoLeft();
    }


    public void SetPersonScriptToGo(PersonInfo mPinfo)
    {
        // npcSprites is indexed by the style chosen in Awake, so the panel shows the same look as
        // the visible model.
        mPinfo.SetValues(bladderLevel, hungerLevel, npcName, isVIP, this, npcAge, npcWealth, cashAmount, curActionText, sexVal, npcSprites[npcStyle]);
    }
    /// <summary>
    /// Only "angry" has an effect, and it shows the bubble without checking the crowd-wide cap that
    /// Update uses; any other string is ignored.
    /// </summary>
    public void SetEmotionType(string emoType)
    {
        if (emoType == "angry")
        {
            ShowEmotion(emotionType.angry);
        }
    }

    // Update is called once per frame
    void Update () {

        // Nothing runs until NPCMotor reports that the visitor has stopped walking to the
        // festival, so needs and mood stay frozen on the approach.
        if (!npcScript.walkingToFestival)
        {

            if (curAction == actionType.ATM && curActionText != "ATM")
            {
                curActionText = "ATM";
            }
            else if (curAction == actionType.food && curActionText != "Food")
            {
                curActionText = "Food";
            }
            else if (curAction == actionType.toilet && curActionText != "Bathroom")
            {
                curActionText = "Bathroom";
            }
            else if (curAction == actionType.random && curActionText != "Walking")
            {
                curActionText = "Walking";
            }


            // A visitor standing in a queue is only flagged, and NPCWaypoint acts on
            // npcTriggeredToLeave. Otherwise the visitor leaves at once, and leftFestival stops
            // this branch from repeating.
            if (happinessLevel <= 0f && !leftFestival)
            {
                if (waypointScript.npcIsInLine)
                {
                    waypointScript.npcTriggeredToLeave = true;
                }
                else
                {
                    LeaveFestival();
                    leftFestival = true;
                }

            }

            // Needs grow only while no errand is under way; each trigger below clears
            // checkingStatistics until the matching Reset method restores it. If several trigger
            // in one frame, each one calls NPCMotor and the last one sets curAction.
            if (checkingStatistics && !leftFestival && !npcScript.leftForDay)
            {

                hungerLevel += hunderSpeedFloat * Time.deltaTime;

                // Hunger triggers at 0.99, just below the clamp, but only when a food location
                // exists. Without one, hunger sits at 1 and, together with a full bladder, doubles
                // the happiness loss below.
                if (hungerLevel >= .99f && (numberFoodLocations >= 1))
                {
                    npcScript.GoToFood();
                    curAction = actionType.food;
                    checkingStatistics = false;
                }

                if (hungerLevel >= 1f)
                {
                    hungerLevel = 1f;
                }

                bladderLevel += bladderSpeedFloat * Time.deltaTime;

                if (bladderLevel >= 1f)
                {
                    bladderLevel = 1f;
                }

                // Bladder is clamped first, so this triggers at exactly 1.
                if (bladderLevel >= 1f && numberPortoLocations > 0)
                {
                    npcScript.GoToPorto();
                    curAction = actionType.toilet;
                    checkingStatistics = false;
                }

                // The ATM errand depends only on cash, not on time, and needs at least one ATM
                // location.
                if (cashAmount <= 13 && numberATMLocations > 0)
                {
                    npcScript.GoToATM();
                    curAction = actionType.ATM;
                    checkingStatistics = false;
                }


            }


            if (BubbleObject.gameObject.activeSelf)
            {
                // The bubble is turned toward the main camera each frame, so it faces the viewer
                // wherever the camera is.
                BubbleObject.transform.LookAt(Camera.main.transform.position);
            }

            if (!leftFestival)
            {
                // The clamp runs before this frame's change, so happinessLevel can briefly pass 0
                // or 1. A value at or below 0 is caught by the leave check on the next frame.
                if (happinessLevel >= 1f)
                {
                    happinessLevel = 1f;
                }
                else if (happinessLevel <= 0)
                {
                    happinessLevel = 0;
                }

                // Being at an event raises happiness at twice the rate, and high hunger plus high
                // bladder lowers it at twice the rate; otherwise it drifts down. At 0.00045 per
                // second, a visitor starting at 0.5 and away from events reaches 0 after about
                // 1100 seconds.
                if (npcScript.atEvent)
                {
                    happinessLevel += Time.deltaTime * happinessSpeedFloat * 2f;
                }
                else if (hungerLevel >= 0.9f && bladderLevel >= 0.9f)
                {
                    happinessLevel -= Time.deltaTime * happinessSpeedFloat * 2f;
                }
                else
                {
                    happinessLevel -= Time.deltaTime * happinessSpeedFloat;
                }

                // A whoop needs happiness above 0.9 at an event, and anger needs happiness below
                // 0.2 away from one; both need fewer than four bubbles across the crowd.
                // doingEmotion stays true until WaitForEmotion's cooldown ends, about 20 seconds
                // later.
                if (!doingEmotion)
                {
                    if (happinessLevel > .9f && npcScript.atEvent)
                    {
                        if (!doingEmotion && EmotionManager.currentEmotionAmt < 4)
                        {
                            ShowEmotion(emotionType.whoop);
                            doingEmotion = true;
                        }
                    }
                    else if (happinessLevel < .2f && !npcScript.atEvent && !doingEmotion && EmotionManager.currentEmotionAmt < 4)
                    {
                        ShowEmotion(emotionType.angry);
                        doingEmotion = true;

                    }
                }
            }
        }
    }

    /// <summary>
    /// The Reset methods end an errand: they return the visitor to walking and restart need
    /// tracking in Update.
    /// </summary>
    public void ResetHunger()
    {
        hungerLevel = 0f;
        curAction = actionType.random;
        checkingStatistics = true;
    }

    public void ResetBladder()
    {
        bladderLevel = 0f;
        curAction = actionType.random;
        checkingStatistics = true;
    }

    public void ResetATM()
    {
        curAction = actionType.random;
        checkingStatistics = true;
    }


    public enum emotionType { angry, bored, hungry, money, whoop };

    /// <summary>
    /// Both the shared count and the per-visitor count go up here, so every call must be matched by
    /// WaitForEmotion or OnDisable to keep EmotionManager.currentEmotionAmt correct.
    /// </summary>
    public void ShowEmotion(emotionType emotion)
    {

        doingEmotion = true;

        emotions = emotion;

        EmotionManager.currentEmotionAmt++;
        emotionsShowing++;

        // All visuals are hidden first so that only one icon shows. emotionVisuals is indexed 0-4
        // in the enum's order: angry, bored, hungry, money, whoop.
        for (int i = 0; i < emotionVisuals.Length; i++)
        {
            emotionVisuals[i].SetActive(false);
        }

        if (emotions == emotionType.angry)
        {
            emotionVisuals[0].SetActive(true);
        }
        else if (emotions == emotionType.bored)
        {
            emotionVisuals[1].SetActive(true);
        }
        else if (emotions == emotionType.hungry)
        {
            emotionVisuals[2].SetActive(true);
        }
        else if (emotions == emotionType.money)
        {
            emotionVisuals[3].SetActive(true);
        }
        else if (emotions == emotionType.whoop)
        {
            ReportsManager.UpdateWhoops();
            // The same index picks both material and clip, so whoopClips must be at least as long
            // as whoopPossibilities.
            int randomSelectedWhooper = Random.Range(0, whoopPossibilities.Length);

            whooprenderer.material = whoopPossibilities[randomSelectedWhooper];
            emotionVisuals[4].SetActive(true);

            whoopSrc.PlayOneShot(whoopClips[randomSelectedWhooper]);

        }

        BubbleObject.gameObject.SetActive(true);
        // The coroutine is started by name, and StopAllCoroutines in LeaveFestival stops it as
        // well.
        StartCoroutine("WaitForEmotion");
    }

    /// <summary>
    /// The bubble shows for five seconds, then the slot is returned; fifteen seconds of cooldown
    /// follow before doingEmotion lets Update show another bubble.
    /// </summary>
    IEnumerator WaitForEmotion()
    {
        yield return new WaitForSeconds(5);

        EmotionManager.currentEmotionAmt--;
        emotionsShowing--;

        for (int i = 0; i < emotionVisuals.Length; i++)
        {
            emotionVisuals[i].SetActive(false);
        }

        BubbleObject.gameObject.SetActive(false);

        canThisGuyDoEmotion = false;
        yield return new WaitForSeconds(15);

        doingEmotion = false;

        canThisGuyDoEmotion = true;
    }


    // Deactivating or destroying the visitor stops its emotion coroutines, so the bubbles they
    // would have ended are taken off the shared count here.
    void OnDisable()
    {
        EmotionManager.currentEmotionAmt -= emotionsShowing;
        emotionsShowing = 0;
    }

    /// <summary>
    /// The NavMeshAgent is stopped and the alert is shown; the agent is not restarted here.
    /// </summary>
    public void ShowProblem(string issue, Button helpBtn)
    {
        agent.isStopped = true;


        problemAlert.SetActive(true);

            // The earlier visitor's listener is removed, so the button helps only this visitor.
            helpBtn.onClick.RemoveAllListeners();
            helpBtn.onClick.AddListener(npcIssue.SendHelpToNPC);

    }

}
