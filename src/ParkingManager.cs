/*
 * Manages the parking upgrade level, shared statically as curParkingLevel from 0 to 2, by
 * activating the matching level GameObject and updating the level and price labels. UpgradeLot
 * charges the next level's price, raises the level, clears the full flags and has the lot
 * recompute its fill against the new capacity. DoParkingLots counts lots and sizes the total
 * spaces.
 */
using UnityEngine;

using UnityEngine.UI;

public class ParkingManager : MonoBehaviour
{
    public static int amountofparkinglots = 0;
    public int amountofSpaces;

    public Transform entrancePoint;
    public Transform entrancePoint2;

    public ParkingLot lot;

    /// <summary>
    /// Static, so ParkingLot reads it to choose its capacity.
    /// </summary>
    public static int curParkingLevel = 0;

    public GameObject[] parkingLotLevels;

    public Text upgradeText;
    public Text curLevelText;

    public int[] upgradeAmts;

    public void StartParkingLotLevels()
    {
        foreach (GameObject go in parkingLotLevels)
        {
            go.SetActive(false);
        }

        // parkingLotLevels needs one entry per level, indices 0 to 2.
        parkingLotLevels[curParkingLevel].SetActive(true);

        // The label shows level + 1. At max level it shows the upgrade price of level 2, below max
        // the next level's price. upgradeAmts needs at least 3 entries.
        if (curParkingLevel >= 2)
        {
            curParkingLevel = 2;
            curLevelText.text = "Level: " + (curParkingLevel + 1).ToString();
            upgradeText.text = "Upgrade " + upgradeAmts[curParkingLevel].ToString("n0");
        }
        else
        {
            curLevelText.text = "Level: " + (curParkingLevel + 1).ToString();
            upgradeText.text = "Upgrade " + upgradeAmts[curParkingLevel + 1].ToString("n0");
        }
    }

    public void UpgradeLot()
    {
        // The price is the next level's entry, so from level 0 the cost is upgradeAmts[1]. At
        // level 2 the guard blocks any further upgrade.
        if(curParkingLevel < 2 && PlayerManager.mCurrentCash >= upgradeAmts[curParkingLevel + 1])
        {

            PlayerManager.UpdateMoneyAmount(-upgradeAmts[curParkingLevel + 1]);

            curParkingLevel++;

            

            if (curParkingLevel >= 2)
            {
                curParkingLevel = 2;
                curLevelText.text = "Level: " + (curParkingLevel + 1).ToString();
                upgradeText.text = "Upgrade " + upgradeAmts[curParkingLevel].ToString("n0");
            }
            else
            {
                curLevelText.text = "Level: " + (curParkingLevel + 1).ToString();
                upgradeText.text = "Upgrade " + upgradeAmts[curParkingLevel + 1].ToString("n0");
            }


            foreach (GameObject go in parkingLotLevels)
            {
                go.SetActive(false);
            }

            parkingLotLevels[curParkingLevel].SetActive(true);

            // The flags are cleared before SetLotDensity runs, which can set lotFull again at
            // once, without the hint, if the new capacity is already filled.
            ParkingLot.lotFull = false;
            lot.showedLotFull = false;
            lot.SetLotDensity();
        }
    }

    public void UpdateLotsForFestivalStart()
    {
        DoParkingLots();
    }

    public void DoParkingLots()
    {
        amountofparkinglots++;

        // Each call adds one lot at 26 spaces; after three calls amountofSpaces is 78.
        amountofSpaces = amountofparkinglots * 26;
    }

    

    
}
