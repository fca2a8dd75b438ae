/*
 * Remembers its traffic record index and marks that record parked.
 */
using UnityEngine;

public class TrafficVehicle : MonoBehaviour {

    public TrafficManager trMan;
    public int num;


    public void SetTrafficParked()
    {
        trMan.currentTrafficVehicles[num].isParked = true;
    }
}
