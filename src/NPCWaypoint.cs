/*
 * Drives one NPC through a visit to a queued attraction (food vendor, portable toilet, ATM or a
 * LineWalker-based ride) or to a stage, using its NavMeshAgent. A GoThrough call records the
 * target object, aims the agent at the line start and sets goingThroughPoints. While that flag is
 * set, Update advances a three-step state for the current target kind: going to the line start, in
 * line, then exiting. Queue slots are shared with the target through its lineSpotsUsed and
 * npcsInLine arrays, which this class claims, moves along and frees. At the front of a line,
 * WaitForAction hands off to NPCMotor, and the matching Set...Exit restarts movement; arriving at
 * the exit ends in ResetRandom or LeaveFestival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using PopulationEngine;

public class NPCWaypoint : MonoBehaviour
{
    /// <summary>
    /// Read from NPCMotor.mManager in Start, so it is only set once Start has run.
    /// </summary>
    public FestivalManager festMan;
    public CharacterEmotion emoScript;
    /// <summary>
    /// Only SetATMLineWaitEnd uses this list; it clears it and puts a single point in it.
    /// </summary>
    public List<Transform> waypointList = new List<Transform>();
    [SerializeField]
    private int currentPoint = 0;
    /// <summary>
    /// Gate for all per-frame work in Update. GoThrough and Set...Exit calls set it; it is cleared
    /// when the NPC stops at the front, gives up, or finishes exiting. While it is false, Update
    /// does nothing.
    /// </summary>
    private bool goingThroughPoints = false;
    /// <summary>
    /// Recomputed every frame in Update as the NPC's distance to destinationPosition.
    /// </summary>
    float dist;
    /// <summary>
    /// Index of the slot this NPC holds in the current target's lineSpots, where 0 is the front.
    /// Each step forward lowers it by one, and claiming a slot overwrites the default of 10.
    /// </summary>
    public int placeInLine = 10;
    NavMeshAgent agent;
   
    /// <summary>
    /// Selects which branch of Update and WaitForAction runs. ResetRandom sets random, which
    /// neither of them handles.
    /// </summary>
    public enum actionType { food, thirst, toilet, stage, ATM, special, random }

    public actionType curAction;

    Vector3 targetOldPosition = Vector3.zero;
    /// <summary>
    /// Seconds between checks for a free slot ahead while waiting in line.
    /// </summary>
    public float checkEvery = 1;

    public SkinnedMeshRenderer skinRenderer;

    /// <summary>
    /// Arrival radius in world units for the line start, the line spots and the stage point. Exits
    /// use fixed radii of 8 for food and 7 for the others instead.
    /// </summary>
    int distToGoal = 5;

    NPCMotor npcMotorScript;

    /// <summary>
    /// The four sub-state enums share the same three steps. Each target kind keeps its own field,
    /// so only the one matching curAction is read.
    /// </summary>
    public enum foodAction { GoingToLineStart, InLine, Exiting }
    public enum toiletAction { GoingToLineStart, InLine, Exiting }
    public enum atmAction { GoingToLineStart, InLine, Exiting }
    public enum specialAction { GoingToLineStart, InLine, Exiting }

    /// <summary>
    /// Only the prop matching curAction is read. ResetRandom nulls the vendor, toilet and ATM
    /// references.
    /// </summary>
    [Header("Cur Props")]
    [SerializeField]
    VendorProperties curVendProp;
    [SerializeField]
    PortableToilet curPortoProp;
    [SerializeField]
    ATM_machine curATMProp;
    LineWalker curSpecialProp;

    /// <summary>
    /// Update measures arrival against this value, not against the agent's own destination, so
    /// every SetDestination here is paired with an assignment to it.
    /// </summary>
    [Header("Current Destination Point")]
    [SerializeField]
    Vector3 destinationPosition;

    /// <summary>
    /// Time accumulated toward checkEvery while not at the front. All four line types share it, and
    /// it returns to 0 after each check.
    /// </summary>
    float curTime = 0;

    public foodAction curFoodAction;
    public toiletAction curToiletAction;
    public atmAction curATMAction;
    public specialAction curSpecialAction;
    /// <summary>
    /// The attraction's lineType string, kept so WaitForAction can pass it to
    /// NPCMotor.WaitForSpecialFunction.
    /// </summary>
    string curSpecialActionType;

    /// <summary>
    /// Filled by GoThroughSpecialPoints according to the attraction's lineType.
    /// </summary>
    public FerrisWheel fWheelScript;
    public RollerCoaster rCoasterScript;

    /// <summary>
    /// True from claiming a slot until the exit finishes or ResetRandom runs.
    /// </summary>
    public bool npcIsInLine = false;
    /// <summary>
    /// Checked on arrival at a line exit: if true, the NPC leaves the festival instead of returning
    /// to random wandering.
    /// </summary>
    public bool npcTriggeredToLeave = false;


    /// <summary>
    /// Caches sibling components. NPCMotor must sit on the same GameObject, because festMan is read
    /// from it.
    /// </summary>
    void Start()
    {
        emoScript = GetComponent<CharacterEmotion>();
        agent = GetComponent<NavMeshAgent>();
        npcMotorScript = GetComponent<NPCMotor>();

        festMan = npcMotorScript.mManager;
    }

    /// <summary>
    /// Handles stage visits only. The act "Stage" switches curAction to stage, and the point is
    /// used only while curAction is stage.
    /// </summary>
    public void GoThroughPoints(Transform point, string act)
    {
        if (act == "Stage")
        {
            curAction = actionType.stage;
        }

        if (curAction == actionType.stage)
        {
            // Picks a point up to 15 units from the stage centre, so the crowd spreads out instead
            // of stacking on one point, and flattens it to the ground so arrival can be reached.
            destinationPosition = Random.insideUnitSphere * 15 + point.position;
            destinationPosition.y = 0;
            
            agent.SetDestination(destinationPosition);

            // Hands arrival checking over to the stage branch of Update.
            goingThroughPoints = true;
        }
    }

    //for liners
    public void GoThroughSpecialPoints(LineWalker lineProp)
    {
        // Starts a visit to a LineWalker-based attraction, walking first to its
        // NPCDestination_Start.
        curAction = actionType.special;

        curSpecialProp = lineProp;

        agent.SetDestination(curSpecialProp.NPCDestination_Start.position);
        destinationPosition = curSpecialProp.NPCDestination_Start.position;

        curSpecialAction = specialAction.GoingToLineStart;

        goingThroughPoints = true;

        // lineType decides which ride component is cached, and it is later passed on to NPCMotor.
        curSpecialActionType = curSpecialProp.lineType;

        // The comparison is exact and case-sensitive, so any other value caches neither component.
        if(curSpecialActionType == "ferriswheel")
        {
            fWheelScript = curSpecialProp.GetComponent<FerrisWheel>();
        }
        else if (curSpecialActionType == "rollercoaster")
        {
            rCoasterScript = curSpecialProp.GetComponent<RollerCoaster>();
        }
    }

    /// <summary>
    /// Toilet visits start at locations[0] rather than at a start transform, so the toilet needs at
    /// least one entry in locations.
    /// </summary>
    public void GoThroughToiletPoints(PortableToilet portoProp)
    {
        curAction = actionType.toilet;

        curPortoProp = portoProp;

        agent.SetDestination(curPortoProp.locations[0].position);
        destinationPosition = curPortoProp.locations[0].position;

        curToiletAction = toiletAction.GoingToLineStart;

        goingThroughPoints = true;
    }

    /// <summary>
    /// Like the toilet, an ATM visit begins at locations[0].
    /// </summary>
    public void GoThroughATMPoints(ATM_machine atmProp)
    {
        curAction = actionType.ATM;

        curATMProp = atmProp;

        agent.SetDestination(curATMProp.locations[0].position);
        destinationPosition = curATMProp.locations[0].position;

        curATMAction = atmAction.GoingToLineStart;

        goingThroughPoints = true;
    }

    /// <summary>
    /// Food visits begin at the vendor's NPCDestination_Start. Whether the vendor accepts NPCs is
    /// only checked on arrival there.
    /// </summary>
    public void GoThroughFoodPoints(VendorProperties vendProp)
    {
        curAction = actionType.food;

        curVendProp = vendProp;

        agent.SetDestination(curVendProp.NPCDestination_Start.position);
        destinationPosition = curVendProp.NPCDestination_Start.position;

        curFoodAction = foodAction.GoingToLineStart;

        goingThroughPoints = true;
    }

    /// <summary>
    /// Sends the NPC on to the ATM's locations[1], so the ATM needs at least two locations. It sets
    /// goingThroughPoints again but leaves curATMAction unchanged, so Update keeps handling the NPC
    /// under the current ATM sub-state.
    /// </summary>
    public void SetATMLineWaitEnd()
    {
        waypointList.Clear();

        if(curATMProp == null)
        {
            print("This is null" + transform.name);
        }
        

        waypointList.Add(curATMProp.locations[1]);

        currentPoint = 0;
        goingThroughPoints = true;

        destinationPosition = waypointList[currentPoint].position;
        agent.SetDestination(destinationPosition);
    }

    /// <summary>
    /// Moves the NPC one slot toward the front. For example, from slot 3 it frees slot 3 in both
    /// arrays, then marks slot 2 used and stores itself there. Callers must ensure placeInLine &gt;
    /// 0 and that the slot ahead is free; Update checks both.
    /// </summary>
    public void SetNextFoodSpotInLine()
    {
        curVendProp.lineSpotsUsed[placeInLine] = false;
        curVendProp.npcsInLine[placeInLine] = null;

        // Must come between the release and the claim, so that each array is indexed at the old
        // slot and then at the new one.
        placeInLine--;

        agent.SetDestination(curVendProp.lineSpots[placeInLine].position);
        destinationPosition = curVendProp.lineSpots[placeInLine].position;
        curVendProp.lineSpotsUsed[placeInLine] = true;
        curVendProp.npcsInLine[placeInLine] = this;
    }

    /// <summary>
    /// Frees the front slot, so the NPC behind can move up on its next check. This NPC's own
    /// placeInLine is left as it is.
    /// </summary>
    public void RemoveFirstFoodSpot()
    {
        curVendProp.lineSpotsUsed[0] = false;
        curVendProp.npcsInLine[0] = null;
    }

    /// <summary>
    /// Returns true if any slot in the vendor's line is free. An empty lineSpotsUsed array gives
    /// false, so the visit is abandoned.
    /// </summary>
    bool CheckFoodLineSpots()
    {
        for (int i = 0; i < curVendProp.lineSpotsUsed.Length; i++)
        {
            if (curVendProp.lineSpotsUsed[i] == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same step forward as SetNextFoodSpotInLine, applied to the toilet's arrays.
    /// </summary>
    public void SetNextPortoSpotInLine()
    {
        curPortoProp.lineSpotsUsed[placeInLine] = false;
        curPortoProp.npcsInLine[placeInLine] = null;

        placeInLine--;

        agent.SetDestination(curPortoProp.lineSpots[placeInLine].position);
        destinationPosition = curPortoProp.lineSpots[placeInLine].position;
        curPortoProp.lineSpotsUsed[placeInLine] = true;
        curPortoProp.npcsInLine[placeInLine] = this;
    }

    /// <summary>
    /// Frees the toilet's front slot for the NPC behind.
    /// </summary>
    public void RemoveFirstPortoSpot()
    {
        curPortoProp.lineSpotsUsed[0] = false;
        curPortoProp.npcsInLine[0] = null;
    }

    /// <summary>
    /// True if the toilet line has any free slot; an empty array gives false.
    /// </summary>
    bool CheckPortoLineSpots()
    {
        for (int i = 0; i < curPortoProp.lineSpotsUsed.Length; i++)
        {
            if (curPortoProp.lineSpotsUsed[i] == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same step forward as the food version, applied to the ATM's arrays.
    /// </summary>
    public void SetNextATMSpotInLine()
    {
        curATMProp.lineSpotsUsed[placeInLine] = false;
        curATMProp.npcsInLine[placeInLine] = null;

        placeInLine--;

        agent.SetDestination(curATMProp.lineSpots[placeInLine].position);
        destinationPosition = curATMProp.lineSpots[placeInLine].position;
        curATMProp.lineSpotsUsed[placeInLine] = true;
        curATMProp.npcsInLine[placeInLine] = this;
    }

    /// <summary>
    /// Frees the ATM's front slot for the NPC behind.
    /// </summary>
    public void RemoveFirstATMSpot()
    {
        curATMProp.lineSpotsUsed[0] = false;
        curATMProp.npcsInLine[0] = null;
    }

    /// <summary>
    /// True if the ATM line has any free slot; an empty array gives false.
    /// </summary>
    bool CheckATMLineSpots()
    {
        for (int i = 0; i < curATMProp.lineSpotsUsed.Length; i++)
        {
            if (curATMProp.lineSpotsUsed[i] == false)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Same step forward as the food version, applied to the attraction's arrays.
    /// </summary>
    public void SetNextSpecialSpotInLine()
    {
        curSpecialProp.lineSpotsUsed[placeInLine] = false;
        curSpecialProp.npcsInLine[placeInLine] = null;

        placeInLine--;

        agent.SetDestination(curSpecialProp.lineSpots[placeInLine].position);
        destinationPosition = curSpecialProp.lineSpots[placeInLine].position;
        curSpecialProp.lineSpotsUsed[placeInLine] = true;
        curSpecialProp.npcsInLine[placeInLine] = this;
    }

    /// <summary>
    /// Frees the attraction's front slot for the NPC behind.
    /// </summary>
    public void RemoveFirstSpecialSpot()
    {
        curSpecialProp.lineSpotsUsed[0] = false;
        curSpecialProp.npcsInLine[0] = null;
    }

    /// <summary>
    /// True if the attraction's line has any free slot; an empty array gives false.
    /// </summary>
    bool CheckSpecialLineSpots()
    {
        for (int i = 0; i < curSpecialProp.lineSpotsUsed.Length; i++)
        {
            if (curSpecialProp.lineSpotsUsed[i] == false)
            {
                return true;
            }
        }

        return false;
    }
    
    // Update is called once per frame
    void Update()
    {
        //if the npc shiould go through points - this allows npc for only one action to be triggered - after complete calculate again
        if (goingThroughPoints)
        {
            // Computed once per frame before branching, against whatever destinationPosition holds
            // at that moment.
            dist = Vector3.Distance(transform.position, destinationPosition);

            // Each target kind runs the same machine. On reaching the line start, the NPC claims
            // the first free slot or gives up. It then steps forward as slots open, starts the
            // action at slot 0, and finally finishes at the exit.
            if (curAction == actionType.food)
            {
                if (curFoodAction == foodAction.GoingToLineStart)
                {
                    if (dist <= distToGoal)
                    {
                        // Only food checks whether its target is open; when it is not, the NPC
                        // abandons the visit.
                        if (curVendProp.canGotoVendor)
                        {
                            bool canGo = CheckFoodLineSpots();

                            if (canGo)
                            {
                                // Claims the lowest-index free slot, not the one behind the last
                                // NPC. For example, with slots 0 and 2 used and slot 1 free, the
                                // NPC takes slot 1.
                                for (int i = 0; i < curVendProp.lineSpotsUsed.Length; i++)
                                {
                                    if (curVendProp.lineSpotsUsed[i] == false)
                                    {
                                        agent.SetDestination(curVendProp.lineSpots[i].position);
                                        destinationPosition = curVendProp.lineSpots[i].position;
                                        curVendProp.lineSpotsUsed[i] = true;
                                        curVendProp.npcsInLine[i] = this;
                                        placeInLine = i;
                                        npcIsInLine = true;
                                        break;
                                    }
                                }

                                // Safe to set after the loop, because canGo guarantees the loop
                                // found a slot.
                                curFoodAction = foodAction.InLine;
                            }
                            else
                            {
                                // The line is full, so the visit is dropped and the NPC returns to
                                // random wandering.
                                goingThroughPoints = false;
                                ResetRandom();
                            }
                        }
                        else
                        {
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
                else if (curFoodAction == foodAction.InLine)
                {
                    // At slot 0 the NPC waits until it is within distToGoal and effectively
                    // stopped, meaning it has no path or its squared speed is at most 0.5.
                    if (placeInLine <= 0)
                    {
                        if (dist <= distToGoal)
                        {
                            if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f)
                            {
                                agent.isStopped = true;

                                // StartCoroutine with a string looks the method up by name, so
                                // renaming WaitForAction would fail at run time, not at compile
                                // time.
                                StartCoroutine("WaitForAction");

                                // Clearing the flag keeps the coroutine from starting again next
                                // frame; the matching Set...Exit turns it back on.
                                goingThroughPoints = false;

                            }
                        }
                    }
                    else
                    {
                        // Behind the front, the slot ahead is polled every checkEvery seconds
                        // rather than every frame. With checkEvery 1 at 60 fps, that is roughly
                        // one check per 60 frames.
                        curTime += Time.deltaTime;

                        if (curTime >= checkEvery)
                        {
                            // placeInLine is above 0 in this branch, so placeInLine - 1 is a valid
                            // index.
                            if (curVendProp.lineSpotsUsed[placeInLine - 1] == false)
                            {
                                SetNextFoodSpotInLine();
                            }

                            curTime = 0;
                        }
                    }
                }
                else if (curFoodAction == foodAction.Exiting)
                {
                    // The food exit counts as reached within 8 units, wider than distToGoal, so
                    // the NPC does not need to hit the exit point exactly.
                    if (dist < 8f)
                    {
                        if (npcTriggeredToLeave)
                        {
                            emoScript.LeaveFestival();
                        }
                        else
                        {
                            // Ends the visit and returns the NPC to random behaviour through
                            // NPCMotor.
                            npcIsInLine = false;
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
            }
            else if (curAction == actionType.toilet)
            {
                // The toilet branch mirrors food, except that it has no open check at the line
                // start.
                if (curToiletAction == toiletAction.GoingToLineStart)
                {
                    if (dist <= distToGoal)
                    {
                        bool canGo = CheckPortoLineSpots();

                        if (canGo)
                        {
                            for (int i = 0; i < curPortoProp.lineSpotsUsed.Length; i++)
                            {
                                if (curPortoProp.lineSpotsUsed[i] == false)
                                {
                                    agent.SetDestination(curPortoProp.lineSpots[i].position);
                                    destinationPosition = curPortoProp.lineSpots[i].position;
                                    curPortoProp.lineSpotsUsed[i] = true;
                                    curPortoProp.npcsInLine[i] = this;
                                    placeInLine = i;
                                    npcIsInLine = true;
                                    break;
                                }
                            }

                            curToiletAction = toiletAction.InLine;
                        }
                        else
                        {
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
                else if (curToiletAction == toiletAction.InLine)
                {
                    if (placeInLine <= 0)
                    {
                        if (dist <= distToGoal)
                        {
                            if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f)
                            {
                                agent.isStopped = true;

                                StartCoroutine("WaitForAction");

                                goingThroughPoints = false;

                             }
                        }
                    }
                    else
                    {
                        curTime += Time.deltaTime;

                        if (curTime >= checkEvery)
                        {
                            if (curPortoProp.lineSpotsUsed[placeInLine - 1] == false)
                            {
                                SetNextPortoSpotInLine();
                            }

                            curTime = 0;
                        }
                    }
                }
                else if (curToiletAction == toiletAction.Exiting) 
                {
                    // Toilet, ATM and special exits count as reached within 7 units.
                    if (dist <= 7f)
                    {
                        if (npcTriggeredToLeave)
                        {
                            emoScript.LeaveFestival();
                        }
                        else
                        {
                            npcIsInLine = false;
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
            }
            else if (curAction == actionType.ATM)
            {
                // The ATM branch follows the same three steps as the toilet.
                if (curATMAction == atmAction.GoingToLineStart)
                {
                    if (dist <= distToGoal)
                    {
                        bool canGo = CheckATMLineSpots();

                        if (canGo)
                        {
                            for (int i = 0; i < curATMProp.lineSpotsUsed.Length; i++)
                            {
                                if (curATMProp.lineSpotsUsed[i] == false)
                                {
                                    agent.SetDestination(curATMProp.lineSpots[i].position);
                                    destinationPosition = curATMProp.lineSpots[i].position;
                                    curATMProp.lineSpotsUsed[i] = true;
                                    curATMProp.npcsInLine[i] = this;
                                    placeInLine = i;
                                    npcIsInLine = true;
                                    break;
                                }
                            }
                            
                            curATMAction = atmAction.InLine;
                        }
                        else
                        {
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
                else if (curATMAction == atmAction.InLine)
                {
                    if (placeInLine <= 0)
                    {
                        if (dist <= distToGoal)
                        {
                            if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f)
                            {
                                agent.isStopped = true;

                                StartCoroutine("WaitForAction");

                                goingThroughPoints = false;

                            }
                        }
                    }
                    else
                    {
                        curTime += Time.deltaTime;

                        if (curTime >= checkEvery)
                        {
                            if (curATMProp.lineSpotsUsed[placeInLine - 1] == false)
                            {
                                SetNextATMSpotInLine();
                            }

                            curTime = 0;
                        }
                    }
                }
                else if (curATMAction == atmAction.Exiting)
                {
                    if (dist <= 7f)
                    {
                        if (npcTriggeredToLeave)
                        {
                            emoScript.LeaveFestival();
                        }
                        else
                        {
                            npcIsInLine = false;
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
            }
            else if (curAction == actionType.special)
            {
                // The special branch follows the same three steps, with the line data held by the
                // LineWalker.
                if (curSpecialAction == specialAction.GoingToLineStart)
                {
                    if (dist <= distToGoal)
                    {
                        bool canGo = CheckSpecialLineSpots();

                        if (canGo)
                        {
                            for (int i = 0; i < curSpecialProp.lineSpotsUsed.Length; i++)
                            {
                                if (curSpecialProp.lineSpotsUsed[i] == false)
                                {
                                    agent.SetDestination(curSpecialProp.lineSpots[i].position);
                                    destinationPosition = curSpecialProp.lineSpots[i].position;
                                    curSpecialProp.lineSpotsUsed[i] = true;
                                    curSpecialProp.npcsInLine[i] = this;
                                    placeInLine = i;
                                    npcIsInLine = true;
                                    break;
                                }
                            }
                            
                            curSpecialAction = specialAction.InLine;
                        }
                        else
                        {
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
                else if (curSpecialAction == specialAction.InLine)
                {
                    if (placeInLine <= 0)
                    {
                        if (dist <= distToGoal)
                        {
                            if (!agent.hasPath || agent.velocity.sqrMagnitude <= 0.5f)
                            {
                                agent.isStopped = true;

                                StartCoroutine("WaitForAction");

                                goingThroughPoints = false;

                            }
                        }
                    }
                    else
                    {
                        curTime += Time.deltaTime;

                        if (curTime >= checkEvery)
                        {
                            if (curSpecialProp.lineSpotsUsed[placeInLine - 1] == false)
                            {
                                SetNextSpecialSpotInLine();
                            }

                            curTime = 0;
                        }
                    }
                }
                else if (curSpecialAction == specialAction.Exiting)
                {
                    if (dist <= 7f)
                    {
                        if (npcTriggeredToLeave)
                        {
                            emoScript.LeaveFestival();
                        }
                        else
                        {
                            npcIsInLine = false;
                            goingThroughPoints = false;
                            ResetRandom();
                        }
                    }
                }
            }
            else if (curAction == actionType.stage)
            {
                //stop character when they reach their destination
                if (dist < distToGoal)
                {
                    // Unlike the queued branches, only speed is checked here, not hasPath, and the
                    // distance test is strict.
                    if (agent.velocity.sqrMagnitude <= 0.5f)
                    {
                        agent.isStopped = true;

                        StartCoroutine("WaitForAction");

                        // The 15-second wait runs inside WaitForAction, so Update stays idle from
                        // here on.
                        goingThroughPoints = false;
                        
                    }
                }
            }
                
        }

    }

    /// <summary>
    /// Runs once, when the NPC is at the front of a line or at the stage point. Only the stage case
    /// waits here, for 15 s, and then resumes the agent. The other cases increment any usage
    /// counters and hand off to NPCMotor in the same frame.
    /// </summary>
    IEnumerator WaitForAction()
    {
        if (curAction == actionType.toilet)
        {
            // Usage is counted when the NPC begins using the toilet, not when it finishes.
            curPortoProp.AmtUsed++;

            ReportsManager.UpdatePortosUsed();
            
            npcMotorScript.WaitForPortoFunction(skinRenderer);
        }
        else if(curAction == actionType.stage)
        {
            agent.isStopped = true;
            yield return new WaitForSeconds(15f);
            agent.isStopped = false;
        }
        else if (curAction == actionType.food)
        {
            npcMotorScript.WaitForFoodFunction();
        }
        else if(curAction == NPCWaypoint.actionType.ATM)
        {
            // As with toilets, the ATM counts a use when it begins.
            curATMProp.amtUsed++;
            ReportsManager.UpdateATMsUsed();

            npcMotorScript.WaitForATMFunction();
        }
        else if (curAction == NPCWaypoint.actionType.special)
        {
            // NPCMotor receives the lineType to tell the kind of attraction apart.
            npcMotorScript.WaitForSpecialFunction(curSpecialActionType);
        }
    }

    /// <summary>
    /// The agent was stopped at the front, so it must be restarted before the new destination moves
    /// it. Setting goingThroughPoints lets the Exiting branch watch for arrival. Slot 0 is not
    /// freed here; RemoveFirstPortoSpot does that.
    /// </summary>
    public void SetToiletExit()
    {
        curToiletAction = toiletAction.Exiting;

        agent.isStopped = false;

        destinationPosition = curPortoProp.lineExit.position;

        agent.SetDestination(curPortoProp.lineExit.position);

        goingThroughPoints = true;

    }

    /// <summary>
    /// ATM counterpart of SetToiletExit; slot 0 is freed by RemoveFirstATMSpot.
    /// </summary>
    public void SetATMExit()
    {
        curATMAction = atmAction.Exiting;

        agent.isStopped = false;

        destinationPosition = curATMProp.lineExit.position;

        agent.SetDestination(curATMProp.lineExit.position);

        goingThroughPoints = true;
    }

    /// <summary>
    /// Food counterpart of SetToiletExit; slot 0 is freed by RemoveFirstFoodSpot.
    /// </summary>
    public void SetFoodExit()
    {
        curFoodAction = foodAction.Exiting;

        agent.isStopped = false;

        destinationPosition = curVendProp.lineExit.position;

        agent.SetDestination(curVendProp.lineExit.position);

        goingThroughPoints = true;
    }

    /// <summary>
    /// Attraction counterpart of SetToiletExit; slot 0 is freed by RemoveFirstSpecialSpot.
    /// </summary>
    public void SetSpecialExit()
    {
        curSpecialAction = specialAction.Exiting;

        agent.isStopped = false;

        destinationPosition = curSpecialProp.lineExit.position;

        agent.SetDestination(curSpecialProp.lineExit.position);

        goingThroughPoints = true;
    }

    /// <summary>
    /// Ends the current visit and hands control back to NPCMotor.SetRandomPlace, and
    /// CharacterEmotion resumes its statistics checks. No line slots are touched here; in the
    /// give-up paths none was claimed.
    /// </summary>
    public void ResetRandom()
    {
        curVendProp = null;
        curATMProp = null;
        curPortoProp = null;

        npcIsInLine = false;

        emoScript.checkingStatistics = true;

        npcMotorScript.cateringToNeeds = false;

        npcMotorScript.didReset = true;
        

        // Update has no branch for random, so the waypoint logic stays idle until the next
        // GoThrough call.
        curAction = actionType.random;

        npcMotorScript.atEvent = false;

        npcMotorScript.SetRandomPlace();
    }
    
    
}
