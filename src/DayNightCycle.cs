/*
 * Runs the game clock each frame and drives what hangs on it: the sun's position, the clock text,
 * the streetlights, and hourly festival stage updates. Start sets the time scale, stores this
 * instance in the static mInst used by SetStages, SetMextFestivalDay and SetRegularTime,
 * configures WorldClock and places the sun. Those static helpers dereference mInst, so they need
 * Start to have run first. Update advances WorldClock, moves the sun, turns the 0–23 hour into a
 * 12-hour label, and acts once per hour through updatedCurrentStageTime and TriggeredForEndOfDay.
 * SetMextFestivalDay restarts the clock at 11:50 and may begin the festival five seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PopulationEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DayNightCycle : MonoBehaviour {

    //builds in time, can loop over realtime <24 hours
    public TimeStamp gameStart;
    public int secondsInADay;
    public Light sun; //dim sun 
    public bool realTime;
    [HideInInspector]
    public Vector3 offset;
    Vector3 center;



    public Text mTimeText;

    public Text mtimeText_Started;

    /// <summary>
    /// Set in Start. Every static method here reaches the component through it.
    /// </summary>
    public static DayNightCycle mInst;
    [SerializeField]
    private int currentHourVisual;
    /// <summary>
    /// The 0–23 hour, copied from WorldClock on every Update and static so other code can read it.
    /// </summary>
    public static int currentHourActual;
    [HideInInspector]
    public int radius = 500;
    string morningNoon = "AM";

    /// <summary>
    /// Filled only by SetStages with every StageInformation found in the scene. Stages added later
    /// are not picked up until SetStages runs again.
    /// </summary>
    public List<StageInformation> curStages = new List<StageInformation>();

    /// <summary>
    /// Index i marks hour 12 + i as handled, covering hours 12 to 23; SetStages and
    /// the day's end (FestivalManager.AddDayToFestival) clear it.
    /// </summary>
    public bool[] updatedCurrentStageTime = new bool[12];

    public Image timeImg;
    public Sprite pauseSprite;
    public Sprite playSprite;

    public FestivalManager festManager;
    /// <summary>
    /// Makes the end-of-day report happen on the first frame of hour 0 only, not on every frame of
    /// that hour. SetMextFestivalDay clears it.
    /// </summary>
    bool TriggeredForEndOfDay;
    
    [Header("FX")]
    public GameObject[] streetlights;
    bool paused;
    public GameObject pauseMenu;


    void Start()
    {
        // Game time starts at 1.2 times real time.
        RegularTime();
        mInst = this;
        WorldClock.SetUp(realTime, secondsInADay, gameStart);
        center = transform.position;
        sun.transform.LookAt(center);
        // The sun takes the orbit point mirrored through center (plus offset).
        sun.transform.position = 2 * (center + offset) - UpdatePosition();

    }
    /// <summary>
    /// Clears all twelve hourly flags so the next pass through hours 12–23 notifies the stages
    /// again, then rebuilds the stage list from scratch.
    /// </summary>
    public static void SetStages()
    {
        for (int i = 0; i < mInst.updatedCurrentStageTime.Length; i++)
        {
            mInst.updatedCurrentStageTime[i] = false;
        }
        mInst.curStages.Clear();
        StageInformation[] stages = FindObjectsOfType<StageInformation>();
        for (int i = 0; i < stages.Length; i++)
        {
            mInst.curStages.Add(stages[i]);
        }
    }
    public static void SetMextFestivalDay()
    {
        // Restarts the clock with realTime off and 1500 seconds per day, starting at 11:50, so
        // hour 12 comes soon after.
        WorldClock.SetUp(false, 1500, new TimeStamp(11, 50, 0));
        // Readers see hour 11 until the next Update copies the hour from the clock.
        currentHourActual = 11;
        mInst.TriggeredForEndOfDay = false;
        SetRegularTime();
        // WaitForSeconds counts scaled time. At the 1.2 scale set just before, five seconds pass
        // in about 4.2 real seconds. While paused at scale 0 the wait does not advance.
        mInst.StartCoroutine(mInst.WaitToStartFestival());
        
    }
    IEnumerator WaitToStartFestival()
    {
        yield return new WaitForSeconds(5);
        // Begins the festival only if FestivalManager reports that its wait period has started and
        // waitedFestivalDay is still false.
        if(FestivalManager.startedWaitPeriodForFestival && !FestivalManager.waitedFestivalDay)
        {
            FestivalManager.BeginFestival();
        }
    }
    public static void SetRegularTime()
    {
        mInst.RegularTime();
    }
    public void LoadMain() {
        SceneManager.LoadScene("Menu");
    }
    public void PauseUnPause() {
        // Pausing sets the time scale to 0. Unpausing goes through RegularTime, so the speed
        // returns to 1.2, not 1.
        paused = !paused;
        pauseMenu.SetActive(paused);
        if (paused) {
            Time.timeScale = 0;
        } else {
            RegularTime();
        }
    }
    public void PauseTime() {
        // Unlike PauseUnPause, this leaves the paused flag and the pause menu unchanged.
        Time.timeScale = 0;
    }
    public void RegularTime() {
      
        Time.timeScale = 1.2f;
      
    }
    void Update()
    {
        // The clock is advanced before anything reads it, so the sun and the text use this frame's
        // time.
        WorldClock.Run();


        sun.transform.LookAt(center);
        // Example at noon with center and offset at zero: the orbit point is (0, -500, 0), so the
        // sun sits at (0, 500, 0), overhead.
        sun.transform.position = 2 * (center + offset) - UpdatePosition();

        currentHourActual = WorldClock.CurrentTime.hour;
        //update time ui

        if(currentHourActual >= 12)
        {
            // Hours 12–23 are pm and hours 0–11 are am.
            morningNoon = "pm";
        }
        else
        {
            morningNoon = "am";
        }
        if (currentHourActual == 0)
        {
            if (FestivalManager.StartedFestival && !TriggeredForEndOfDay)
            {
                // Set before the call so that later frames in hour 0 skip it. Outside a festival
                // nothing is reported, and the flag stays as it was.
                TriggeredForEndOfDay = true;
                FestivalManager.AddDayToFestival();
            }
            currentHourVisual = 12;
        }
        else if (currentHourActual == 1)
        {
            currentHourVisual = 1;
        }
        else if (currentHourActual == 2)
        {
            currentHourVisual = 2;
        }
        else if (currentHourActual == 3)
        {
            currentHourVisual = 3;
        }
        else if (currentHourActual == 4)
        {
            currentHourVisual = 4;
        }
        else if (currentHourActual == 5)
        {
            currentHourVisual = 5;
        }
        else if (currentHourActual == 6)
        {
            // The lights are switched off only while the first one is still on, so the loop runs
            // on one frame each morning.
            if (streetlights[0].activeSelf)
            {
                foreach (GameObject _light in streetlights)
                {
                    _light.SetActive(false);
                }
            }
            currentHourVisual = 6;
        }
        else if (currentHourActual == 7)
        {
            currentHourVisual = 7;
        }
        else if (currentHourActual == 8)
        {
            currentHourVisual = 8;
        }
        else if (currentHourActual == 9)
        {
            currentHourVisual = 9;
        }
        else if (currentHourActual == 10)
        {
            currentHourVisual = 10;
        }
        else if (currentHourActual == 11)
        {
            currentHourVisual = 11;
        }
        else if (currentHourActual == 12)
        {
            // Hours 12 to 23 use index hour minus 12. The flag is set even when no festival is
            // running, so an hour that passes outside a festival is not handled again until the
            // flags are cleared.
            if (!updatedCurrentStageTime[0])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[0] = true;
            }
            // The award is requested on every frame of hour 12 until AwardManager sets
            // showedNeedMoreBands.
            if (!AwardManager.showedNeedMoreBands)
            {
                AwardManager.GiveAward("ScheduleMoreBands");
            }
            currentHourVisual = 12;
        }
        else if (currentHourActual == 13)
        {
            // Hour 13 maps to index 1, and so on up to index 11 for hour 23.
            if (!updatedCurrentStageTime[1])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[1] = true;
            }
            currentHourVisual = 1;
        }
        else if (currentHourActual == 14)
        {
            if (!updatedCurrentStageTime[2])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[2] = true;
            }
            currentHourVisual = 2;
        }
        else if (currentHourActual == 15)
        {
            if (!updatedCurrentStageTime[3])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[3] = true;
            }
            currentHourVisual = 3;
        }
        else if (currentHourActual == 16)
        {
            if (!updatedCurrentStageTime[4])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[4] = true;
            }
            currentHourVisual = 4;
        }
        else if (currentHourActual == 17)
        {
            if (!updatedCurrentStageTime[5])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[5] = true;
            }
            currentHourVisual = 5;
        }
        else if (currentHourActual == 18)
        {
            if (!updatedCurrentStageTime[6])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[6] = true;
            }
            currentHourVisual = 6;
        }
        else if (currentHourActual == 19)
        {
            if (!updatedCurrentStageTime[7])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[7] = true;
            }
            currentHourVisual = 7;
        }
        else if (currentHourActual == 20)
        {
            if (!updatedCurrentStageTime[8])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[8] = true;
            }
            currentHourVisual = 8;
        }
        else if (currentHourActual == 21)
        {
            if (!updatedCurrentStageTime[9])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[9] = true;
            }
            // Same first-light check as the morning switch-off, so the lights are switched on,
            // once, at hour 21.
            if (!streetlights[0].activeSelf)
            {
                foreach (GameObject _light in streetlights)
                {
                    _light.SetActive(true);
                }
            }
            currentHourVisual = 9;
        }
        else if (currentHourActual == 22)
        {
            if (!updatedCurrentStageTime[10])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[10] = true;
            }
            currentHourVisual = 10;
        }
        else if (currentHourActual == 23)
        {
            if (!updatedCurrentStageTime[11])
            {
                if (FestivalManager.StartedFestival)
                {
                    for (int i = 0; i < curStages.Count; i++)
                    {
                        curStages[i].UpdateBandPlaying();
                    }

                }
                updatedCurrentStageTime[11] = true;
            }
            currentHourVisual = 11;
        }

        // Example: hour 15 and minute 7 become "3:07 pm". The minute is always padded to two
        // digits.
        mTimeText.text = currentHourVisual.ToString() + ":" + WorldClock.CurrentTime.minute.ToString("00") + " " + morningNoon;
        // The second text field gets the same string.
        mtimeText_Started.text = currentHourVisual.ToString() + ":" + WorldClock.CurrentTime.minute.ToString("00") + " " + morningNoon;


    }
    Vector3 UpdatePosition()
    {
        Vector3 position;
        // One full turn per 86400 clock seconds, fixed here whatever secondsInADay is. Example:
        // 21600 seconds (6:00) gives 90 degrees.
        float degrees = (360 / 86400f) * WorldClock.CurrentTimeInSeconds;
        float upZ = center.z + radius * Mathf.Sin(degrees * Mathf.Deg2Rad);
        // At 0 degrees the point is straight above center, at 90 it is radius along +Z, and at 180
        // it is straight below. The caller then mirrors it through center.
        float upY = center.y + radius * Mathf.Cos(degrees * Mathf.Deg2Rad);
        // x stays at center.x, so the orbit lies in the YZ plane through center.
        position = new Vector3(center.x, upY, upZ) + offset;
        return position;
    }

    /// <summary>
    /// Static, so it is shared by all instances and keeps its contents when a scene reloads.
    /// </summary>
    public static List<NPCMotor> npcScripts = new List<NPCMotor>();


}
