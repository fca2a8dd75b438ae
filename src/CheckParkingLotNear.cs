/*
 * Keeps nearLot true while a collider tagged "ParkingLot" overlaps this trigger, and false once it
 * leaves.
 */
using UnityEngine;
using PopulationEngine;

public class CheckParkingLotNear : MonoBehaviour {

	public bool nearLot;

	void OnTriggerEnter (Collider other){

		if (other.CompareTag ("ParkingLot")) {

			nearLot = true;
		}
	}

	void OnTriggerExit (Collider other){

		if (other.CompareTag ("ParkingLot")) {

			nearLot = false;
		}
	}
}
