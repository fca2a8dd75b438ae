/*
 * Keeps the tile and expansion state of the play area. On start it copies each tile's properties
 * into the save manager's tile data and then loads saved game data. BuyExpansion charges a fixed
 * 250000, marks the chosen expansion as bought, saves, and calls CheckExpansions, or shows a
 * not-enough-money panel. CheckExpansions updates three expansions from boughtExpansions, then
 * passes the three flags to FestivalManager.CheckDestinations.
 */
using Newtonsoft.Json;
using PopulationEngine;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridTiles : MonoBehaviour
{
    public GameObject[,] grid;

    public GameObject gridTile;

    private int curNum;

    public SaveManager saveScript;

    public List<TileProperty> tilePropScripts = new List<TileProperty>();

    public List<GameObject> tileObjects = new List<GameObject>();

    public bool[] boughtExpansions;

    public GameObject[] constructionObjects;

    public Button[] expansionButtons;

    public GameObject needMoreMoney;

    public GameObject[] exp1;

    public GameObject[] exp2;

    public GameObject[] exp3;

    private void Start()
    {
        for (int i = 0; i < tilePropScripts.Count; i++)
        {
            // Entry i of tilePropScripts is written to slot i of tileDat.tileProps, so both must
            // use the same order and tileProps needs at least as many slots.
            saveScript.tileDat.tileProps[i] = tilePropScripts[i].properties;
        }
        SaveManager.LoadGameData();
    }

    public void BuyExpansion(int expansion)
    {
        // The comparison is >=, so a balance of exactly 250000 is enough and leaves 0.
        if (PlayerManager.mCurrentCash >= 250000)
        {
            PlayerManager.UpdateMoneyAmount(-250000);
            // The flag is set before SaveDataToDisk and CheckExpansions run, so both see this
            // purchase.
            boughtExpansions[expansion] = true;
            SaveManager.SaveDataToDisk();
            CheckExpansions();
        }
        else
        {
            needMoreMoney.SetActive(true);
        }
    }

    public void CheckExpansions()
    {
        // Expansion i pairs constructionObjects[i] and expansionButtons[i] with the group exp1,
        // exp2 or exp3. A bought expansion hides its construction object, disables its button and
        // activates its group. This method never deactivates a group.
        if (!boughtExpansions[0])
        {
            constructionObjects[0].SetActive(true);
            expansionButtons[0].interactable = true;
        }
        else
        {
            constructionObjects[0].SetActive(false);
            expansionButtons[0].interactable = false;
            foreach (GameObject unlocked in exp1)
            {
                unlocked.SetActive(true);
            }
        }
        if (!boughtExpansions[1])
        {
            constructionObjects[1].SetActive(true);
            expansionButtons[1].interactable = true;
        }
        else
        {
            constructionObjects[1].SetActive(false);
            expansionButtons[1].interactable = false;
            foreach (GameObject unlocked in exp2)
            {
                unlocked.SetActive(true);
            }
        }
        if (!boughtExpansions[2])
        {
            constructionObjects[2].SetActive(true);
            expansionButtons[2].interactable = true;
        }
        else
        {
            constructionObjects[2].SetActive(false);
            expansionButtons[2].interactable = false;
            foreach (GameObject unlocked in exp3)
            {
                unlocked.SetActive(true);
            }
        }
        FestivalManager.CheckDestinations(boughtExpansions[0], boughtExpansions[1], boughtExpansions[2]);
    }
}
