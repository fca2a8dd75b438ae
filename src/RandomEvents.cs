using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PopulationEngine;

//deals with the preset random events that happen during playtime
public class RandomEvents : MonoBehaviour
{
    public static List<NPCMotor> curNPCs = new List<NPCMotor>();
    public string[] randomEventTitles;
    public static RandomEvents randScript = null;
    int chosenIndex = 0;

    public GameObject needSecurityText;
    public Button SendHelpBtn;

    public GameObject needMtnText;
    public Button SendMtnBtn;

    //ui
    public Text alertText;
    public GameObject alertObj;
    public AudioSource alertSrc;
    public AudioClip alertClip;
    public HintManager hintMan;

    void Start () 
	{
        randScript = this;
    }

    public static void StartRandomEventCalling()
    {
        // Random.Range with int arguments excludes the upper bound, so the first event fires 25 to
        // 34 whole seconds after this call. randScript must already be set by Start before this
        // runs.
        randScript.Invoke("DoRandomEvents", Random.Range(25, 35));   //choose random amount from 25 to 34 seconds
    }

    public static void RemoveAllNPCs()
    {
        // Entries are hidden, then removed, so the next day's events pick only that day's visitors.
        for (int i = 0; i < curNPCs.Count; i++)
        {
            if (curNPCs[i] != null)
            {
                curNPCs[i].gameObject.SetActive(false);
            }
        }
        curNPCs.Clear();
    }

    public static void EndRandomEvents()
    {
        randScript.CancelInvoke();
    }

    //broken down
    public static void ShowStageAlert(StageInformation stageInfo)
    {
        randScript.alertSrc.PlayOneShot(randScript.alertClip);  //play sound
        // A new alert stops an earlier alert's pending close.
        randScript.StopAllCoroutines();

        randScript.alertText.text = stageInfo.stageName + " is broken down. Send maintanence!";
        randScript.hintMan.UpdateHint(stageInfo.stageName + " is broken down. Send maintanence!");
        // With no maintenance staff, no button is offered. The "need maintenance" text shows
        // instead and the alert closes itself after five seconds.
        if (NPCManager.currentMaintNPC.Count > 0)
        {
            randScript.SendHelpBtn.gameObject.SetActive(false);
            randScript.SendMtnBtn.gameObject.SetActive(true);
        }
        else
        {
            randScript.SendHelpBtn.gameObject.SetActive(false);
            randScript.SendMtnBtn.gameObject.SetActive(false);

            randScript.needSecurityText.SetActive(false);
            randScript.needMtnText.SetActive(true);

            randScript.StartCoroutine(randScript.CloseEventInFive());
        }

		// The earlier stage's listener is removed, so one click repairs only this stage.
		randScript.SendMtnBtn.onClick.RemoveAllListeners();
		randScript.SendMtnBtn.onClick.AddListener(stageInfo.RepairStage);

        randScript.alertObj.SetActive(true);
    }

    /// <summary>
    /// Each run schedules the next one 90 to 189 seconds later, but only when a target exists.
    /// Otherwise the chain stops, and StartRandomEventCalling must be called again to restart it.
    /// </summary>
    void DoRandomEvents()
    {
        //set the new time
        float newRandEventTime = Random.Range(90, 190); //choose random amount from 90 to 189 seconds

        //decide what happens

        bool hasAvailNPC = false;
        // NPCs still entering or riding (agent off) are skipped when checking for availability,
        // and PickRandomNPC skips them too.
        foreach (var npc in curNPCs)
        {
            if(!npc.entering && npc.agent.enabled)
                hasAvailNPC = true;
        }

        if (curNPCs.Count > 0 && hasAvailNPC)   //only if there are characters to target
        {
            //set the text
            int curRandomTitle = Random.Range(0, randomEventTitles.Length);  //pick from the array

            StopAllCoroutines();    //an earlier alert's pending close must not close this one
            NPCMotor chosenNPC = PickRandomNPC();   //grab random character
            // The chosen NPC is stopped before its problem is shown so it stays in place while the
            // alert is open.
            chosenNPC.agent.isStopped = true;

            chosenNPC.GetComponent<CharacterEmotion>().ShowProblem(randomEventTitles[curRandomTitle], SendHelpBtn);

            alertText.text = randomEventTitles[curRandomTitle];
            hintMan.UpdateHint(randomEventTitles[curRandomTitle]);
            //decide what buttons to show
            if (NPCManager.currentPoliceNPC.Count > 0)   //communicate with it
            {
                SendMtnBtn.gameObject.SetActive(false);
                SendHelpBtn.gameObject.SetActive(true);
            }
            else
            {
                SendHelpBtn.gameObject.SetActive(false);
                SendMtnBtn.gameObject.SetActive(false);

                needMtnText.gameObject.SetActive(false);
                needSecurityText.SetActive(true);
                StartCoroutine(CloseEventInFive());
            }

            alertSrc.PlayOneShot(alertClip);
            alertObj.SetActive(true);   //show the event popup

            Invoke("DoRandomEvents", newRandEventTime);
        }
        else    //cancel the invoke because no characters are here
        {
            CancelInvoke();
        }
    }

    IEnumerator CloseEventInFive()
    {
        yield return new WaitForSeconds(5.0f);

        // A newer alert stops this wait, so RemoveAlert only clears the alert that started it.
        RemoveAlert();
    }

    public static void RemoveAlert()
    {
        randScript.alertText.text = string.Empty;

        randScript.SendMtnBtn.gameObject.SetActive(false);
        randScript.SendHelpBtn.gameObject.SetActive(false);

        randScript.needSecurityText.SetActive(false);
        randScript.needMtnText.SetActive(false);

        randScript.alertObj.SetActive(false);
    }

    NPCMotor PickRandomNPC()
    {
        // NPCs still entering and riders (agent off) are not picked. This must only be called when
        // someone is available.
        List<NPCMotor> free = curNPCs.FindAll(npc => !npc.entering && npc.agent.enabled);
        chosenIndex = Random.Range(0, free.Count);
        return free[chosenIndex];
    }
}
