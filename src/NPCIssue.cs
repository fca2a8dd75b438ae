/*
 * Handles a call for help: hides the alert, calls RandomEvents.RemoveAlert, and sends police to
 * this NPC.
 */
using UnityEngine;
using UnityEngine.AI;

public class NPCIssue : MonoBehaviour
{
    public GameObject exclamationAlert;

    public NavMeshAgent agent;

    public CharacterEmotion charEmotion;

    public void SendHelpToNPC()
    {
        exclamationAlert.SetActive(false);
        RandomEvents.RemoveAlert();
        // With no police, the alert is still cleared but nobody is sent.
        if (NPCManager.currentPoliceNPC.Count > 0)
        {
            NPCManager.SendPoliceman(transform.position, agent);
        }
    }
}
