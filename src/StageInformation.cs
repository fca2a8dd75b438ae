/*
 * Runs one festival stage: a twelve-slot schedule for hours 12 to 23, the band, lights and music
 * for the current slot, the visitors sent to watch, and a health value that wears down while a
 * band plays until the stage breaks. UpdateBandPlaying reads the hour from DayNightCycle, then
 * sends visitors and starts the band for a filled slot or stops play for an empty one.
 * isNextBandSame, set by CompareCurrentEvent, lets one band play on across consecutive slots
 * without restarting. A broken stage refuses bands and visitors until RepairStage restores it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageInformation : MonoBehaviour
{
    public GameObject[] mFireworks;

    public GameObject bandObject;

    public GameObject[] lightObjects;

    /// <summary>
    /// Runs from 1 down to 0; it drops 0.01 per second while a band plays, so a full stage breaks
    /// after about 100 seconds of play.
    /// </summary>
    public float mStageHealth = 1f;

    public Transform AreasToGoTo;

    /// <summary>
    /// True while a band plays; this is what makes Update wear the stage down.
    /// </summary>
    public bool stageBreakingDown = false;

    private bool stageNeedsRepaired;

    public GameObject stageRepairMarker;

    public Transform repairMainManPosition;

    [SerializeField]
    private bool stageBroken = false;

    /// <summary>
    /// Indexed by slot 0 to 11, slot n covering hour 12 + n; eventBandNumber holds each slot's band
    /// and an empty eventTimeStrings entry marks the slot as free.
    /// </summary>
    public int[] eventBandNumber = new int[12];

    public string[] eventTimeStrings = new string[12];

    public string stageName;

    [Header("Music")]
    public AudioSource audSrc;

    public FestivalManager festMan;

    /// <summary>
    /// curEvtNum and nextEvtNum are the current and following slot, set by UpdateBandPlaying and
    /// read by CompareCurrentEvent.
    /// </summary>
    [SerializeField]
    private int curEvtNum;
    [SerializeField]
    private int nextEvtNum;

    /// <summary>
    /// True when the next slot has the same band, so on the next hour the running band and music
    /// are neither stopped nor restarted.
    /// </summary>
    [SerializeField]
    private bool isNextBandSame;

    /// <summary>
    /// Visitors registered through AddMotorToList; SendAttendeesToStage and StopBandPlay act only
    /// on these.
    /// </summary>
    public List<PopulationEngine.NPCMotor> curNPCmotors = new List<PopulationEngine.NPCMotor>();

    private void Start()
    {
        // SetBandToPlay's music lookup goes through this FestivalManager, found on the object
        // tagged Manager.
        festMan = GameObject.FindGameObjectWithTag("Manager").GetComponent<FestivalManager>();
    }

    public void AddMotorToList(PopulationEngine.NPCMotor mot)
    {
        curNPCmotors.Add(mot);
    }

    /// <summary>
    /// Set by SetBandToPlay and cleared by StopBandPlay; while it is set, stopping releases
    /// visitors and each hour reruns the next-band check.
    /// </summary>
    bool startedBand = false;

    //this method sets up the band to play
    public void SetBandToPlay(int timeSlot)
    {
        // A broken stage ignores the request entirely.
        if (!stageBroken)
        {
            startedBand = true;
            // Runs before the music starts, using the slot numbers UpdateBandPlaying has just set.
            CompareCurrentEvent();

            for (int i = 0; i < lightObjects.Length; i++)
            {
                lightObjects[i].GetComponent<LeadLight>().following = true;
                lightObjects[i].SetActive(true);
            }

            bandObject.SetActive(true);
            // Starting a band also starts wear on the stage.
            stageBreakingDown = true;

            //lets also add the music to play at the same time
            int bandNumber = eventBandNumber[timeSlot];
            // Only band numbers up to 10 get music; e.g. band 4 plays festMan.musicSounds[4],
            // while a higher number shows the band and lights with no clip started.
            if (bandNumber <= 10)
            {
                audSrc.clip = festMan.musicSounds[bandNumber];
                audSrc.Play();
            }

        }
      
    }

    public void StopBandPlay()
    {
        // Lights, music and band always stop, even when none had started, which is how empty and
        // morning hours reset the stage.
        for (int i = 0; i < lightObjects.Length; i++)
        {
            lightObjects[i].GetComponent<LeadLight>().following = false;
            lightObjects[i].SetActive(false);
        }

        // Only a stage with a band playing sends the visitors already at an event wandering;
        // those still walking are left alone.
        if (startedBand && curNPCmotors.Count > 0)
        {
            for (int i = 0; i < curNPCmotors.Count; i++)
            {
                if (curNPCmotors[i].atEvent)
                {
                    curNPCmotors[i].GetComponent<NPCWaypoint>().ResetRandom();
                }
            }
        }

        audSrc.Stop();
        bandObject.SetActive(false);
        stageBreakingDown = false;
        startedBand = false;
    }

    /// <summary>
    /// Acts only when NPCManager.currentMaintNPC is not empty; health, marker and alert are
    /// restored at once, before a worker is sent.
    /// </summary>
    public void RepairStage()
    {
        if (NPCManager.currentMaintNPC.Count > 0)
        {
            stageRepairMarker.SetActive(false);
            mStageHealth = 1f;
            stageBroken = false;
            RandomEvents.RemoveAlert();

            NPCManager.SendMaintainenanceWorker(this);
        }
    }

    private void Update()
    {
        // Wear applies only while a band plays on a working stage.
        if (stageBreakingDown && !stageBroken)
        {
            mStageHealth -= Time.deltaTime * 0.01f;

            if (mStageHealth <= 0 && !stageBroken) //break it!
            {
                stageBroken = true;
                stageRepairMarker.SetActive(true);
                stageBreakingDown = false;
                mStageHealth = 0f;

                // The award call is guarded by AwardManager.gaveFirstStageBreakdown.
                if (!AwardManager.gaveFirstStageBreakdown)
                {
                    AwardManager.GiveAward("FirstStageBreakdown");
                }

                RandomEvents.ShowStageAlert(this);
                //alert player that a stage is breaking!!
                StopBandPlay();
                // Cleared after StopBandPlay so the next scheduled hour starts its band from
                // scratch.
                isNextBandSame = false;
            }
        }
    }

    //this method sends people (neighborhood) to the stage if its not broken when they call it
    public void SendAttendeesToStage()
    {
        // Visitors already at an event, leaving or gone from the festival, or walking to it are
        // skipped.
        if (!stageBroken)
        {
            //loop through list to send them all        
            for (int i = 0; i < curNPCmotors.Count; i++)
            {
                //if on your way to a concert, dont interrupt
                if (!curNPCmotors[i].atEvent && !curNPCmotors[i].leftFestival && curNPCmotors[i].gameObject.activeInHierarchy)
                {
                    if (!curNPCmotors[i].walkingToFestival)
                    {
                        curNPCmotors[i].AlertNPCToStage(AreasToGoTo);                                             
                    }                   
                }
            } 
        }      
    }

    //this sends people to stage and plays music
    public void UpdateBandPlaying()
    {
        // Last hour's music stops unless the same band carries on; band and lights are left to the
        // branches below.
        if (audSrc.isPlaying)
        {
            if (!isNextBandSame)
            {
                audSrc.Stop();
            }           
        }

        // Hour 12 calls SetBandToPlay(0) without checking isNextBandSame, unlike the later hours.
        if (DayNightCycle.currentHourActual == 12)
        {
            // Slot numbers are set first so CompareCurrentEvent inside SetBandToPlay compares the
            // right pair of slots.
            curEvtNum = 0; nextEvtNum = 1;

            if (eventTimeStrings[0] != string.Empty)
            {
                SendAttendeesToStage();
                SetBandToPlay(0);
            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }               
            }
        }
        else if (DayNightCycle.currentHourActual == 13)
        {
            // Hours 13 to 22 share one pattern: slot is hour minus 12 and next is slot plus 1;
            // visitors are sent whenever the slot is filled, but the band starts only if it is not
            // a carry-over. E.g. with band 3 in slots 1 and 2, hour 14 finds isNextBandSame true
            // and lets slot 1's band and music play on.
            curEvtNum = 1; nextEvtNum = 2;
            if (eventTimeStrings[1] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(1);
                }
            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }
                   
            }
        }
        else if (DayNightCycle.currentHourActual == 14)
        {
            curEvtNum = 2; nextEvtNum = 3;

            if (eventTimeStrings[2] != string.Empty)
            {
                
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(2);
                }

            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }                   
            }
        }
        else if (DayNightCycle.currentHourActual == 15)
        {
            curEvtNum = 3; nextEvtNum = 4;
            if (eventTimeStrings[3] != string.Empty)
            {
               
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(3);
                }
            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }
                   
            }
        }
        else if (DayNightCycle.currentHourActual == 16)
        {
            curEvtNum = 4; nextEvtNum = 5;
            if (eventTimeStrings[4] != string.Empty)
            {
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(4);
                }
            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }
                   
            }
        }
        else if (DayNightCycle.currentHourActual == 17)
        {
            curEvtNum = 5; nextEvtNum = 6;
            if (eventTimeStrings[5] != string.Empty)
            {
               
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(5);
                }
            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }
                   
            }
        }
        else if (DayNightCycle.currentHourActual == 18)
        {
            curEvtNum = 6; nextEvtNum = 7;
            if (eventTimeStrings[6] != string.Empty)
            {               
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(6);
                }

            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }
                   
            }
        }
        else if (DayNightCycle.currentHourActual == 19)
        {
            curEvtNum = 7; nextEvtNum = 8;
            if (eventTimeStrings[7] != string.Empty)
            {
              
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(7);
                }

            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }
                   
            }
        }
        else if (DayNightCycle.currentHourActual == 20)
        {
            curEvtNum = 8; nextEvtNum = 9;
            if (eventTimeStrings[8] != string.Empty)
            {
                
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(8);
                }

            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }                  
            }
        }
        else if (DayNightCycle.currentHourActual == 21)
        {
            curEvtNum = 9; nextEvtNum = 10;
            if (eventTimeStrings[9] != string.Empty)
            {
               
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(9);
                }

            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }                
            }
        }
        else if (DayNightCycle.currentHourActual == 22)
        {
            curEvtNum = 10; nextEvtNum = 11;
            if (eventTimeStrings[10] != string.Empty)
            {
                
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(10);
                }

            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }                  
            }
        }
        else if (DayNightCycle.currentHourActual == 23)
        {
            // Slot 11 is the last, so next also points at 11 and CompareCurrentEvent never reports
            // a carry-over from here.
            curEvtNum = 11; nextEvtNum = 11;
            if (eventTimeStrings[11] != string.Empty)
            {
                
                SendAttendeesToStage();
                if (!isNextBandSame)
                {
                    SetBandToPlay(11);
                }

            }
            else
            {
                if (!isNextBandSame)
                {
                    StopBandPlay();
                }
                   
            }
        }
        else if (DayNightCycle.currentHourActual >= 0 && DayNightCycle.currentHourActual < 12)
        {
            // Hours 0 to 11 always stop the stage.
            StopBandPlay();
        }

        // A band that carries on into this hour decides again whether it also plays the next one.
        if (startedBand)
        {
            CompareCurrentEvent();
        }
    }

    /// <summary>
    /// Sets isNextBandSame to false when the next slot is empty or the current slot is 11,
    /// otherwise to whether both slots hold the same band number; e.g. bands 2 and 2 give true, 2
    /// and 5 give false.
    /// </summary>
    private void CompareCurrentEvent()
    {
        if (eventTimeStrings[nextEvtNum] == string.Empty)
        {
            isNextBandSame = false;
        }
        else if (curEvtNum == 11)
        {
            isNextBandSame = false;
        }
        else
        {
            if (eventBandNumber[curEvtNum] == eventBandNumber[nextEvtNum])
            {
                isNextBandSame = true;
            }
            else
            {
                isNextBandSame = false;
            }
        }
    }
}
