/*
 * Tracks whether this entrance's trigger overlaps a collider tagged "Road", and while
 * amountofparkinglots is 0 it copies that each frame into the static flags FestivalManager reads.
 */
using UnityEngine;

public class ParkingLotEntrance : MonoBehaviour
{
    public bool nearRoad;

    public static bool firstParkingNearRoad = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Road"))
        {
            nearRoad = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Road"))
        {
            nearRoad = false;
        }
    }

    private void Update()
    {
        if(ParkingManager.amountofparkinglots == 0)
        {
            firstParkingNearRoad = nearRoad;
            FestivalManager.entranceByStreet = firstParkingNearRoad;
        }
    }
}
