/*
 * Moves one festival visitor with a NavMeshAgent and advances its plan each time it comes within
 * range of currentDestination. Update walks the entry route (three entrance points, then a random
 * gate, then roaming), repeats random roaming stops, and from hour 21 either walks the exit points
 * to a tent from CampGround or heads for the leave area. Food, toilet, ATM, ride and stage trips
 * are handed to NPCWaypoint and set cateringToNeeds or atEvent, which pause that arrival logic
 * while set. The Wait coroutines apply each visit's effects and then call NPCWaypoint's exit
 * methods.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
namespace PopulationEngine {
    public class NPCMotor : MonoBehaviour {
        /// <summary>
        /// Rigidbody switched to kinematic with all constraints frozen while riding, and restored
        /// by ExitFerris and ExitCoaster.
        /// </summary>
        public Rigidbody rig;
        public int currentWaypointIndex = -1;
        private Transform myTransform;
        public Animator avatar;
        public NavMeshAgent agent;
        /// <summary>
        /// Agent speed, refreshed every frame and passed to the Animator's "Speed" parameter.
        /// </summary>
        private float currentSpeed;
        public bool useNavMeshAgent = false;

        // The destination of the NPC
        public Vector3 currentDestination = new Vector3();

        [Header("Ignore Y Position? (Uncheck for airplanes)")]
        public bool ignoreY = true;

        [Header("Debug use")]
        public Transform currentWaypoint;
        private bool firstWaypoint = true;

        [Header("Places To Go")]
        [SerializeField]
        private string currentPlace;
        /// <summary>
        /// Found by the name "StagePoint" in Start; GoToStage scatters its target around this
        /// point.
        /// </summary>
        public Transform mStageWaypoint;
        /// <summary>
        /// Copied from the manager in Start; the fourth entry step and the bus entry each pick one
        /// element at random.
        /// </summary>
        public Transform[] mGateWaypoint;

        //Detailed Options
        [Header("Detailed Places")]
        public List<VendorProperties> hungerPlaces_Properties = new List<VendorProperties>();
        public List<ATM_machine> atmPlaces = new List<ATM_machine>();
        public List<PortableToilet> portoPlaces = new List<PortableToilet>();

        public List<Transform> currentPlacesTransforms = new List<Transform>();
        /// <summary>
        /// SetRandomPlace indexes this list, so it must be non-empty once roaming starts.
        /// </summary>
        public List<Transform> currentRandomPlacesTransforms = new List<Transform>();
        public List<Transform> currentRandomPlacesStageTransforms = new List<Transform>();
        /// <summary>
        /// True only while roaming. Update checks it before the entering and camping branches, so
        /// ResetForDay, Start, the GoTo methods and the hour-21 branch all clear it before starting
        /// another route.
        /// </summary>
        private bool doingRandom = true;

        public CharacterEmotion mEmotionScript;
        public FestivalManager mManager;

        private StageInformation mStageSelected;

        private bool alertedForStage;
        private int amountToSpend = 8;

        //GO to Stage
        private Vector3 mSetPos;

        [Header("Entering Place")]
        public bool walkingToFestival = true;
        //List of Stages
        public List<StageInformation> stages = new List<StageInformation>();

        [SerializeField]
        private VendorProperties curVendProps;
        [SerializeField]
        private PortableToilet curPortoProps;
        [SerializeField]
        private ATM_machine curATMProps;

        /// <summary>
        /// One-shot latch for the roaming pause. Update clears it when it starts WaitForNextPlace
        /// and SetRandomPlace sets it again, so the NPC starts one pause per arrival even though it
        /// stays within 8 units for many frames.
        /// </summary>
        public bool didReset;
        private int curTarget;

        /// <summary>
        /// Set by LeaveFest. It stops the arrival and hour-21 checks, and unless campingEnd is set,
        /// Update deactivates the NPC once it is within 10 units of its destination.
        /// </summary>
        public bool leftFestival;

        [SerializeField]
        private NPCWaypoint npcWaypointScript;
        /// <summary>
        /// Set by AlertNPCToStage and cleared by the GoTo methods; while true, Update skips both
        /// the arrival branch and the hour-21 check.
        /// </summary>
        public bool atEvent;

        [Header("What am I doing?")]
        public bool entering = false;
        /// <summary>
        /// Set when a need trip or a ride starts. It suppresses the same Update checks and also
        /// makes WaitForNextPlace and AlertNPCToStage do nothing.
        /// </summary>
        public bool cateringToNeeds = false;

        [Header("Leaving for Day")]
        public bool leftForDay = false;
        private bool campingEnd = false;

        /// <summary>
        /// Each Awake overwrites it, so it holds the most recently awakened NPC.
        /// </summary>
        public static NPCMotor npcThis;
        private Transform leaveArea;
        public CampGround campScript;
        /// <summary>
        /// Index from PickSpotAvailable, used to switch on campScript.tentsToAppear once the NPC
        /// reaches its tent.
        /// </summary>
        private int whichTent;
        private CampGround.PickATent tentType;
        /// <summary>
        /// Set when the NPC heads for its tent, so the tent is shown only once, on the arrival
        /// after that.
        /// </summary>
        private bool walkingToTent;

        public float agentDist;

        /// <summary>
        /// Step of the entry route: 0 to 2 index entrancePoints, 3 means a gate, and 4 starts
        /// roaming. Bus NPCs start at 3.
        /// </summary>
        public int entranceNumber;
        public Transform[] entrancePoints;

        [Header("Leaving Place")]
        public bool walkingToCamp = false;
        [SerializeField]
        private int exitNumber;
        public Transform[] campWalkPoints;

        [Header("Special Place")]
        public LineWalker curLineWalker;
        /// <summary>
        /// Seat transform whose position and rotation Update copies to the NPC each frame while
        /// onFerris is set; coasterTransform works the same way with onCoaster.
        /// </summary>
        private Transform ferrisTransform;
        private bool onFerris;
        private Transform coasterTransform;
        private bool onCoaster;

        public bool isBus = false;

        /// <summary>
        /// Looks up objects by the tag "LeaveArea", the name "Manager" and the tag "CampGround";
        /// each must exist, or dereferencing the lookup result throws. Awake runs before Start, so
        /// mManager is ready for Start.
        /// </summary>
        void Awake() {
            myTransform = GetComponent<Transform>();
            npcThis = this;
            mEmotionScript = GetComponent<CharacterEmotion>();
            npcWaypointScript = GetComponent<NPCWaypoint>();
            agent = GetComponent<NavMeshAgent>();
            leaveArea = GameObject.FindGameObjectWithTag("LeaveArea").transform;
            RandomEvents.curNPCs.Add(this);
            mManager = GameObject.Find("Manager").GetComponent<FestivalManager>();
            campScript = GameObject.FindWithTag("CampGround").GetComponent<CampGround>();
        }

        /// <summary>
        /// Sends a camper back into the festival. It clears the leaving flags and restarts the
        /// entry route at index 0 of mManager.entPointsCamp, which needs at least three points
        /// because Update later reads indices 1 and 2.
        /// </summary>
        public void ResetForDay() {
            walkingToCamp = false;
            leftFestival = false;
            leftForDay = false;
            campingEnd = false;
            entrancePoints = mManager.entPointsCamp;
            entranceNumber = 0;
            currentPlace = entrancePoints[0].name;
            agent.SetDestination(entrancePoints[0].position);
            currentDestination = entrancePoints[0].position;
            entering = true;
            doingRandom = false;
            walkingToFestival = true;
        }

        // Use this for initialization
        void Start() {
            // Registers with the day/night cycle before the manager adds its destinations to this
            // NPC.
            DayNightCycle.npcScripts.Add(this);
            alertedForStage = false;
            mEmotionScript = GetComponent<CharacterEmotion>();
            mStageWaypoint = GameObject.Find("StagePoint").transform;
            mManager.AddDestinationsToNPC(this);

            // Only non-null stages are collected. Each one then receives this motor through
            // AddMotorToList, in the order BigTop, Carousel, Comedy, Funhouse, Pendulum.
            if (mManager.stageInfo_BigTop != null) {
                stages.Add(mManager.stageInfo_BigTop);
            }
            if (mManager.stageInfo_Carousel != null) {
                stages.Add(mManager.stageInfo_Carousel);
            }
            if (mManager.stageInfo_Comedy != null) {
                stages.Add(mManager.stageInfo_Comedy);
            }
            if (mManager.stageInfo_Funhouse != null) {
                stages.Add(mManager.stageInfo_Funhouse);
            }
            if (mManager.stageInfo_Pendulum != null) {
                stages.Add(mManager.stageInfo_Pendulum);
            }

            for (int i = 0; i < stages.Count; i++) {
                stages[i].AddMotorToList(this);
            }
            mGateWaypoint = mManager.gateEntrancePoints;

            // A camper reset for the day keeps the camp route ResetForDay gave it.
            entrancePoints = entering ? entrancePoints : mManager.entPoints;
            // Starts the entry route at point 0; entranceNumber is still 0 here, either from its
            // default or from ResetForDay.
            currentPlace = entrancePoints[0].name;
            agent.SetDestination(entrancePoints[0].position);
            currentDestination = entrancePoints[0].position;
            entering = true;
            doingRandom = false;
            currentRandomPlacesTransforms = mManager.randomDestinations;
            currentRandomPlacesStageTransforms = mManager.stageDestinations;

            // FindObjectsOfType returns only active objects, so these lists hold the vendors,
            // toilets and ATMs active when Start runs, and are not refreshed later.
            VendorProperties[] gos = FindObjectsOfType<VendorProperties>();
            foreach (var go in gos) {
                hungerPlaces_Properties.Add(go);
            }

            //Portable toilets
            PortableToilet[] gos2 = FindObjectsOfType<PortableToilet>();
            foreach (var go in gos2) {
                portoPlaces.Add(go);
            }

            //ATM places
            ATM_machine[] gos3 = FindObjectsOfType<ATM_machine>();
            foreach (var go in gos3) {
                atmPlaces.Add(go);
            }

            // Passes the counts to CharacterEmotion after all three lists are filled.
            mEmotionScript.numberFoodLocations = hungerPlaces_Properties.Count;
            mEmotionScript.numberPortoLocations = portoPlaces.Count;
            mEmotionScript.numberATMLocations = atmPlaces.Count;

            // Runs after the regular setup, so a bus NPC's first target is replaced by a gate and
            // the three entrance points are skipped.
            if (isBus) {
                SetEntranceBus();
            }
        }

        /// <summary>
        /// Picks the next roaming target. If any LineWalker exists, there is a 50% chance of
        /// joining the first one in array order that has a free spot; otherwise, or on the other
        /// half, it picks a random point near one of the random destinations.
        /// </summary>
        public void SetRandomPlace() {
            // Arms the arrival wait again, also when a full ride leaves the NPC where it is.
            didReset = true;
            //Sometimes they decide to go to a special place like the ferris wheel
            LineWalker[] lineWalkers = FindObjectsOfType<LineWalker>();
            if (lineWalkers.Length > 0) {
                float rand = UnityEngine.Random.value;
                if (rand > 0.5f) {
                    //Find a place that has an openspot
                    for(int i = 0; i < lineWalkers.Length; i++) {
                        // ReturnEmptySpots gives -1 for a full ride. Joining hands the route to
                        // NPCWaypoint's special points and clears
                        // CharacterEmotion.checkingStatistics.
                        int emptySpot = lineWalkers[i].ReturnEmptySpots();
                        if(emptySpot != -1) {
                            cateringToNeeds = true;
                            mEmotionScript.checkingStatistics = false;
                            curLineWalker = lineWalkers[i];
                            npcWaypointScript.GoThroughSpecialPoints(lineWalkers[i]);
                            currentPlace = "Special Area";
                            break;
                        }
                    }
                } else {
                    didReset = true;
                    agent.isStopped = false;
                    agent.ResetPath();
                    // The int overload of Random.Range excludes its upper bound, so the index is
                    // always valid for a non-empty list.
                    int destinationIndex = UnityEngine.Random.Range(0, currentRandomPlacesTransforms.Count);
                    // Scatters the target up to 25 units from the chosen destination and flattens
                    // it to height 0. For example, a destination at (100, 3, 40) gives x in
                    // 75..125, z in 15..65 and y 0.
                    mSetPos = Random.insideUnitSphere * 25 + currentRandomPlacesTransforms[destinationIndex].position;
                    mSetPos.y = 0;
                    agent.SetDestination(mSetPos);
                    currentDestination = mSetPos;
                    // Holds the index as text, for example "2".
                    currentPlace = destinationIndex.ToString();
                }
            } else {
                didReset = true;
                agent.isStopped = false;
                agent.ResetPath();
                int destinationIndex = UnityEngine.Random.Range(0, currentRandomPlacesTransforms.Count);
                mSetPos = Random.insideUnitSphere * 25 + currentRandomPlacesTransforms[destinationIndex].position;
                mSetPos.y = 0;
                agent.SetDestination(mSetPos);
                currentDestination = mSetPos;
                currentPlace = destinationIndex.ToString();
            }
        }

        /// <summary>
        /// The int overload Random.Range(2, 3) always returns 2, so the pause is 2 seconds and the
        /// initial 5 is overwritten. The flags are checked again after the wait because a need trip
        /// or stage alert may have started during it.
        /// </summary>
        IEnumerator WaitForNextPlace() {
            float timeToWait = 5;
            timeToWait = Random.Range(2, 3);
            yield return new WaitForSeconds(timeToWait);
            if (doingRandom && !cateringToNeeds) {
                SetRandomPlace();
            }
        }

        /// <summary>
        /// Targets a point within 15 units of the stage point, flattened to height 0.
        /// </summary>
        public void GoToStage() {
            mSetPos = Random.insideUnitSphere * (15) + mStageWaypoint.position;
            mSetPos.y = 0;
            agent.SetDestination(mSetPos);
            currentDestination = mSetPos;
            currentPlace = "Stage";
        }

        void Update() {
            currentSpeed = agent.velocity.magnitude;
            if (avatar != null) {
                avatar.SetFloat("Speed", currentSpeed);
            }
            
            // Straight-line distance, including height, to currentDestination rather than to the
            // agent's own path. This is why every route change here updates both
            // currentDestination and agent.SetDestination.
            agentDist = Vector3.Distance(transform.position, currentDestination);

            //if they are at their destionation
            if (!cateringToNeeds && !atEvent && !leftFestival) {
                // Arrival radius is 8. The check repeats every frame while the NPC is inside it,
                // so each branch either moves currentDestination or uses a latch.
                if (agentDist <= 8) {                    
                    //if random, wait a bit and go to the next random spot, once per arrival
                    if (doingRandom) {
                        if (didReset) {
                            didReset = false;
                            StartCoroutine(WaitForNextPlace());
                        }
                    }
                    //if they are just entering
                    else if (entering) {
                        // Trace: the NPC starts toward point 0; arriving makes it 1, then 2, then
                        // 3 (a gate), then 4 (roaming). Consecutive points closer than 8 units
                        // apart are passed on successive frames.
                        entranceNumber++;

                        //first, second, third waypoint
                        if (entranceNumber <= 2) {
                            currentPlace = entrancePoints[entranceNumber].name;
                            agent.SetDestination(entrancePoints[entranceNumber].position);
                            currentDestination = entrancePoints[entranceNumber].position;
                        }
                        //randomly choose a gate to enter
                        else if (entranceNumber == 3) {
                            // Random.Range(int, int) excludes Length, so the index is valid;
                            // RoundToInt leaves the int unchanged.
                            int randGate = Mathf.RoundToInt(Random.Range(0, mGateWaypoint.Length));
                            currentPlace = mGateWaypoint[randGate].name;
                            agent.SetDestination(mGateWaypoint[randGate].transform.position);
                            currentDestination = mGateWaypoint[randGate].transform.position;
                        }
                        //go into festival
                        else {
                            // doingRandom is set before SetRandomPlace so that the next arrival
                            // takes the roaming branch.
                            doingRandom = true;
                            SetRandomPlace();
                            entering = false;
                            walkingToFestival = false;
                        }
                    }
                    //If they are just leaving for the campground
                    else if (campingEnd) {
                        // Trace: arriving at exit point 0 advances to 1, then 2; the next arrival
                        // targets the tent with exitNumber 3, and the arrival after that reaches
                        // the final branch.
                        exitNumber++;
                        if (exitNumber <= 2) {
                            currentPlace = campWalkPoints[exitNumber].name;
                            agent.SetDestination(campWalkPoints[exitNumber].position);
                            currentDestination = campWalkPoints[exitNumber].position;
                        }
                        //decided on a spot
                        else if (exitNumber == 3) {
                            //End of the characters journey, tent it up!
                            currentDestination = tentType.tentTransform.position;
                            agent.SetDestination(tentType.tentTransform.position);
                            walkingToTent = true;
                        } else if (campScript && walkingToTent) {
                            // Shows the chosen tent, removes the NPC from RandomEvents and
                            // deactivates it, which ends its route.
                            campScript.tentsToAppear[whichTent].SetActive(true);                                
                            walkingToTent = false;                            
                            RandomEvents.curNPCs.Remove(this);
                            gameObject.SetActive(false);
                        }
                    }                    
                }
            }
            //if they left the festival, make them stay that way
            else if (leftFestival && !campingEnd) {
                // The leave radius is 10, slightly wider than the arrival radius of 8.
                if (agentDist <= 10) {
                    RandomEvents.curNPCs.Remove(this);
                    gameObject.SetActive(false);
                }
            }

            //Go to their campspot if it is too late
            if (!cateringToNeeds && !atEvent && !leftFestival && DayNightCycle.currentHourActual >= 21 && !campingEnd) {
                tentType = campScript.PickSpotAvailable(this);
                if (!tentType.spotAvailable) {
                    LeaveFest(leaveArea);
                } else {
                    print("Found a spot!!");
                    // Cancels any pending WaitForNextPlace so roaming cannot overwrite the exit
                    // route, and clears doingRandom so arrivals reach the campingEnd branch.
                    StopAllCoroutines();
                    CancelInvoke();
                    whichTent = tentType.whichSpot;
                    doingRandom = false;
                    campingEnd = true;
                    campWalkPoints = mManager.exitPoints;
                    exitNumber = 0;
                    currentPlace = campWalkPoints[exitNumber].name;
                    agent.SetDestination(campWalkPoints[exitNumber].position);
                    currentDestination = campWalkPoints[exitNumber].position;
                }                
            }

            //if they are on a special ride, follow the moving player
            if (onFerris) {
                // The NPC is parented to the seat as well, and this copy keeps it matched to the
                // seat every frame.
                myTransform.position = ferrisTransform.position;
                myTransform.rotation = ferrisTransform.rotation;
            }
            if (onCoaster) {
                myTransform.position = coasterTransform.position;
                myTransform.rotation = coasterTransform.rotation;
            }
        }

        /// <summary>
        /// Sends the NPC straight to a random gate. Setting entranceNumber to 3 makes the next
        /// arrival increment to 4 and start roaming.
        /// </summary>
        public void SetEntranceBus() {
            int randGate = Mathf.RoundToInt(Random.Range(0, mGateWaypoint.Length));
            currentPlace = mGateWaypoint[randGate].name;
            agent.SetDestination(mGateWaypoint[randGate].transform.position);
            currentDestination = mGateWaypoint[randGate].transform.position;
            entranceNumber = 3;
        }

        /// <summary>
        /// Stopping coroutines and invokes keeps a pending roaming step from replacing the leave
        /// destination; Update then deactivates the NPC near leavePos.
        /// </summary>
        public void LeaveFest(Transform leavePos) {
            leftFestival = true;
            StopAllCoroutines();
            CancelInvoke();
            currentDestination = leavePos.position;
            agent.SetDestination(leavePos.position);
        }

        /// <summary>
        /// GoToFood and GoToATM follow the same pattern. The path is cleared and pending coroutines
        /// (roaming pauses and earlier waits) are stopped before NPCWaypoint takes over the route.
        /// </summary>
        public void GoToPorto() {
            agent.ResetPath();
            agent.isStopped = false;
            StopAllCoroutines();
            doingRandom = false;
            if (portoPlaces.Count > 0) {
                cateringToNeeds = true;
                // Uniform random choice, not the nearest toilet.
                int randomPorto = Random.Range(0, portoPlaces.Count);
                curPortoProps = portoPlaces[randomPorto];

                npcWaypointScript.GoThroughToiletPoints(curPortoProps);

                currentPlace = "Porto";
                
                if (atEvent) {
                    atEvent = false;
                }
            } else {
                // With no toilets found at Start, the NPC shows anger and NPCWaypoint.ResetRandom
                // is called instead.
                mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.angry);
                npcWaypointScript.ResetRandom();
                if (atEvent) {
                    atEvent = false;
                }
            }
        }

        /// <summary>
        /// The chosen vendor is kept in curVendProps so that WaitForFood can read its price later.
        /// </summary>
        public void GoToFood() {
            agent.ResetPath();
            agent.isStopped = false;
            StopAllCoroutines();
            doingRandom = false;
            if (hungerPlaces_Properties.Count > 0) {
                cateringToNeeds = true;
                int randomFood = Random.Range(0, hungerPlaces_Properties.Count);
                curVendProps = hungerPlaces_Properties[randomFood];

                npcWaypointScript.GoThroughFoodPoints(curVendProps);
                
                currentPlace = "Food";
                if (atEvent) {
                    atEvent = false;
                }
            } else {
                mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.angry);
                npcWaypointScript.ResetRandom();
                if (atEvent) {
                    atEvent = false;
                }
            }
        }

        /// <summary>
        /// The chosen ATM is kept in curATMProps; an empty list leads to the same anger and
        /// ResetRandom fallback.
        /// </summary>
        public void GoToATM() {
            agent.ResetPath();
            agent.isStopped = false;
            StopAllCoroutines();
            doingRandom = false;
            if (atmPlaces.Count > 0) {
                cateringToNeeds = true;
                int randomATM = Random.Range(0, atmPlaces.Count);
                curATMProps = atmPlaces[randomATM];

                npcWaypointScript.GoThroughATMPoints(curATMProps);

                currentPlace = "ATM";
                if (atEvent) {
                    atEvent = false;
                }
            } else {
                mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.angry);
                npcWaypointScript.ResetRandom();
                if (atEvent) {
                    atEvent = false;
                }
            }
        }

        /// <summary>
        /// Started by name, so it can be stopped with StopCoroutine("WaitForFood") as well as by
        /// StopAllCoroutines in the GoTo methods.
        /// </summary>
        public void WaitForFoodFunction() {
            StartCoroutine("WaitForFood");
        }

        IEnumerator WaitForFood() {
            // The agent stays stopped through the 2.5-second wait.
            agent.isStopped = true;
            yield return new WaitForSeconds(2.5f);
            int curFoodCost = curVendProps.foodPrice;        

            //Wealth of 8-10 (Rich)
            //Food >= 13: Look for other food place
            //Food < 13: Eat and pay
            int wealthVal = mEmotionScript.npcWealth;
            // Example: wealth 9 with price 12 pays, while price 13 refuses and shows the money
            // emotion. In every branch the first food spot is removed and the food exit is set, so
            // the NPC leaves whether or not it paid.
            if (wealthVal >= 8) {
                if (curFoodCost > 12) {
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                    mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.money);
                } else {
                    mEmotionScript.cashAmount -= curFoodCost;
                    mEmotionScript.ResetHunger();
                    // A purchase is recorded both on the vendor and in the ReportsManager
                    // concession total.
                    curVendProps.SetPurchase(curFoodCost);
                    ReportsManager.concessionMoneyMade += curFoodCost;
                    ReportsManager.UpdateConcessionMoney();
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                }            
            }
            //Wealth of 4-7 (Middle)
            //Food <= 9: Eat and pay
            //Food > 9: Look for other food place
            else if (wealthVal < 8 && wealthVal >= 4) {
                // Example: wealth 5 with price 10 refuses; price 9 pays.
                if (curFoodCost > 9) {
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                    mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.money);
                }
                else {
                    mEmotionScript.cashAmount -= curFoodCost;
                    mEmotionScript.ResetHunger();
                    curVendProps.SetPurchase(curFoodCost);
                    ReportsManager.concessionMoneyMade += curFoodCost;
                    ReportsManager.UpdateConcessionMoney();
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                }
            }
            //Wealth of 0-3 (Poor)
            //Food <= 6: Eat and pay
            //Food > 6: Look for other food place
            else if (wealthVal < 4) {
                // This branch also catches any wealth below 0.
                if (curFoodCost > 6) {
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                    mEmotionScript.ShowEmotion(CharacterEmotion.emotionType.money);
                }
                else {
                    mEmotionScript.cashAmount -= curFoodCost;
                    mEmotionScript.ResetHunger();
                    curVendProps.SetPurchase(curFoodCost);
                    ReportsManager.concessionMoneyMade += curFoodCost;
                    ReportsManager.UpdateConcessionMoney();
                    npcWaypointScript.RemoveFirstFoodSpot();
                    npcWaypointScript.SetFoodExit();
                }
            }
        }

        public void WaitForPortoFunction(SkinnedMeshRenderer rend) {
            StartCoroutine("WaitForPorto", rend);
        }

        IEnumerator WaitForPorto(SkinnedMeshRenderer r) {
            agent.isStopped = true;
            // Hides the NPC's mesh for the 2-second visit and shows it again before the bladder is
            // reset.
            r.enabled = false;
            yield return new WaitForSeconds(2f);
            r.enabled = true;
            mEmotionScript.ResetBladder();
            npcWaypointScript.RemoveFirstPortoSpot();
            npcWaypointScript.SetToiletExit();
        }

        public void WaitForATMFunction() {
            StartCoroutine("WaitForATM");
        }

        IEnumerator WaitForATM() {
            agent.isStopped = true;
            yield return new WaitForSeconds(2f);
            // The int overload gives 25 to 59 cash; RoundToInt leaves it unchanged.
            mEmotionScript.cashAmount += Mathf.RoundToInt(Random.Range(25, 60));
            mEmotionScript.ResetATM();
            npcWaypointScript.RemoveFirstATMSpot();
            npcWaypointScript.SetATMExit();
        }

        /// <summary>
        /// The string selects the ride; WaitForSpecial compares it with "ferriswheel" and
        /// "rollercoaster".
        /// </summary>
        public void WaitForSpecialFunction(string at) {
            StartCoroutine(WaitForSpecial(at));
        }

        /// <summary>
        /// Reverses EnterFerris. Unparenting before setting the position makes the exit spot a
        /// world position, and the new constraints keep the NPC upright at a fixed height before
        /// NPCWaypoint routes it away.
        /// </summary>
        public void ExitFerris() {
            transform.parent = null;
            onFerris = false;
            transform.position = npcWaypointScript.fWheelScript.exitPosSpot.position;

            npcWaypointScript.enabled = true;
            mEmotionScript.enabled = true;
            agent.enabled = true;
            GetComponent<CapsuleCollider>().enabled = true;
            gameObject.layer = 0;

            rig.isKinematic = false;

            rig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;

            npcWaypointScript.SetSpecialExit();
        }

        /// <summary>
        /// A seat holds one NPC: if the closest spot is taken, its rider is sent out through
        /// ExitFerris before this NPC takes the spot.
        /// </summary>
        public void EnterFerris() {
            //Find closest spot
            FerrisWheel.FerrisSpot mSpot = npcWaypointScript.fWheelScript.ReturnClosestSpot(transform);

            //If already used, kick them out first
            if (mSpot.used) {
                mSpot.curNPCon.ExitFerris();
            }

            //Now set it to used
            mSpot.used = true;
            mSpot.curNPCon = this;

            //Then disable components
            npcWaypointScript.enabled = false;
            mEmotionScript.enabled = false;
            agent.enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;
            // Moves to layer 22 while riding; both exit methods restore layer 0.
            gameObject.layer = 22;

            // Making the body kinematic and freezing everything stops physics from pulling the
            // seated NPC off its seat.
            rig.isKinematic = true;

            rig.constraints = RigidbodyConstraints.FreezeAll;

            

            //Set as child of spot, set positions and rotations
            transform.parent = mSpot.thisTransform;

            //Reset position and rotation
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;

            ferrisTransform = mSpot.thisTransform;
            onFerris = true;
            // The wheel is started only after this NPC has boarded.
            npcWaypointScript.fWheelScript.MoveFerris();
        }

        /// <summary>
        /// Needs an unused seat; without one, the NPC leaves the ride right away. Boarding does not
        /// start the coaster.
        /// </summary>
        public void EnterCoaster() {
            //Find unused spot            
            RollerCoaster.CoasterSpot mSpot = npcWaypointScript.rCoasterScript.ReturnSpotUnused();

            if(mSpot == null) {
                npcWaypointScript.SetSpecialExit();
                return;
            }

            coasterTransform = mSpot.thisTransform;
            mSpot.curNPCon = this;

            //Then disable components
            npcWaypointScript.enabled = false;
            mEmotionScript.enabled = false;
            agent.enabled = false;
            GetComponent<CapsuleCollider>().enabled = false;            
            gameObject.layer = 22;

            rig.isKinematic = true;

            rig.constraints = RigidbodyConstraints.FreezeAll;

            //Set as child of spot, set positions and rotations
            transform.parent = coasterTransform;

            //Reset position and rotation
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            onCoaster = true;
        }

        /// <summary>
        /// The exit position comes from the caller, and the rest mirrors ExitFerris.
        /// </summary>
        public void ExitCoaster(Transform spot) {
            //Unset parent and position
            transform.parent = null;
            onCoaster = false;
            transform.position = spot.position;

            npcWaypointScript.enabled = true;
            mEmotionScript.enabled = true;
            agent.enabled = true;
            GetComponent<CapsuleCollider>().enabled = true;
            gameObject.layer = 0;

            rig.isKinematic = false;

            rig.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;

            npcWaypointScript.SetSpecialExit();
        }

        /// <summary>
        /// The first special spot is removed before the ride is chosen, whatever the outcome.
        /// </summary>
        IEnumerator WaitForSpecial(string aType) {
            agent.isStopped = true;
            yield return new WaitForSeconds(2f);
            npcWaypointScript.RemoveFirstSpecialSpot();
            if (aType == "ferriswheel") {
                // An idle wheel is boarded at once.
                if (!npcWaypointScript.fWheelScript.moveFerris) {
                    EnterFerris();
                }
                //If moving and nobody waits, set the npc variable to this currently. The wheel's stop boards them
                else if (!npcWaypointScript.fWheelScript.curNPCwaiting) {
                    npcWaypointScript.fWheelScript.curNPCwaiting = this;
                }
                else {
                    npcWaypointScript.SetSpecialExit();
                }
            }
            else if (aType == "rollercoaster") {
                // An idle coaster is boarded at once.
                if (!npcWaypointScript.rCoasterScript.movingCoaster) {
                    EnterCoaster();
                }
                //If occupied and nobody waits, set the npc variable to this currently. When the NPC is done, they will make another spot open
                else if (!npcWaypointScript.rCoasterScript.curNPCwaiting) {
                    npcWaypointScript.rCoasterScript.curNPCwaiting = this;
                }
                else {
                    npcWaypointScript.SetSpecialExit();
                }                
            }
            else {
                // Any other ride name makes the NPC leave the special area.
                npcWaypointScript.SetSpecialExit();
            }            
        }

        //Functionality for alerting npcs to a stage event
        public void AlertNPCToStage(Transform pt) {
            // Ignored during need trips. Stopping coroutines cancels a pending roaming step, and
            // atEvent then pauses the arrival logic and the hour-21 check.
            if (!cateringToNeeds) {
                StopAllCoroutines();
                npcWaypointScript.GoThroughPoints(pt, "Stage");
                agent.isStopped = false;
                currentPlace = "Stage Event";
                mEmotionScript.IncreaseHappinessRandom();
                atEvent = true;
            }                
        }


        /// <summary>
        /// Random.value ranges over 0 to 1 inclusive, and values of 0.5 or more return true, which
        /// gives about an even chance.
        /// </summary>
        bool RandomBool() {
            if (Random.value >= 0.5f) {
                return true;
            }
            return false;
        }
    }
}
