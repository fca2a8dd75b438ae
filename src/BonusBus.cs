/*
 * Drives a NavMeshAgent bus through the pts waypoints, unloads visitors, then drives it through
 * endPts and puts it back at startPos. DoBus starts the inbound run, and Update moves curPt on
 * once the bus is within 5 units of the current point. At the last inbound point the bus stops and
 * StartNPCSpawn runs, which spawns visitors and then calls EndBus for the outbound run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using PopulationEngine;


public class BonusBus : MonoBehaviour {

	public int curPt;
	public Transform[] pts;

	Transform myTransform;
	bool doingBus;
	public Transform[] endPts;

	public NavMeshAgent agent;

	public Transform startPos;

	public Transform[] npcSpawnPts;
	public GameObject npc;

	/// <summary>
	/// True while following pts and false while following endPts; Update reads it to pick which
	/// array curPt indexes.
	/// </summary>
	bool goingTo = true;

	// Use this for initialization
	void Start () {
		myTransform = GetComponent<Transform> ();
	}

	public void DoBus(){
		goingTo = true;
		curPt = 0;
		agent.isStopped = false;
		doingBus = true;
		agent.SetDestination (pts [curPt].position);
	}

	public void EndBus()
	{
		curPt = 0;
		agent.isStopped = false;
		goingTo = false;
		doingBus = true;
		agent.SetDestination (endPts [curPt].position);	
	}

	// Update is called once per frame
	void Update () {
		if (doingBus) {
			if (goingTo) {
				
				float dist = Vector3.Distance (myTransform.position, pts [curPt].position);
				if (dist <= 5f) {
					curPt++;
					// With three pts, reaching index 2 makes curPt 3, which ends the inbound run.
					if (curPt == (pts.Length) ) {
						doingBus = false;
						StartCoroutine ("StartNPCSpawn");
						agent.isStopped = true;
					} else {
						agent.SetDestination (pts [curPt].position);
					}
				}
			} else {
				float dist = Vector3.Distance (myTransform.position, endPts [curPt].position);
				if (dist <= 5f) {
					curPt++;
					if (curPt >= endPts.Length) {
						doingBus = false;
						agent.isStopped = true;
						// The agent is already stopped, so the bus simply appears at startPos,
						// ready for the next DoBus.
						myTransform.position = startPos.position;
						myTransform.rotation = startPos.rotation;
					} else {
						agent.SetDestination (endPts [curPt].position);
					}
				}
			}
		}
	}

	IEnumerator StartNPCSpawn(){
		// Spawns one npc per spawn point, flagged as a bus visitor, with a 1.5 s pause before and
		// after.
		yield return new WaitForSeconds (1.5f);
		for (int a = 0; a < npcSpawnPts.Length; a++) {
			GameObject visitor = (GameObject)Instantiate(npc, npcSpawnPts[a].position, npcSpawnPts[a].rotation);
			visitor.GetComponent<NPCMotor>().isBus = true;
		}
		yield return new WaitForSeconds (1.5f);
		EndBus ();
	}



}
