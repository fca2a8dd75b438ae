/*
 * Runs the festival scheduling and talent-hiring screens. Each of five stages keeps three arrays
 * indexed by time slot (label Text, slot Button, used flag), and UpdateStages repaints them from
 * those flags, UpgradesManager.stagesBought and the tutorial stage. Booking flows
 * SelectTilelineTile (stores the CurrentEventTime, opens the talent list), ChooseATalent (holds a
 * pending name, number and highlight), then ChooseSelectedTalent, which commits through
 * UpdateSelectedTimeSlot into FestivalManager's stage info. Hiring flows SelectATalent, which
 * checks cash, then HireATalent, both ending in UpdateTalentBought, which repaints and saves. The
 * static LoadStageStuff reaches the instance through timeCoordThis, so Awake must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimelineCoordinator : MonoBehaviour {

    public FestivalManager festMan;
    public PlayerManager playerMan;

    /// <summary>
    /// Sum of talentMultipliers over each distinct talent index 0 to 10 scheduled so far; static,
    /// so one value is shared by every instance, and nothing in this class resets it.
    /// </summary>
    public static float Global_BandMultiplier = 0;

    /// <summary>
    /// Slot picked by SelectTilelineTile; its currentStageNumber (1 to 5) and currentTimeNumber
    /// choose the stage and slot that UpdateSelectedTimeSlot writes into.
    /// </summary>
    public CurrentEventTime currentSelectedTimeSlot;
    public GameTutorial tut;

    //these lists reference the timeline slots visually, needs to change to be more data driven
    [Header ("BigTop")]
    public Text[] stage1Texts;
    /// <summary>
    /// For each stage the Texts, Images and TimeUsed arrays run in parallel by time slot;
    /// UpdateStages loops over the TimeUsed length and indexes the other two with it, so they must
    /// be at least as long.
    /// </summary>
    public Button[] stage1Images; //holds the button component AND the image to be faded
    /// <summary>
    /// True once a slot is booked; a true entry locks and tints its button and shows its label on
    /// the next UpdateStages.
    /// </summary>
    public bool[] stage1TimeUsed;
    [Header("Carousel")]
    public Text[] stage2Texts;
    public Button[] stage2Images; 
    public bool[] stage2TimeUsed;
    [Header("Pendulum")]
    public Text[] stage3Texts;
    public Button[] stage3Images;
    public bool[] stage3TimeUsed;
    [Header("Funhouse")]
    public Text[] stage4Texts;
    public Button[] stage4Images;
    public bool[] stage4TimeUsed;
    [Header("Comedy")]
    public Text[] stage5Texts;
    public Button[] stage5Images;
    public bool[] stage5TimeUsed;
    
    [Header("Buying Talent")]
    public bool[] talentBought;
    /// <summary>
    /// All talent arrays (talentBought, talentCost, the image, button and text arrays below,
    /// talentNameStrings, talentMultipliers, selectorTexts) share one index per talent;
    /// UpdateTalentBought loops over talentBought, so the widget arrays must be at least that long.
    /// </summary>
    public int[] talentCost;
    /// <summary>
    /// Set by SelectATalent even when cash is short; HireATalent acts on whatever index it holds.
    /// </summary>
    int selectedTalent;

    public GameObject notEnoughMoney;
    public Image[] talentBoughtImages;
    public Button [] talentBoughtButtons;

    public Button[] talentDealershipButtons;
    public Text[] talentDealer_NameText;

    public string[] talentNameStrings;

    public float[] talentMultipliers;

    public int[] talentNumber;
    public float debug_Band;
    public float debug_Comedian;
    

    /// <summary>
    /// Assigned in Awake so the static LoadStageStuff can reach the scene instance; null until
    /// then.
    /// </summary>
    public static TimelineCoordinator timeCoordThis;
    
    public UpgradesManager upManager;

    /// <summary>
    /// stageTitles[i] is black when UpgradesManager.stagesBought[i] is set and grey otherwise;
    /// indices 0 to 4 match stage1 to stage5.
    /// </summary>
    public Text[] stageTitles;
    public HireTalent hireScript;

    /// <summary>
    /// Running total of talentCost for each distinct talent scheduled; scheduledTalents keeps a
    /// talent booked into several slots from being counted twice.
    /// </summary>
    public static int totalBandCosts = 0;
    public bool[] scheduledTalents;

    /// <summary>
    /// Pending talent from ChooseATalent, committed by ChooseSelectedTalent; curHighlight is the
    /// visible highlight object and also marks that a pending choice exists.
    /// </summary>
    int talNum;
    string talName;
    GameObject curHighlight;
    public GameObject talScrollBox;
    public Text[] selectorTexts;

    public Color textCol;
    public Color textColGrey;
    /// <summary>
    /// Tint for booked slots; open slots use white at 0.075 alpha and slots on unbought stages
    /// white at 0.02.
    /// </summary>
    public Color timeSlotUsedCol;
    
	// Use this for initialization
	void Awake () {
        timeCoordThis = this;
        
	}

    /// <summary>
    /// Refreshes stage slots, then talent widgets; the second call also writes a save through
    /// UpdateTalentBought.
    /// </summary>
    public static void LoadStageStuff()
    {
        timeCoordThis.UpdateStages();
        
        timeCoordThis.UpdateTalentBought();
    }

    /// <summary>
    /// Rebuilds every title and slot purely from the bought-stage flags, slot flags and tutorial
    /// stage, so it can be called any number of times and always yields the same picture for the
    /// same state.
    /// </summary>
    public void UpdateStages()
    {
            // stagesBought must hold at least stageTitles.Length entries.
            for (int i = 0; i < stageTitles.Length; i++)
            {
                if (UpgradesManager.stagesBought[i])
                {
                    stageTitles[i].color = Color.black;
                }
                else
                {
                    stageTitles[i].color = Color.grey;
                }
            }

            // On a bought stage a slot is open exactly when unused, and its label shows only when
            // used; on an unbought stage every slot is faded to 0.02 alpha, locked and unlabelled.
            for (int i = 0; i < stage1TimeUsed.Length; i++)
            {
                if (UpgradesManager.stagesBought[0])
                {
                    if (stage1TimeUsed[i])
                    {
                        // A used slot cannot be booked again.
                        stage1Images[i].interactable = false;
                        stage1Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                    }
                    else
                    {
                        stage1Images[i].interactable = true;
                        stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                    }
                    stage1Texts[i].enabled = stage1TimeUsed[i];
                    // Tutorial locks override the normal state for BigTop only: at stage 9 just
                    // slot 1 can stay open, at stages 10 to 12 just slots 7, 8 and 9, each still
                    // locked if already booked. All other slots keep their tint but lose
                    // interactivity.
                    if (FestivalManager.isInGameTutorial)
                    {
                        if(tut.currentTutorialStage == 9)
                        {
                            if (i == 1)
                            {
                                if (i == 1 && stage1TimeUsed[1])
                                {
                                    stage1Images[i].interactable = false;
                                    stage1Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                                }
                                else
                                {
                                    stage1Images[i].interactable = true;
                                    stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                                }
                            }
                            if (i != 1)
                            {
                                stage1Images[i].interactable = false;
                            }
                        }
                        else if(tut.currentTutorialStage == 10 || tut.currentTutorialStage == 11 || tut.currentTutorialStage == 12)
                        {
                            if (i == 7)
                            {
                                if (i == 7 && stage1TimeUsed[7])
                                {
                                    stage1Images[i].interactable = false;
                                    stage1Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                                }
                                else
                                {
                                    stage1Images[i].interactable = true;
                                    stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                                }
                            }
                            if (i == 8)
                            {
                                if (i == 8 && stage1TimeUsed[8])
                                {
                                    stage1Images[i].interactable = false;
                                    stage1Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                                }
                                else
                                {
                                    stage1Images[i].interactable = true;
                                    stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                                }
                            }
                            if (i == 9)
                            {
                                if (i == 9 && stage1TimeUsed[9])
                                {
                                    stage1Images[i].interactable = false;
                                    stage1Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                                }
                                else
                                {
                                    stage1Images[i].interactable = true;
                                    stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                                }
                            }
                            if(i != 7 && i != 8 && i != 9)
                            {
                                stage1Images[i].interactable = false;
                            }
                        }
                    }
                }
                else
                {
                    stage1Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                    stage1Images[i].interactable = false;
                    stage1Texts[i].enabled = false;
                }
            }
            // Carousel, Pendulum, Funhouse and Comedy repeat the BigTop rule using stagesBought[1]
            // to stagesBought[4], with no tutorial overrides.
            for (int i = 0; i < stage2TimeUsed.Length; i++)
            {
                if (UpgradesManager.stagesBought[1])
                {
                    if (stage2TimeUsed[i])
                    {
                        stage2Images[i].interactable = false;
                        stage2Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                    }
                    else
                    {
                        stage2Images[i].interactable = true;
                        stage2Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                    }
                    stage2Texts[i].enabled = stage2TimeUsed[i];
                }
                else
                {
                    stage2Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                    stage2Images[i].interactable = false;
                    stage2Texts[i].enabled = false;
                }
            }
            for (int i = 0; i < stage3TimeUsed.Length; i++)
            {
                if (UpgradesManager.stagesBought[2])
                {
                    if (stage3TimeUsed[i])
                    {
                        stage3Images[i].interactable = false;
                        stage3Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                    }
                    else
                    {
                        stage3Images[i].interactable = true;
                        stage3Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                    }
                    stage3Texts[i].enabled = stage3TimeUsed[i];
                }
                else
                {
                    stage3Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                    stage3Images[i].interactable = false;
                    stage3Texts[i].enabled = false;
                }
            }
            for (int i = 0; i < stage4TimeUsed.Length; i++)
            {
                if (UpgradesManager.stagesBought[3])
                {
                    if (stage4TimeUsed[i])
                    {
                        stage4Images[i].interactable = false;
                        stage4Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                    }
                    else
                    {
                        stage4Images[i].interactable = true;
                        stage4Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                    }
                    stage4Texts[i].enabled = stage4TimeUsed[i];
                }
                else
                {
                    stage4Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                    stage4Images[i].interactable = false;
                    stage4Texts[i].enabled = false;
                }
            }

            for (int i = 0; i < stage5TimeUsed.Length; i++)
            {
                if (UpgradesManager.stagesBought[4])
                {
                    if (stage5TimeUsed[i])
                    {
                        stage5Images[i].interactable = false;
                        stage5Images[i].GetComponent<Image>().color = timeSlotUsedCol;
                    }
                    else
                    {
                        stage5Images[i].interactable = true;
                        stage5Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.075f);
                    }
                    stage5Texts[i].enabled = stage5TimeUsed[i];

                }
                else
                {
                    stage5Images[i].GetComponent<Image>().color = new Color(1, 1, 1, 0.02f);
                    stage5Images[i].interactable = false;
                    stage5Texts[i].enabled = false;
                }
            }
    }

    /// <summary>
    /// Books talent num into the selected slot under the label objname. The stage number is
    /// 1-based: currentStageNumber 3 with currentTimeNumber 4 writes "Band" and num into
    /// stageInfo_Pendulum at index 4 and marks stage3TimeUsed[4].
    /// </summary>
    public void UpdateSelectedTimeSlot(string objname, int num)
    {
        //first, grab which map I'm at, and which time slot I want to change to the band
        int stNum = currentSelectedTimeSlot.currentStageNumber;
        int stTimeNum = currentSelectedTimeSlot.currentTimeNumber; 
        int stTimeHourNum = currentSelectedTimeSlot.currentTimeHourNumber;

        // Cost and multiplier count once per talent: booking talent 2 into two slots adds
        // talentCost[2] and talentMultipliers[2] only on the first booking. Only talent indices 0
        // to 10 add to the multiplier.
        if (!scheduledTalents[num])
        {
            scheduledTalents[num] = true;
            totalBandCosts += talentCost[num];
            if (num <= 10)
            {
                Global_BandMultiplier += talentMultipliers[num];
                debug_Band = Global_BandMultiplier;
            }
        }
        // Set on every call, even when stNum is outside 1 to 5 and no slot is written.
        FestivalManager.hasBand = true;

        if (stNum == 1)
        {
            festMan.stageInfo_BigTop.eventTimeStrings[stTimeNum] = "Band";
            festMan.stageInfo_BigTop.eventBandNumber[stTimeNum] = num;
            stage1TimeUsed[stTimeNum] = true;
            stage1Texts[stTimeNum].text = objname;
            // Locks the booked button at once; the UpdateStages call at the end repaints it with
            // the used colour and shows its label.
            stage1Images[stTimeNum].interactable = false;


        }
        else if (stNum == 2)
        {
            festMan.stageInfo_Carousel.eventTimeStrings[stTimeNum] = "Band";
            festMan.stageInfo_Carousel.eventBandNumber[stTimeNum] = num;
            stage2TimeUsed[stTimeNum] = true;
            stage2Texts[stTimeNum].text = objname;
            stage2Images[stTimeNum].interactable = false;


        }
        else if (stNum == 3)
        {
            festMan.stageInfo_Pendulum.eventTimeStrings[stTimeNum] = "Band";
            festMan.stageInfo_Pendulum.eventBandNumber[stTimeNum] = num;
            stage3TimeUsed[stTimeNum] = true;
            stage3Texts[stTimeNum].text = objname;
            stage3Images[stTimeNum].interactable = false;


        }
        else if (stNum == 4)
        {
            festMan.stageInfo_Funhouse.eventTimeStrings[stTimeNum] = "Band";
            festMan.stageInfo_Funhouse.eventBandNumber[stTimeNum] = num;
            stage4TimeUsed[stTimeNum] = true;
            stage4Texts[stTimeNum].text = objname;
            stage4Images[stTimeNum].interactable = false;


        }
        else if (stNum == 5)
        {
            festMan.stageInfo_Comedy.eventTimeStrings[stTimeNum] = "Band";
            festMan.stageInfo_Comedy.eventBandNumber[stTimeNum] = num;
            stage5TimeUsed[stTimeNum] = true;
            stage5Texts[stTimeNum].text = objname;
            stage5Images[stTimeNum].interactable = false;
        }

        UpdateStages();
    }

    /// <summary>
    /// Records talentS, then shows the hire prompt when cash is at least the cost (cash 500 against
    /// cost 500 passes) or the not-enough-money panel otherwise; the selection is kept either way.
    /// </summary>
    public void SelectATalent(int talentS)
    {
        selectedTalent = talentS;
        if(PlayerManager.mCurrentCash >= talentCost[selectedTalent])
        {
            hireScript.ShowName(talentS, talentNameStrings[talentS]);
        }
        else
        {
            notEnoughMoney.SetActive(true);
        }
        
        UpdateTalentBought();

    }
    
    /// <summary>
    /// Marks selectedTalent bought, locks its shop button and passes its cost to
    /// playerMan.UpdateMoney with false, then repaints and saves. It acts on the index stored by
    /// SelectATalent, so that call must come first.
    /// </summary>
    public void HireATalent()
    {
        talentDealershipButtons[selectedTalent].interactable = false; //in the mean time I want to make it look like the button is disabled in the shop
        talentDealershipButtons[selectedTalent].GetComponent<Image>().color = Color.grey;
        talentBought[selectedTalent] = true;
        playerMan.UpdateMoney(talentCost[selectedTalent], false);
        UpdateTalentBought();

    }

    /// <summary>
    /// Bought talents get a white, clickable roster image and button, a grey dealer name, textCol
    /// selector text and a locked grey shop button; unbought talents get the reverse. Every call
    /// writes the save through SaveManager.SaveDataToDisk.
    /// </summary>
    void UpdateTalentBought()
    {
        for (int i = 0; i < talentBought.Length; i++)
        {
            if (talentBought[i])
            {
                talentBoughtImages[i].color = Color.white;
                talentBoughtImages[i].raycastTarget = true;
                talentBoughtButtons[i].interactable = true;
                talentDealer_NameText[i].color = Color.grey;
                selectorTexts[i].color = textCol;
                talentDealershipButtons[i].interactable = false;
                talentDealershipButtons[i].GetComponent<Image>().color = Color.grey;

                talentBought[i] = true;
            }
            else
            {
                talentBoughtImages[i].color = Color.grey;
                talentBoughtImages[i].raycastTarget = false;
                talentBoughtButtons[i].interactable = false;
                talentDealer_NameText[i].color = Color.white;
                talentDealershipButtons[i].interactable = true;
                talentDealershipButtons[i].GetComponent<Image>().color = Color.white;
                selectorTexts[i].color = textColGrey;

            }

        }

        SaveManager.SaveDataToDisk();

        // Runs after the repaint so that at tutorial stage 3 DisableAllTalent overrides the
        // buttons just enabled.
        if (FestivalManager.isInGameTutorial)
        {
            if (tut.currentTutorialStage == 3)
            {
                tut.DisableAllTalent();
            }
        }

        
    }

    /// <summary>
    /// Opens the talent list for eventTime and hides any earlier talent highlight, so
    /// ChooseSelectedTalent commits nothing until a talent is picked again for this slot.
    /// </summary>
    public void SelectTilelineTile(CurrentEventTime eventTime)
    {
        
        //reset the last timeline highlight
        if (curHighlight)
        {
            curHighlight.SetActive(false);
            curHighlight = null;
        }
        
        currentSelectedTimeSlot = eventTime;

        talScrollBox.SetActive(true);
    }

    /// <summary>
    /// Drops the selected slot, resets the pending name and number to empty and 0, and hides the
    /// list.
    /// </summary>
    public void CancelTimelineTile()
    {    
        currentSelectedTimeSlot = null;
        talName = string.Empty;
        talNum = 0;
        talScrollBox.SetActive(false);
    }


    /// <summary>
    /// Keeps one highlight at a time: the previous one is hidden before hlight is shown and stored
    /// with the pending nm and num.
    /// </summary>
    public void ChooseATalent(string nm, int num, GameObject hlight)
    {
        //reset the last timeline highlight
        if (curHighlight)
        {
            curHighlight.SetActive(false);
            curHighlight = null;
        }
        talName = nm;
        talNum = num;
        curHighlight = hlight;
        curHighlight.SetActive(true);
    }

    /// <summary>
    /// Commits the pending talName and talNum into the selected slot, only while a talent is
    /// highlighted; selecting a slot clears the highlight.
    /// </summary>
    public void ChooseSelectedTalent()
    {
        // The list closes whether or not a talent is pending.
        talScrollBox.SetActive(false);
        if (curHighlight)
        {
            UpdateSelectedTimeSlot(talName, talNum);
        }
    }
}
