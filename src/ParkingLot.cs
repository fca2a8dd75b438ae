/*
 * Tracks how full one parking lot is and raises the static lotFull flag, with a one-time hint,
 * once occupancy reaches 99% of the capacity for the current ParkingManager level. Spots are
 * claimed by index through SetSpotTaken, and Awake collects each spot's first child as a walk-to
 * point.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParkingLot : MonoBehaviour
{
    public Transform lotEntrance;
    public Transform lotEntrance2;

    public Transform[] spots;
    public bool[] spotsTaken; //NPC has used this spot
    public float curPercentFilled;
    [SerializeField]
    private float taken;
    [SerializeField]
    private float notTaken = 26;

    /// <summary>
    /// Static, so shared by every lot. An upgrade works it out again (ParkingManager.UpgradeLot).
    /// </summary>
    public static bool lotFull = false;

    public bool showedLotFull = false;

    public List<Transform> goToSpots = new List<Transform>();

    private void Awake()
    {
        // Every spot Transform needs at least one child, or GetChild(0) throws.
        for(int i = 0; i < spots.Length; i++)
        {
            goToSpots.Add(spots[i].GetChild(0));
        }
    }

    /// <summary>
    /// Recomputes fullness against a capacity of 19, 59 or 122 for levels 0, 1 and 2 or higher. For
    /// example, at level 1, 58 taken gives about 0.983, below .99, while 59 gives 1.0 and sets
    /// lotFull. Unlike GetCurrentSpotsTaken, it shows no hint and leaves showedLotFull unchanged.
    /// </summary>
    public void SetLotDensity()
    {
        float curMaxAmt = 0;

        if(ParkingManager.curParkingLevel == 0)
        {
            curMaxAmt = 19;
        }
        else if(ParkingManager.curParkingLevel == 1)
        {
            curMaxAmt = 59;
        }
        else
        {
            curMaxAmt = 122;
        }

        curPercentFilled = taken / curMaxAmt;

        if (curPercentFilled >= .99f && showedLotFull == false)
        {
            lotFull = true;
        }
    }
    
    /// <summary>
    /// The caller must pass an index inside spotsTaken.
    /// </summary>
    public void SetSpotTaken(int spot)
    {
        spotsTaken[spot] = true;
        taken ++;

        GetCurrentSpotsTaken();
    }

    /// <summary>
    /// Same capacity table as SetLotDensity, but the first time the lot fills it also sets
    /// showedLotFull and shows the hint, so the hint appears only once until an upgrade clears the
    /// flag.
    /// </summary>
    void GetCurrentSpotsTaken()
    {
        if (taken > 0)
        {
            float curMaxAmt = 0;

            if (ParkingManager.curParkingLevel == 0)
            {
                curMaxAmt = 19;
            }
            else if (ParkingManager.curParkingLevel == 1)
            {
                curMaxAmt = 59;
            }
            else
            {
                curMaxAmt = 122;
            }

            curPercentFilled = taken / curMaxAmt;

            if(curPercentFilled >= .99f && showedLotFull == false)
            {
                lotFull = true;
                showedLotFull = true;
                HintManager.ShowHint("Your parking lot is full!");
            }
        }
        else
        {
            curPercentFilled = 0;
        }
    }
}
