/*
 * Describes a waiting line: a start point, spots with used flags, the NPCs in line and an exit
 * point.
 */
using UnityEngine;

public class LineWalker : MonoBehaviour
{
    public Transform NPCDestination_Start;

    public string lineType = "autograph";

    public NPCWaypoint[] npcsInLine;

    public bool[] lineSpotsUsed;

    public Transform[] lineSpots;

    public Transform lineExit;

    public int ReturnEmptySpots()
    {
        // Returns the index of the first unused spot, scanning from 0. If every flag is true, it
        // returns -1.
        for (int i = 0; i < lineSpotsUsed.Length; i++)
        {
            if (!lineSpotsUsed[i])
            {
                return i;
            }
        }
        return -1;
    }
}
