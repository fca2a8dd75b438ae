/*
 * Moves a car along lane waypoints with a NavMeshAgent and, once the festival has started and a
 * parking lot exists, turns it into the lot to park. StartVehicle must run first: it fetches the
 * manager components and the lot's spots and entrances, then sets the first target. Each frame
 * Update either steps through waypoints via Moving or, after the lot entrance trigger fires, runs
 * MoveNavMesh, which reserves a free spot, drives to its approach point and then the spot, freezes
 * the car and spawns a visitor. Passing the last waypoint sends the car back to its start lane
 * through WaitForStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class SimpleTraffic : MonoBehaviour
{
    public FestivalManager festMan;

    private Vector3 CuW;
    public Transform[] pts;
    public int curPt;

    public bool goToPark = false;

    [SerializeField]
    private bool parkingClose = false;

    [SerializeField]
    private bool goParkNow = false; 

    public Transform parkingLotEntrancePosition;
    public Transform parkingLotEntrancePosition2;

    public ParkingManager parkManager;

    [SerializeField]
    private float parkEntranceDist;

    [SerializeField]
    private Transform target;

    [Header("NavMesh")]
    public NavMeshAgent agent;
    public Transform[] parkingLotSpots;
    public List<Transform> parkingLotGoToSpots = new List<Transform>();

    /// <summary>
    /// Index of the reserved spot, used in both parkingLotGoToSpots (approach points) and
    /// parkingLotSpots (final positions), so the two lists must line up index for index.
    /// </summary>
    int GoToInt;

    Transform goToSpot;

    /// <summary>
    /// Makes the spot search and reservation happen only on the first MoveNavMesh call.
    /// </summary>
    bool foundSpot = false;

    public bool isParked = false;

    public Rigidbody rigid;

    public ParkingLot parkLotScript;

    public bool parkingLocationInFront = false;

    // supposed to spawn npc right when parked! 
    public Transform npcSpawnLocation;
    public GameObject personToSpawn;

    private float distance;

    private bool goingToStart = false;

    public Transform startLanePos;

    private bool enteredLot = false;

    public float speed = 50f;

    public bool isLeft;

    public int startPt = 1;

    public int spotParking;

    /// <summary>
    /// cur is the waypoint index to start from; a value of 11 goes through WaitForStart instead,
    /// which places the car at spawnP and starts it at waypoint 1.
    /// </summary>
    public void StartVehicle(Transform spawnP, Transform[] pt, int cur, bool left)
    {
        isLeft = left;

        //set up manager variables!
        GameObject manGO = GameObject.FindWithTag("Manager");
        // All lookups go through the one object tagged Manager, which must carry FestivalManager,
        // ParkingManager and ParkingLot components.
        festMan = manGO.GetComponent<FestivalManager>();
        parkManager = manGO.GetComponent<ParkingManager>();

        parkLotScript = manGO.GetComponent<ParkingLot>();
        parkingLotSpots = parkLotScript.spots;
        parkingLotGoToSpots = parkLotScript.goToSpots;

        //TRAFFIC DRIVING
        startLanePos = spawnP;
        parkingLotEntrancePosition = parkLotScript.lotEntrance;
        parkingLotEntrancePosition2 = parkLotScript.lotEntrance2;

        pts = pt;
        curPt = cur;

        if (curPt == 11)
        {
            StartCoroutine("WaitForStart");
        }
        else
        {
            target = pts[curPt];
            agent.SetDestination(pts[curPt].position);
        }
    }




    public void SetGoToPark()
    {
        goToPark = true;
    }

    void Moving()
    {
        if (pts.Length > 0)
        {
            // target must already be set, by StartVehicle or WaitForStart, before this runs.
            distance = Vector3.Distance(transform.position, target.position);
            // Within 3 units the waypoint counts as reached; e.g. with 6 points, reaching index 5
            // makes curPt 6, which is past the end and triggers the return to the start lane.
            if (distance < 3)
            {             
                curPt++;

                if (curPt >= pts.Length)
                {
                    StartCoroutine("WaitForStart");
                }
                else
                {
                    target = pts[curPt];
                    agent.SetDestination(target.position);
                }
            }

        }

    }

    IEnumerator WaitForStart()
    {
        // The agent is stopped, cleared and disabled and the body made kinematic, so neither
        // navigation nor physics moves the car while it is repositioned below; goingToStart keeps
        // Moving from running meanwhile.
        goingToStart = true;
        agent.isStopped = true;
        agent.ResetPath();
        rigid.isKinematic = true;
        agent.enabled = false;

        yield return new WaitForSeconds(0.5f);



        // Takes x and z from the start lane and lifts the car 0.1 above its current height.
        transform.localPosition = new Vector3(startLanePos.position.x, transform.position.y + 0.1f, startLanePos.position.z);
        // Restarting at index 1 skips waypoint 0 on every later lap.
        curPt = 1;
        yield return new WaitForSeconds(0.5f);
        agent.enabled = true;
        goingToStart = false;
        rigid.isKinematic = false;
        agent.isStopped = false;

        target = pts[curPt];
        agent.SetDestination(pts[curPt].position);
    }

    void OnTriggerEnter(Collider other)
    {
        // All four must hold: the trigger's name, not entered before, parking ordered, and the lot
        // not full; enteredLot makes this fire only once per car.
        if (other.name == "Parking_Entrance" && !enteredLot && goToPark && !ParkingLot.lotFull)
        {
            enteredLot = true;
            agent.speed = 8f;
            agent.angularSpeed = 400f;
            goParkNow = true;
        }
    }

    void MoveNavMesh()
    {
        if (!foundSpot)
        {      
            // How many spot indices are searched depends on the parking level: 19 at level 0, 59
            // at level 1, 122 at any other level; spotsTaken must be at least that long.
            int parkSpots = 19;
            if (ParkingManager.curParkingLevel == 0)
            {
                parkSpots = 19;
            }
            else if (ParkingManager.curParkingLevel == 1)
            {
                parkSpots = 59;
            }
            else
            {
                parkSpots = 122;
            }

            // Takes the first free index; e.g. with spots 0 and 1 taken and 2 free, GoToInt
            // becomes 2.
            for (int i = 0; i < parkSpots; i++)
            {
                if (!parkLotScript.spotsTaken[i])
                {
                    GoToInt = i;
                    break;
                }
            }

            spotParking = GoToInt;
            // The spot is reserved at once, before the car arrives, so cars that search later pass
            // over it.
            parkLotScript.SetSpotTaken(GoToInt);

            goToSpot = parkingLotGoToSpots[GoToInt];

            agent.SetDestination(goToSpot.position);
            target = parkingLotGoToSpots[GoToInt];
            foundSpot = true;
        }
        else
        {
            // Distance is measured to the agent's destination, so the two stages below are told
            // apart by which transform target points at.
            distance = Vector3.Distance(transform.position, agent.destination);

            // First stage: near the approach point, the car switches to the actual spot with
            // braking and a tighter stopping distance.
            if (distance < 2 && target == parkingLotGoToSpots[GoToInt])
            {
                agent.autoBraking = true; //slow down
                agent.stoppingDistance = 0.5f;
                //if go to, then drive to actual spot
                agent.SetDestination(parkingLotSpots[GoToInt].position);
                target = parkingLotSpots[GoToInt];
            }
            else if (distance < 2 && target == parkingLotSpots[GoToInt])
            {
                // Second stage: at the spot the car is frozen, marked parked, its TrafficVehicle
                // told, a visitor spawned, and this component disabled so Update no longer runs.
                agent.isStopped = true;
                isParked = true;

                //set car to park on map
                rigid.isKinematic = true;
                agent.enabled = false;
                GetComponent<TrafficVehicle>().SetTrafficParked();

                //spawn npc on entrance
                Instantiate<GameObject>(personToSpawn, npcSpawnLocation.position, npcSpawnLocation.rotation);

                //stop this script
                enabled = false;
            }

        }
    }

    /// <summary>
    /// Spawns a visitor at the same place used on parking, without changing the car's state.
    /// </summary>
    public void SpawnAttendee()
    {
        Instantiate<GameObject>(personToSpawn, npcSpawnLocation.position, npcSpawnLocation.rotation);
    }

    void Update()
    {
        // Parking is switched on once the festival has started and a lot exists; nothing here
        // switches it off again.
        if (!goToPark && FestivalManager.StartedFestival && ParkingManager.amountofparkinglots >= 1) //if not going to park and festival is starting
        {
            SetGoToPark();
        }
       
        if (!isParked)
        {
            // goParkNow, set by the entrance trigger, swaps waypoint driving for parking;
            // goingToStart skips waypoint checks while WaitForStart repositions the car.
            if (!goParkNow)
            {
                if (!goingToStart)
                {
                    Moving();
                }
          
            }
            else
            {
                MoveNavMesh();
            }           


            //computers take too long to spawn, at start we need to define these variables!
            if (goToPark && parkingLotEntrancePosition == null && ParkingManager.amountofparkinglots >= 1)
            {
                // These references are refilled from the managers every frame while the first
                // entrance is still null.
                parkingLotEntrancePosition2 = parkManager.entrancePoint2;
                parkingLotSpots = parkLotScript.spots;
                parkingLotGoToSpots = parkLotScript.goToSpots;
                parkingLotEntrancePosition = parkManager.entrancePoint;
            }
           

        }
    }
}
