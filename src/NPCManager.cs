/*
 * Keeps static lists of police and maintenance NPCs and sends the first idle one to a job. The
 * static methods reach the generators through npcMan, which is set only in Start, so spawning
 * needs Start to have run. After each spawn, a list is rebuilt from every object in the scene that
 * has its tag.
 */
using PopulationEngine;
using System.Collections.Generic;
using UnityEngine;

public class NPCManager : MonoBehaviour
{
    public static List<GameObject> currentPoliceNPC = new List<GameObject>();

    public static List<GameObject> currentMaintNPC = new List<GameObject>();

    public static NPCManager npcMan;

    [Header("Police")]
    public PopulationGenerator policeGen;

    [Header("Maintainence")]
    public PopulationGenerator maintGen;

    private void Start()
    {
        npcMan = this;
    }

    /// <summary>
    /// A positive amount spawns that many and re-collects every tagged police NPC; any other amount
    /// removes the oldest one and throws if the list is empty.
    /// </summary>
    public static void SpawnPolice(int amt)
    {
        if (amt > 0)
        {
            npcMan.policeGen.totalToSpawn = amt;
            npcMan.policeGen.ManualGeneration();
            // The list is cleared and refilled from the tag, so it holds every tagged object in
            // the scene, older ones included, and the order comes from FindGameObjectsWithTag.
            currentPoliceNPC.Clear();
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("NPC_Police"))
            {
                currentPoliceNPC.Add(item);
            }
        }
        else
        {
            Destroy(currentPoliceNPC[0]);
            currentPoliceNPC.RemoveAt(0);
        }
    }

    public static void SpawnMaintainence(int amt)
    {
        // Works like SpawnPolice: a positive amount spawns and rebuilds the list, while zero or
        // less destroys the first entry and throws if the list is empty.
        if (amt > 0)
        {
            npcMan.maintGen.totalToSpawn = amt;
            npcMan.maintGen.ManualGeneration();
            currentMaintNPC.Clear();
            foreach (GameObject item in GameObject.FindGameObjectsWithTag("NPC_Maintainence"))
            {
                currentMaintNPC.Add(item);
            }
        }
        else
        {
            Destroy(currentMaintNPC[0]);
            currentMaintNPC.RemoveAt(0);
        }
    }

    public static void SendMaintainenanceWorker(StageInformation stageinfo)
    {
        // Only the first worker whose doingMaintainence is false is sent, to the stage's
        // repairMainManPosition. If all are busy, the request is dropped.
        foreach (GameObject item in currentMaintNPC)
        {
            if (!item.GetComponent<NPCWander>().doingMaintainence)
            {
                item.GetComponent<NPCWander>().DoMaintainenceToStage(stageinfo.repairMainManPosition);
                break;
            }
        }
    }

    public static void SendPoliceman(Vector3 pos, UnityEngine.AI.NavMeshAgent agt)
    {
        // The first police NPC whose doingPolicework is false gets the position and the NPC's
        // agent. The break makes sure only one is sent, and if all are busy nobody goes.
        for (int i = 0; i < currentPoliceNPC.Count; i++)
        {
            if (!currentPoliceNPC[i].GetComponent<NPCWander>().doingPolicework)
            {
                currentPoliceNPC[i].GetComponent<NPCWander>().DoPoliceWork(pos, agt);
                break;
            }
        }
    }
}
