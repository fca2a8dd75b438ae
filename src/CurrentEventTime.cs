/*
 * Holds the current time, hour and stage numbers, with the stage starting at 1.
 */
using UnityEngine;


public class CurrentEventTime : MonoBehaviour {
    public int currentTimeNumber;
    public int currentTimeHourNumber;
    public int currentStageNumber=1;
}
