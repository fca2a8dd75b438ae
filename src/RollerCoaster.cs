/*
 * Gives riders seats on a coaster, starts the ride when the waiting line is empty, and unloads
 * riders at each seat's exit point. Start builds each seat from the matching entries of the seat
 * and leave transform arrays, so those arrays must be at least as long as coasterSpots.
 * ReturnSpotUnused claims the first free seat, or returns null when every seat is taken.
 * SetNextPassengers later frees the occupied seats and lets the waiting NPC enter.
 */
using Battlehub.SplineEditor;
using UnityEngine;
using PopulationEngine;

public class RollerCoaster : MonoBehaviour
{
    public LineWalker walkerScript;

    public Transform[] coasterSpotTransforms;

    public Transform[] coasterSpotLeave;

    [System.Serializable]
    public class CoasterSpot
    {
        public bool used;
        public Transform thisTransform;
        public Transform leaveTransform;
        public NPCMotor curNPCon;
    }

    [SerializeField]
    public CoasterSpot[] coasterSpots;

    public NPCMotor curNPCwaiting;

    public Transform exitPosSpot;

    public SplineFollow coasterFollowScript;

    public bool movingCoaster = true;

    void Start()    
    {
        for (int i = 0; i < coasterSpots.Length; i++)
        {
            // Every seat is replaced by a fresh object, so any serialized seat state is discarded
            // and each seat begins unused.
            coasterSpots[i] = new CoasterSpot();
            coasterSpots[i].thisTransform = coasterSpotTransforms[i];
            coasterSpots[i].leaveTransform = coasterSpotLeave[i];
        }
    }

    public CoasterSpot ReturnSpotUnused()
    {
        CoasterSpot usedSpot = null;
        for (int i = 0; i < coasterSpots .Length; i++)
        {
            if (!coasterSpots[i].used)
            {
                usedSpot = coasterSpots[i];
                coasterSpots[i].used = true;
                break;
            }
        }

        // Every seat request also checks the line, which starts the coaster once no line spot is
        // in use.
        CheckLine();

        return usedSpot;
    }
     
    public void CheckLine() //checks to see if the line is empty - if it is, start the coaster
    {
        bool lineIsEmpty = true;
        for (int i = 0; i < walkerScript.lineSpotsUsed.Length; i++)
        {
            if (walkerScript.lineSpotsUsed[i])
            {
                lineIsEmpty = false;
                break;
            }
        }

        if(lineIsEmpty)
        {
            coasterFollowScript.IsRunning = true;
            movingCoaster = true;
        }
    }
    
    public void SetNextPassengers()
    {
        for (int i = 0; i < coasterSpots.Length; i++)
        {
            if (coasterSpots[i].used)
            {
                if(coasterSpots[i].curNPCon)
                {
                    coasterSpots[i].curNPCon.ExitCoaster(coasterSpots[i].leaveTransform);
                    coasterSpots[i].used = false;      //make them available the next time roller coaster goes 
                    coasterSpots[i].curNPCon = null;
                }                
            }   
        }
        // Clearing movingCoaster here pairs with CheckLine, which sets it when the ride starts.
        movingCoaster = false;

        if (curNPCwaiting)    //set them to enter
        {
            curNPCwaiting.EnterCoaster();
            curNPCwaiting = null;
        }
    }
}
