using UnityEngine;

public class ATM_machine : MonoBehaviour
{
    public int amtUsed;

    /// <summary>
    /// Index 0 is the line start and index 1 the waiting point.
    /// </summary>
    public Transform[] locations;

    public bool[] lineSpotsUsed;
    public NPCWaypoint[] npcsInLine;
    public Transform[] lineSpots;
    public Transform lineExit;
}
