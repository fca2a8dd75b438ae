using System.Collections.Generic;
using UnityEngine;

public class PortableToilet : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the line start that visitors walk to before queueing.
    /// </summary>
    public Transform[] locations;

    /// <summary>
    /// Nothing shown reads this list. Queue order comes from lineSpotsUsed and npcsInLine, which
    /// visitors update themselves.
    /// </summary>
    public List<Transform> npcQueue = new List<Transform>();

    public NPCWaypoint[] npcsInLine;

    /// <summary>
    /// Parallel to lineSpots and npcsInLine, with index 0 as the front. All three must be the same
    /// length.
    /// </summary>
    public bool[] lineSpotsUsed;
    public Transform[] lineSpots;

    public Transform lineExit;

    public int AmtUsed = 0;

    //npc added to queue - this manager does not actual set NPC destinations, giving the curr npc actions at a set moment in the waypoint script

    public void AddToQueue(Transform npcToAdd)
    {
        npcQueue.Add(npcToAdd);
    }
}
