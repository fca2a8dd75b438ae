/*
 * Spins the wheel object while moveFerris is set. NextNPC boards the visitor waiting in
 * curNPCwaiting, and ReturnClosestSpot finds the seat nearest a transform. Start pairs each seat
 * with the transform and rigidbody at the same index, so both arrays need at least as many entries
 * as ferrisSpots.
 */
using UnityEngine;
using PopulationEngine;

public class FerrisWheel : MonoBehaviour {

	public Transform ferrisWheelObj;

	public bool moveFerris;

	public Transform[] ferrisSpotTransforms;

	public Rigidbody[] ferrisSpotRigs;

	[SerializeField]
	public FerrisSpot[] ferrisSpots;


	public NPCMotor curNPCwaiting;

	public Transform exitPosSpot;

	[System.Serializable]
	public class FerrisSpot{
		public bool used;
		public Transform thisTransform;
		public Rigidbody rig;
		public NPCMotor curNPCon;
	}

	// Use this for initialization
	void Start () {
		for(int a = 0; a < ferrisSpots.Length; a++){
			ferrisSpots [a] = new FerrisSpot ();
			ferrisSpots [a].thisTransform = ferrisSpotTransforms [a];
			ferrisSpots [a].rig = ferrisSpotRigs [a];
		}

	}

	public void MoveFerris(){
		moveFerris = true;
	}

	void Update () {
		if (moveFerris) {
			// Turns 10 degrees per second about the object's local z axis.
			ferrisWheelObj.Rotate (Vector3.forward * 10 * Time.deltaTime);
		}
	}


	public void NextNPC(){
		if (curNPCwaiting) {
			curNPCwaiting.EnterFerris ();
			curNPCwaiting = null;
		}
	}



	public FerrisSpot ReturnClosestSpot(Transform npcTransform){
		FerrisSpot tClosest = null;
		float minDist = Mathf.Infinity;
		Vector3 currentPos = npcTransform.position;

		for (int t = 0; t < ferrisSpots.Length; t++) {
			Vector3 diff = ferrisSpots [t].thisTransform.position - currentPos;
			float curDist = diff.sqrMagnitude;
			// Squared distances keep the same order as real ones without a square root. An empty
			// ferrisSpots array returns null.
			if (curDist < minDist) {
				minDist = curDist;
				tClosest = ferrisSpots[t];
			}
		}

		return tClosest;
	}
			

}
