using UnityEngine;

using PopulationEngine;

public class FerrisStop : MonoBehaviour {

	public FerrisWheel ferrisScript;

	public bool canStop;

	/// <summary>
	/// Stops at "StopFerris" only when a visitor waits and a "CanStopFerris" pass has re-armed it
	/// since the last stop, and boards the waiting visitor.
	/// </summary>
	void OnTriggerEnter (Collider other){

		if (other.CompareTag ("StopFerris")) {

			if (ferrisScript.moveFerris && canStop) {
				if (ferrisScript.curNPCwaiting) {

					ferrisScript.moveFerris = false;
					canStop = false;
					ferrisScript.NextNPC ();
				}
			}
		} else if (other.CompareTag ("CanStopFerris")) {
			if (!canStop) {
				canStop = true;
			}
		}
	}

}
