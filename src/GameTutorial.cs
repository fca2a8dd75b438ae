/*
 * Runs a step-by-step tutorial as a numbered stage counter: each stage shows one object from
 * tutorialObjects and leaves open only the buttons, arrows and tabs that stage needs, greying or
 * locking the rest. Stages advance through SelectNextStage, which this script wires as an onClick
 * listener on chosen buttons, which other components call directly, and which Update calls when a
 * polled condition is met (talent bought, shows placed on the big-top stage). While it runs, the
 * static FestivalManager.isInGameTutorial flag is set and camera rotation is off; stage 29 lifts
 * every restriction, saves that the tutorial was done and hides the tutorial after a timed outro.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTutorial : MonoBehaviour
{
    /// <summary>
    /// Index into tutorialObjects of the stage now shown, from 0 to 29; UpdateCurrentTutorialStage
    /// needs a non-null entry at each value reached.
    /// </summary>
    public int currentTutorialStage;
    public TimelineCoordinator timeCoord;
    public GameObject[] tutorialObjects;
    public Button[] buttons;
    public Button[] bottomButtons;

    [Header("Talent")]
    public Button[] talentButtons;
    public Image[] talentImages;
    public Text[] talentTexts;
    public Image StagesButtonImage;
    public Image MiscButtonImage;
    public Image ConcessionButtonImage;
    public Image comedianButtonImage;
    public GameObject stageMarker;
    public GameObject vendMarker;
    public GameObject parkingMarker;
    public Button[] ConstructTabs;
    public Button[] stageTimes;
    public Button[] miscItems;
    public Button[] manageItems;
    public Button[] concessionItems;
    public FestivalManager festMan;
    public Button[] stageButtons;
    public PlayerManager playerScript;
    public Image[] allTabs;
    public Button hireButton;
    public Image advertImage;
    public Image staffImage;
    public Image ticketsImage;
    public GameObject final_Part;
    public Button anybodyKilla;
    public Button bigHoodoo;
    public Button selectBtnTalSet;
    public Button selectBtnCancel;
    public GameObject pend_slot_arrow;
    public GameObject pend_slot2_arrow;
    public GameObject[] Arrows;
    public Text[] bottomBtnTexts;
    public Color tabOnCol;
    public Color tabOffCol;
    public Button startFestBtn;

    /// <summary>
    /// Set at stage 11; Update then waits for slot 1 of bigTopStage to hold a show.
    /// </summary>
    private bool waitingFor4StageShow;
    /// <summary>
    /// Taken from festMan at stage 9; the Update checks on stage slots do nothing until it is set.
    /// </summary>
    private StageInformation bigTopStage;

    [Header("Other Misc")]
    [SerializeField] private bool waitingForHoodooPlace;
    /// <summary>
    /// Set at stage 2; Update then waits until talent 0 and talent 1 are both bought.
    /// </summary>
    private bool waitingForFirstHirees;
    public Button[] advBtns;
    public Button[] empHireBtns;



    /// <summary>
    /// Starts at stage 0 with bottom buttons and concession items locked and camera rotation off;
    /// the coroutine then moves to stage 1 after five seconds.
    /// </summary>
    void Start()
    {
        currentTutorialStage = 0;
        UpdateCurrentTutorialStage();
        DisableAllBottom();
        foreach (Button itm in concessionItems)
        {
            itm.interactable = false;
        }
        BE.MobileRTSCam.TurnRotateFunctions(false);
        StartCoroutine("WaitForTutorialStage");
    }

    /// <summary>
    /// Hides every stage object, skipping null slots, then shows only the current one, so the
    /// current slot must be in range and assigned.
    /// </summary>
    private void UpdateCurrentTutorialStage()
    {
        foreach (GameObject stage in tutorialObjects)
        {
            if (stage)
            {
                stage.SetActive(false);
            }
        }
        tutorialObjects[currentTutorialStage].SetActive(true);
    }

    /// <summary>
    /// Raises the static tutorial flag that Update and FoodVendorPrices test, then after a
    /// five-second pause moves to stage 1, wires buttons[0] to advance, and highlights bottom
    /// button 2 and arrow 9.
    /// </summary>
    private IEnumerator WaitForTutorialStage()
    {
        FestivalManager.isInGameTutorial = true;
        selectBtnCancel.interactable = false;
        yield return new WaitForSeconds(5f);
        currentTutorialStage++;
        if (currentTutorialStage == 1)
        {
            buttons[0].onClick.AddListener(SelectNextStage);
            DisableBottomTexts(2);
            DisableBottom(2);
            DisableTutArrows(9);
        }
        UpdateCurrentTutorialStage();
    }

    /// <summary>
    /// Advances one stage, shows its object, then applies that stage's setup. Listeners added with
    /// AddListener stay attached until removed, so they build up across stages until stage 29
    /// clears them. Several stages add no trigger of their own and are advanced by a listener wired
    /// earlier, by Update, or by outside calls such as the one in FoodVendorPrices.
    /// </summary>
    public void SelectNextStage()
    {
        currentTutorialStage++;
        UpdateCurrentTutorialStage();

        // Greys and locks all talent except entries 0 and 1, then lets Update wait for both to be
        // bought before moving to stage 3.
        if (currentTutorialStage == 2)
        {
            DisableAllTutArrows();

            foreach (Button tal in talentButtons) { tal.interactable = false; }
            foreach (Image talI in talentImages) { talI.color = Color.grey; }
            foreach (Text talT in talentTexts) { talT.color = Color.grey; }

            talentButtons[0].interactable = true;
            talentImages[0].color = Color.white;
            talentTexts[0].color = Color.white;

            talentButtons[1].interactable = true;
            talentImages[1].color = Color.white;
            talentTexts[1].color = Color.white;

            waitingForFirstHirees = true;
        }
        else if (currentTutorialStage == 3)
        {
            buttons[4].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 4)
        {
            buttons[5].onClick.AddListener(SelectNextStage);
            DisableBottom(0);
            DisableBottomTexts(0);
        }
        else if (currentTutorialStage == 5)
        {
            // Only bottom button 11 and arrow 2 stay active, and every stage button is locked
            // until stage 6 reopens stageButtons[0].
            DisableTutArrows(2);
            buttons[6].onClick.AddListener(SelectNextStage);
            DisableBottom(11);
            StagesButtonImage.color = Color.white;
            foreach (Button bt in stageButtons)
            {
                bt.interactable = false;
            }
        }
        else if (currentTutorialStage == 6)
        {
            DisableAllTutArrows();
            stageButtons[0].interactable = true;
            stageMarker.SetActive(true);
            buttons[7].onClick.AddListener(SelectNextStage);
            DisableAllBottom();
        }
        else if (currentTutorialStage == 7)
        {
            buttons[8].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 8)
        {
            // buttons[10] stays locked from here until stage 18 re-enables it with a fresh
            // listener.
            stageMarker.SetActive(false);
            buttons[10].interactable = false;
            buttons[9].onClick.AddListener(SelectNextStage);
            DisableBottom(1);
            DisableBottomTexts(1);
            DisableTutArrows(8);

        }
        else if (currentTutorialStage == 9)
        {
            DisableAllTutArrows();
            // The big-top reference taken here is what Update polls at stages 11 and 12. Both the
            // stageTimes[0] click and the selectBtnTalSet click advance, so picking the slot and
            // then confirming the talent moves 9 to 10 to 11.
            bigTopStage = festMan.stageInfo_BigTop;

            anybodyKilla.interactable = true;
            bigHoodoo.interactable = false;

            pend_slot_arrow.SetActive(true);
            stageTimes[0].onClick.AddListener(SelectNextStage);
            selectBtnTalSet.onClick.AddListener(SelectNextStage);

            DisableStageTime(0);
        }
        else if (currentTutorialStage == 10)
        {
            // Drops the slot-0 listener so choosing that slot again cannot advance, and locks
            // every time slot.
            stageTimes[0].onClick.RemoveAllListeners();
            foreach (Button tmTn in stageTimes)
            {
                tmTn.interactable = false;
            }
        }
        else if (currentTutorialStage == 11)
        {
            pend_slot_arrow.SetActive(false);
            foreach (Button tmTn in stageTimes)
            {
                tmTn.interactable = false;
            }
            stageTimes[1].interactable = true;
            waitingFor4StageShow = true;
            // The confirm button no longer advances; stage 12 comes from Update once slot 1 is
            // filled.
            selectBtnTalSet.onClick.RemoveAllListeners();
        }
        else if (currentTutorialStage == 12)
        {
            foreach (Button tmTn in stageTimes)
            {
                tmTn.interactable = false;
            }
            // Only slots 7, 8 and 9 are open and only bigHoodoo is selectable; Update advances
            // once all three slots hold a show.
            stageTimes[7].interactable = true;
            stageTimes[8].interactable = true;
            stageTimes[9].interactable = true;
            waitingForHoodooPlace = true;
            bigHoodoo.interactable = true;
            anybodyKilla.interactable = false;
            selectBtnTalSet.onClick.RemoveAllListeners();
        }
        else if (currentTutorialStage == 13)
        {
            // Stages 13, 15 and 17 each open one manage item (0, then 1, then 3) whose click
            // advances; the stage after each locks it again and clears the arrows.
            buttons[10].interactable = false;
            foreach (Button mng in manageItems) { mng.interactable = false; }
            manageItems[0].interactable = true;
            manageItems[0].onClick.AddListener(SelectNextStage);
            advertImage.color = Color.white;
            DisableTutArrows(3);
        }
        else if (currentTutorialStage == 14)
        {
            DisableAllTutArrows();
            manageItems[0].interactable = false;
        }
        else if (currentTutorialStage == 15)
        {
            foreach (Button mng in manageItems) { mng.interactable = false; }
            // Advertising buttons stay locked from here until stage 29.
            foreach (Button adv in advBtns) { adv.interactable = false; }
            manageItems[1].interactable = true;
            manageItems[1].onClick.AddListener(SelectNextStage);
            staffImage.color = Color.white;
            DisableTutArrows(4);
        }
        else if (currentTutorialStage == 16)
        {
            DisableAllTutArrows();
            manageItems[1].interactable = false;
        }
        else if (currentTutorialStage == 17)
        {
            // Hiring buttons stay locked from here until stage 29.
            foreach (Button btn in empHireBtns) { btn.interactable = false; }
            foreach (Button mng in manageItems) { mng.interactable = false; }
            manageItems[3].interactable = true;
            manageItems[3].onClick.AddListener(SelectNextStage);
            ticketsImage.color = Color.white;
            DisableTutArrows(6);
        }
        else if (currentTutorialStage == 18)
        {
            DisableAllTutArrows();
            manageItems[3].interactable = false;
            buttons[10].interactable = true;
            // Clearing first leaves buttons[10] with only this advancing listener.
            buttons[10].onClick.RemoveAllListeners();
            buttons[10].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 19)
        {
            DisableBottom(0);
            DisableBottomTexts(0);
            // Also has festMan close its parking popup.
            festMan.CloseParkingPopup();
        }
        else if (currentTutorialStage == 20)
        {
            foreach (Button itm in concessionItems)
            {
                itm.interactable = false;
            }
            concessionItems[0].interactable = true;
            // concessionItems[0] is the only open concession; its existing listeners are cleared
            // so that a click only advances the tutorial.
            concessionItems[0].onClick.RemoveAllListeners();
            concessionItems[0].onClick.AddListener(SelectNextStage);
        }
        else if (currentTutorialStage == 21)
        {
            vendMarker.SetActive(true);
        }
        else if (currentTutorialStage == 22)
        {
            DisableAllBottom();
            vendMarker.SetActive(false);
            // Stage 22 has no trigger here; FoodVendorPrices advances it when a price reaches 6,
            // while the start-festival button is kept locked here and by Update.
            festMan.windowOpen = false;
            startFestBtn.interactable = false;

        }
        else if (currentTutorialStage == 23)
        {
            // Strips the listeners from buttons[5], buttons[12] and every bottom button, so none
            // of them advances the tutorial any more.
            buttons[5].onClick.RemoveAllListeners();
            buttons[12].onClick.RemoveAllListeners();
            foreach (Button itm in concessionItems)
            {
                itm.interactable = false;
            }
            // Only concession 4 stays open.
            concessionItems[4].interactable = true;

            foreach (Button bot in bottomButtons)
            {
                if (bot)
                {
                    bot.onClick.RemoveAllListeners();
                }

            }

            DisableBottomTexts(0);
            DisableBottom(0);

            startFestBtn.interactable = false;

        }
        else if (currentTutorialStage == 24)
        {
            DisableAllBottom();
            startFestBtn.interactable = false;

        }
        else if (currentTutorialStage == 25)
        {
            DisableAllTutArrows();
            DisableBottom(0);
            DisableBottomTexts(0);
            // Stages 25 and 27 narrow the build menu to ConstructTabs[0] plus one misc item (5,
            // then 6) whose click advances; the stage after each clears the arrows.
            DisableMiscItems(5);
            DisableConstructTabs(0);
            miscItems[5].onClick.AddListener(SelectNextStage);
            ConstructTabs[0].GetComponent<Image>().color = Color.white;

            foreach (Button itm in concessionItems)
            {
                itm.interactable = false;
            }
            startFestBtn.interactable = false;

        }
        else if (currentTutorialStage == 26)
        {
            DisableAllTutArrows();
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 27)
        {
            DisableBottom(0);
            DisableBottomTexts(0);
            DisableMiscItems(6);
            DisableConstructTabs(0);
            miscItems[6].onClick.AddListener(SelectNextStage);
            ConstructTabs[0].GetComponent<Image>().color = Color.white;

            foreach (Button itm in concessionItems)
            {
                itm.interactable = false;
            }
            startFestBtn.interactable = false;

        }
        else if (currentTutorialStage == 28)
        {
            DisableAllTutArrows();
            startFestBtn.interactable = false;
        }
        else if (currentTutorialStage == 29)
        {
            // Ends the tutorial: clears the static flag, has timeCoord update stages, records
            // didTutorial and saves to disk, then re-enables every locked list and removes the
            // listeners from the buttons this script wired, so clicks stop advancing stages.
            FestivalManager.isInGameTutorial = false;
            timeCoord.UpdateStages();
            SaveManager.didTutorial = true;
            SaveManager.SaveDataToDisk();
            foreach (Button bot in bottomButtons) { if (bot) { bot.interactable = true; } }
            foreach (Button itm in concessionItems) { itm.interactable = true; }
            foreach (Button stg in stageButtons) { stg.interactable = true; }
            foreach (Button itm in miscItems) { if (itm) { itm.interactable = true; } }
            foreach (Button mng in manageItems) { mng.interactable = true; }
            foreach (Image img in allTabs) { if (img) { img.color = Color.white; } }

            for (int i = 0; i < manageItems.Length; ++i)
            {
                manageItems[i].onClick.RemoveAllListeners();
            }
            for (int i = 0; i < buttons.Length; ++i)
            {
                if (buttons[i])
                {
                    buttons[i].onClick.RemoveAllListeners();
                }
            }
            for (int i = 0; i < miscItems.Length; ++i)
            {
                if (miscItems[i])
                {
                    miscItems[i].onClick.RemoveAllListeners();
                }

            }
            for (int i = 0; i < concessionItems.Length; ++i)
            {
                concessionItems[i].onClick.RemoveAllListeners();
            }
            for (int i = 0; i < talentButtons.Length; ++i)
            {
                talentButtons[i].onClick.RemoveAllListeners();
            }
            hireButton.onClick.RemoveAllListeners();

            anybodyKilla.interactable = true;
            bigHoodoo.interactable = true;

            EnableAllTalentExceptTwo();
            BE.MobileRTSCam.TurnRotateFunctions(true);
            selectBtnCancel.interactable = true;
            startFestBtn.interactable = true;

            foreach (Button btn in advBtns) { btn.interactable = true; }
            foreach (Button btn in empHireBtns) { btn.interactable = true; }

            // Started by its method name as a string, so renaming FinishTutorial must also change
            // this string.
            StartCoroutine("FinishTutorial");
        }
    }

    /// <summary>
    /// Five seconds after the end, hides every stage object, waits 0.75 seconds, shows final_Part
    /// for three seconds, then deactivates this object, which also stops its Update.
    /// </summary>
    private IEnumerator FinishTutorial()
    {
        yield return new WaitForSeconds(5f);
        foreach (GameObject stage in tutorialObjects)
        {
            stage.SetActive(false);
        }
        yield return new WaitForSeconds(0.75f);
        final_Part.SetActive(true);
        yield return new WaitForSeconds(3f);
        final_Part.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Locks every non-null bottom button, then unlocks the one at btnToEnable; that slot must be
    /// assigned.
    /// </summary>
    public void DisableBottom(int btnToEnable)
    {
        foreach (Button bot in bottomButtons)
        {
            if (bot)
            {
                bot.interactable = false;
            }
        }
        bottomButtons[btnToEnable].interactable = true;
    }

    /// <summary>
    /// Locks every bottom button and colours every bottom label tabOffCol, but sets every talent
    /// button interactable.
    /// </summary>
    public void DisableAllBottom()
    {
        foreach (Button bot in bottomButtons)
        {
            if (bot)
            {
                bot.interactable = false;
            }
        }
        foreach (Button tal in talentButtons)
        {
            if (tal)
            {
                tal.interactable = true;
            }
        }
        foreach (Text txt in bottomBtnTexts)
        {
            if (txt)
            {
                txt.color = tabOffCol;
            }
        }
    }

    /// <summary>
    /// Greys and locks all talent entries, then restores the one at btnToEnable, which must be a
    /// valid index in all three talent arrays.
    /// </summary>
    public void DisableTalentButtons(int btnToEnable)
    {
        foreach (Button tal in talentButtons)
        {
            tal.interactable = false;
        }
        foreach (Image talI in talentImages)
        {
            talI.color = Color.grey;
        }
        foreach (Text talT in talentTexts)
        {
            talT.color = Color.grey;
        }

        talentButtons[btnToEnable].interactable = true;
        talentImages[btnToEnable].color = Color.white;
        talentTexts[btnToEnable].color = Color.white;
    }

    public void DisableAllTalent()
    {
        foreach (Button tal in talentButtons)
        {
            tal.interactable = false;
        }
        foreach (Image talI in talentImages)
        {
            talI.color = Color.grey;
        }
        foreach (Text talT in talentTexts)
        {
            talT.color = Color.grey;
        }
    }
    /// <summary>
    /// Leaves every talent entry enabled and white; entries 0 and 1 are then set to that same state
    /// again.
    /// </summary>
    public void EnableAllTalentExceptTwo()
    {
        foreach (Button tal in talentButtons) { tal.interactable = true; }
        foreach (Image talI in talentImages) { talI.color = Color.white; }
        foreach (Text talT in talentTexts) { talT.color = Color.white; }

        talentButtons[0].interactable = true;
        talentImages[0].color = Color.white;
        talentTexts[0].color = Color.white;

        talentButtons[1].interactable = true;
        talentImages[1].color = Color.white;
        talentTexts[1].color = Color.white;
    }

    public void DisableStageTime(int timeEnable)
    {
        foreach (Button btn in stageTimes)
        {
            btn.interactable = false;
        }

        stageTimes[timeEnable].interactable = true;
    }

    /// <summary>
    /// Opens every time slot except 0 and 1.
    /// </summary>
    public void EnableStageTime()
    {
        foreach (Button btn in stageTimes)
        {
            btn.interactable = true;
        }
        stageTimes[0].interactable = false;
        stageTimes[1].interactable = false;
    }

    public void DisableMiscItems(int itemEnable)
    {
        foreach (Button btn in miscItems)
        {
            if (btn)
            {
                btn.interactable = false;
            }
        }
        miscItems[itemEnable].interactable = true;
    }

    public void DisableConstructTabs(int itemEnable)
    {
        foreach (Button btn in ConstructTabs)
        {
            btn.interactable = false;
        }
        ConstructTabs[itemEnable].interactable = true;
    }

    /// <summary>
    /// Colours every bottom label tabOffCol and the one at txt tabOnCol; every entry in
    /// bottomBtnTexts must be assigned.
    /// </summary>
    public void DisableBottomTexts(int txt)
    {
        foreach (Text bot in bottomBtnTexts)
        {
            bot.color = tabOffCol;
        }
        bottomBtnTexts[txt].color = tabOnCol;
    }

    /// <summary>
    /// Shows only the arrow at itemEnable; null entries are skipped while hiding the others.
    /// </summary>
    public void DisableTutArrows(int itemEnable)
    {
        foreach (GameObject btn in Arrows)
        {
            if (btn)
            {
                btn.SetActive(false);
            }
        }
        Arrows[itemEnable].SetActive(true);
    }

    public void DisableAllTutArrows()
    {
        foreach (GameObject btn in Arrows)
        {
            if (btn)
            {
                btn.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each frame, keeps startFestBtn locked while the tutorial flag is set, then checks the three
    /// waiting flags; each flag is cleared right after its SelectNextStage call, so every check
    /// advances the tutorial once.
    /// </summary>
    void Update()
    {
        if (FestivalManager.isInGameTutorial)
        {
            if (startFestBtn.IsInteractable())
            {
                startFestBtn.interactable = false;
            }
        }


        if (waitingFor4StageShow && bigTopStage)
        {
            // A non-empty time string marks that slot as holding a show; for example, filling slot
            // 1 at stage 11 moves the tutorial to stage 12.
            if (bigTopStage.eventTimeStrings[1] != string.Empty)
            {
                SelectNextStage();
                waitingFor4StageShow = false;
            }
        }

        if (waitingForFirstHirees)
        {
            if (timeCoord.talentBought[0] && timeCoord.talentBought[1])
            {
                SelectNextStage();
                waitingForFirstHirees = false;
            }
        }

        if (waitingForHoodooPlace && bigTopStage)
        {
            if (bigTopStage.eventTimeStrings[7] != string.Empty &&
                bigTopStage.eventTimeStrings[8] != string.Empty &&
                bigTopStage.eventTimeStrings[9] != string.Empty)
            {
                SelectNextStage();
                waitingForHoodooPlace = false;
            }
        }
    }
}
