/*
 * Drives a truck with a NavMeshAgent along a fixed route to empty one dumpster per run and then
 * sends it back to its start. TakeOutTrash either starts a run or queues the request; Update, each
 * frame while a run is active, steps through entryPositions, switches to the dumpster position,
 * calls EmptyWaste, then walks exitPositions before snapping home and starting the next queued
 * call through SetBeingCalled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using BE;

public class GarbageTruck : MonoBehaviour
{
    public NavMeshAgent agent;
    public enum ActionType
    {
        entering,
        exiting
    }
    public Transform[] entryPositions;
    public Transform[] exitPositions;
    private int curPt;
    public ActionType actionTypes;
    private DumpsterFill trashTarget;
    private Vector3 targetPos;
    private bool doingTrashTakeout;
    private bool beingCalled;
    /// <summary>
    /// Pending requests in arrival order; a dumpster that calls twice is queued twice.
    /// </summary>
    private readonly Queue<(DumpsterFill target, Vector3 pos)> called =
        new Queue<(DumpsterFill, Vector3)>();
    public Transform startTransform;
    private bool dumpingTrashPosition;

    /// <summary>
    /// Only one run at a time; the dumpsters that call during a run are served in order once the
    /// truck is home.
    /// </summary>
    public void TakeOutTrash(DumpsterFill target, Vector3 targetPositionM)
    {
        if (doingTrashTakeout == false)
        {
            curPt = 0;
            trashTarget = target;
            targetPos = targetPositionM;
            actionTypes = ActionType.entering;
            agent.SetDestination(entryPositions[0].position);
            agent.isStopped = false;
            doingTrashTakeout = true;
        }
        else
        {
            beingCalled = true;
            called.Enqueue((target, targetPositionM));
        }
    }

    private void Update()
    {
        if (doingTrashTakeout)
        {
            if (agent.remainingDistance <= 10f)
            {
                if (actionTypes == ActionType.entering)
                {
                    if (dumpingTrashPosition == false)
                    {
                        // Counts 1, 2 and so on; when curPt reaches 6 the destination just set for
                        // entryPositions[6] is replaced by the dumpster position, so points 0 to 5
                        // are driven and then the target.
                        curPt++;
                        agent.SetDestination(entryPositions[curPt].position);

                        if (curPt == 6)
                        {
                            agent.SetDestination(targetPos);
                            dumpingTrashPosition = true;
                        }
                    }
                    else
                    {
                        // curPt returns to 0 with no new destination, so on the next frame the
                        // truck is still within range and heads straight for exitPositions[1].
                        trashTarget.EmptyWaste();
                        curPt = 0;
                        actionTypes = ActionType.exiting;
                        dumpingTrashPosition = false;
                    }
                }
                else
                {
                    // curPt is incremented before indexing, so it stops at the last exit point.
                    if (curPt < exitPositions.Length - 1)
                    {
                        curPt++;
                        agent.SetDestination(exitPositions[curPt].position);
                    }
                    else if (curPt == 7)
                    {
                        // Stops the agent and snaps the truck to its start pose before clearing
                        // doingTrashTakeout, so a queued call starts its run from home.
                        agent.isStopped = true;
                        transform.position = startTransform.position;
                        transform.rotation = startTransform.rotation;
                        doingTrashTakeout = false;
                        if(beingCalled)
                        {
                            SetBeingCalled();
                        }
                    }
                }
            }
        }
    }

    private void SetBeingCalled()
    {
        // beingCalled is recomputed from what is left, and TakeOutTrash starts the next run
        // because doingTrashTakeout is already false.
        var next = called.Dequeue();
        beingCalled = called.Count > 0;
        TakeOutTrash(next.target, next.pos);
    }
}
