/*
 * Tracks camp spots by index. curTents holds each spot's used flag, tentsToAppear holds the
 * matching tent object and curTentNPCs holds the visitor assigned to it. PickSpotAvailable claims
 * the first free spot for a visitor, and ShowATent makes a spot's tent visible. LoadTentThings
 * spawns a fresh visitor at each used spot, frees the spot, hides its tent and resets that visitor
 * for the day.
 */
using System.Collections.Generic;
using UnityEngine;
using PopulationEngine;


public class CampGround : MonoBehaviour {

	public List<Tents> curTents = new List<Tents>();
	public List<TentNPC> curTentNPCs = new List<TentNPC>();

	public GameObject[] tentsToAppear;

	bool startedSettingCamp;
	bool startedHidingTents;

	// Use this for initialization
	void Awake () {

		// Adds one empty holder per tent object, so curTentNPCs matches tentsToAppear in length;
		// curTents must have no more entries than either.
		for (int a = 0; a < tentsToAppear.Length; a++) {
			TentNPC newTent = new TentNPC ();
			curTentNPCs.Add (newTent);
		}

		for (int a = 0; a < curTents.Count; a++) {
			curTents [a] = new Tents ();
		}
	}

	public GameObject npcObject;

	bool leftTentsForNight;

	public void LoadTentThings(){

		for (int a = 0; a < curTents.Count; a++) {
			if (curTents [a].tentUsed == true) {
					GameObject visitor = (GameObject)Instantiate (npcObject, tentsToAppear [a].transform.position, Quaternion.identity);
					curTentNPCs [a].curNPC = visitor.GetComponent<NPCMotor> ();

					curTents [a].tentUsed = false;
					tentsToAppear [a].SetActive (false);

					//Reset for Day
					curTentNPCs [a].curNPC.ResetForDay ();
			}
		}
	}

	public void ShowATent(int t){
		tentsToAppear [t].SetActive (true);
		curTents [t].tentUsed = true;
	}

	/// <summary>
	/// Marks the spot used at once, so the next caller gets a later spot. When every spot is taken
	/// it returns spotAvailable false, whichSpot 0 and a null tentTransform.
	/// </summary>
	public PickATent PickSpotAvailable(NPCMotor npc){

		PickATent p = new PickATent ();

		p.spotAvailable = false;
		for (int a = 0; a < curTents.Count; a++) {
			if (curTents [a].tentUsed == false) {
				p.spotAvailable = true;
				p.whichSpot = a;
				p.tentTransform = tentsToAppear [a].transform;
				curTentNPCs [a].curNPC = npc;
				curTents [a].tentUsed = true;
				break;

			}
		}
		return p;
	}

	public class PickATent {

		public bool spotAvailable;
		public int whichSpot;
		public Transform tentTransform;
	}
		
				

	[System.Serializable]
	public class Tents {

		public bool tentUsed;
		public int npcType;	//0, 1, 2, 3
	}

	[System.Serializable]
	public class TentNPC{
		public NPCMotor curNPC;
	}


}
