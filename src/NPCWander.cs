/*
 * Drives a wandering NPC on a NavMesh. It picks a random point within 25 units of one of the
 * manager's random destinations, walks there, waits 5 to 9 seconds, and repeats. Maintenance and
 * police calls interrupt the wander by stopping the wait coroutine and setting a new target. On
 * arrival the task flag is cleared, a police unit restarts the agent it was sent to, and wandering
 * resumes after the usual wait.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using BE;

public class NPCWander : MonoBehaviour
{
    public Animator avatar;
    NavMeshAgent agent;

    public Vector3 currentDestination;
    public Transform currentWaypoint;
    public int currentWaypointIndex = -1;
    bool firstWaypoint = true;
    /// <summary>
    /// Marks that arrival at the current mSetPos has already been handled; every new destination
    /// clears it.
    /// </summary>
    bool didReset;
    bool doingRandom = true;
    float currentSpeed;

    public List<Transform> currentRandomPlacesTransforms = new List<Transform>();
    Vector3 mSetPos;

    bool doingLocation;

    FestivalManager mManager;

    public bool doingMaintainence, doingPolicework, isPolice;
    UnityEngine.AI.NavMeshAgent curNPCagentToHelp;

    void Start()
    {
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        mManager = GameObject.Find("Manager").GetComponent<FestivalManager>();
        // The list is shared by reference with the manager's, so changes made to it there are seen
        // here.
        currentRandomPlacesTransforms = mManager.randomDestinations;

        SetRandomPlace();
    }

    public void DoMaintainenceToStage(Transform goToPos)
    {
        doingMaintainence = true;
        // Stopping coroutines cancels a pending WaitForNextPlace, so it can't replace this
        // destination with a random one.
        StopAllCoroutines();
        didReset = false;
        agent.SetDestination(goToPos.position);
        mSetPos = goToPos.position;
    }
    public void DoPoliceWork(Vector3 goToPos, NavMeshAgent npcAgent)
    {
        StopAllCoroutines();
        didReset = false;
        doingPolicework = true;
        curNPCagentToHelp = npcAgent;
        // Height is flattened to 0, matching the height used for random points.
        Vector3 finalPos = new Vector3(goToPos.x, 0, goToPos.z);

        agent.SetDestination(finalPos);
        mSetPos = finalPos;
    }

    public void SetRandomPlace()
    {
        didReset = false;
        int pos = Random.Range(0, currentRandomPlacesTransforms.Count);

        // For example, a destination at (10,0,10) can yield any point within 25 units, and then y
        // is forced to 0. With an empty list, Random.Range(0,0) returns 0 and the indexing throws.
        mSetPos = Random.insideUnitSphere * 25f + currentRandomPlacesTransforms[pos].position;
        mSetPos.y = 0;
        agent.SetDestination(mSetPos);
    }

    void Update()
    {
        currentSpeed = agent.velocity.magnitude;

        if (avatar != null)
        {
            avatar.SetFloat("Speed", currentSpeed);
        }

        float distance = Vector3.Distance(transform.position, mSetPos);

        // Arrival means within 2 units with no path still being computed, and either no path or
        // nearly stopped. didReset makes it count once per destination, so one wait starts.
        if (!agent.pathPending && distance <= 2f && !didReset)
        {
            if (!agent.hasPath || agent.velocity.sqrMagnitude <= 2f)
            {
                didReset = true;
                if (!isPolice)
                {
                    if (!doingMaintainence)
                    {
                        StartCoroutine(WaitForNextPlace());
                    }
                    else
                    {
                        doingMaintainence = false;
                        StartCoroutine(WaitForNextPlace());
                    }
                }
                else
                {
                    if (!doingPolicework)
                    {
                        StartCoroutine(WaitForNextPlace());
                    }
                    else
                    {
                        doingPolicework = false;
                        curNPCagentToHelp.isStopped = false;
                        StartCoroutine(WaitForNextPlace());
                    }
                }
            }
        }
    }

    IEnumerator WaitForNextPlace()
    {
        float timeToWait = 5;

        // This uses the int overload, so the wait is a whole 5 to 9 seconds; the initial 5 is
        // always overwritten.
        timeToWait = Random.Range(5, 10);

        yield return new WaitForSeconds(timeToWait);
        // Wandering continues only while doingRandom is set.
        if (doingRandom)
        {
            SetRandomPlace();
        }
    }
}
