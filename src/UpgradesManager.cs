/*
 * Sells the five stage types: BuyAStage checks cash and ownership, hands the chosen stage field
 * with its price and name to the FestivalManager, opens the stage edit window, and marks the stage
 * bought in the static stagesBought array and on its button. UpdatePurchasedStages redraws the
 * buttons from that array through the static instance set in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradesManager : MonoBehaviour
{
    public static UpgradesManager upMan;

    public Button[] stageButtons;
    public GameObject[] boughtImages;

    public string[] stageNames;

    public static int curType;

    /// <summary>
    /// Static, so ownership is shared by all instances and kept across scene loads; indices 0 to 4
    /// match the stage fields chosen in BuyAStage.
    /// </summary>
    public static bool[] stagesBought = new bool[5] {false, false, false, false, false};
    public static bool movingStage = false;

    public int[] stagePrices;

    [Header("UI Stuff")]
    public Text[] stagePriceTexts;
    public GameObject notEnoughMoney;

    public FestivalManager mFestManager;

    public PlayerManager mPlayManager;

    public TimelineCoordinator timeCoord;

    void Start()
    {
        upMan = this;
        // With the n0 format a price of 25000 shows as "Price: $25,000" under an English culture;
        // stagePriceTexts needs at least as many entries as stagePrices.
        for (int i = 0; i < stagePrices.Length; i++)
        {
            stagePriceTexts[i].text = "Price: $" + stagePrices[i].ToString("n0");
        }
    }


    public void UpdatePurchasedStages()
    {
        for (int i = 0; i < stagesBought.Length; i++)
        {
            if (stagesBought[i] == true)
            {
                stagesBought[i] = true;
                upMan.stageButtons[i].interactable = false;
                upMan.boughtImages[i].SetActive(true);
            }
            else
            {
                stagesBought[i] = false;
                upMan.stageButtons[i].interactable = true;
                upMan.boughtImages[i].SetActive(false);
            }
        }
    }

    public void BuyAStage(int stageNumber)
    {
        curType = stageNumber;
        // Cash is not deducted in this method; the price is passed on to SetStage.
        if (PlayerManager.mCurrentCash >= stagePrices[stageNumber] && !stagesBought[stageNumber])
        {
            if (curType == 0)
            {
                mFestManager.SetStage(mFestManager.stage_BigTop, stagePrices[stageNumber], stageNames[stageNumber]);
            }
            else if (curType == 1)
            {
                mFestManager.SetStage(mFestManager.stage_Funhouse, stagePrices[stageNumber], stageNames[stageNumber]);
            }  
            else if (curType == 2)
            {
                mFestManager.SetStage(mFestManager.stage_Large, stagePrices[stageNumber], stageNames[stageNumber]);
            }
            else if (curType == 3)
            {
                mFestManager.SetStage(mFestManager.stage_Large_alt, stagePrices[stageNumber], stageNames[stageNumber]);
            }
            else if (curType == 4)
            {
                mFestManager.SetStage(mFestManager.stage_Funhouse_Alt, stagePrices[stageNumber], stageNames[stageNumber]);
            }

            movingStage = true;
            mFestManager.StageEditWindow();

            stagesBought[stageNumber] = true;
            stageButtons[stageNumber].interactable = false;
            boughtImages[stageNumber].SetActive(true);

            timeCoord.UpdateStages();
        }
        else
        {
            // Either failure, already owning the stage or lacking cash, shows the same
            // notEnoughMoney panel.
            movingStage = false;
            notEnoughMoney.SetActive(true);
        }

    }
}
