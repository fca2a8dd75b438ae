/*
 * Tracks three advertising budgets (social, infomercial and street team), each moved by UI buttons
 * in steps of 1000 between 0 and 100000. Every change refreshes the labels and then rechecks the
 * income multiplier, which is the budget total divided by 10000. The multiplier is set only when
 * that total fits the player's cash; otherwise a warning shows and the listed buttons lock. During
 * the in-game tutorial, the first time all three budgets equal tutVal the tutorial advances
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;     // required to use Scene Management.

public class MarketingManager : MonoBehaviour
{
    /// <summary>
    /// Worked example: budgets of 10000, 5000 and 5000 give 20000 / 10000 = 2.
    /// </summary>
    public static float Global_AdvertisementMultiplier = 0;
    [Header("Social Media")]
    public Text socialTextAmt;
    [Header("Infomercials")]
    public Text teleTextAmt;
    [Header("Street Team")]
    public Text streetTextAmt;

    /// <summary>
    /// These are static, so the budgets outlive any one instance; LoadMarketing rebuilds the
    /// multiplier from them.
    /// </summary>
    public static float socialVal, teleVal, streetVal;
    bool movedSocial, movedTele, movedStreet;
    bool updatedTutorial;
    public float tutVal = 1000;

    public GameObject tooMuchAdvCost;
    public UnityEngine.UI.Button[] buttonsToDisable;

    public GameObject youArentAt1000;
    public GameObject advWindow;
    public GameObject manWindow;



    public void LoadMarketing()
    {
        // Unlike UpdateAdvMultiplier, this sets the multiplier without checking cash.
        Global_AdvertisementMultiplier = (socialVal + teleVal + streetVal) / 10000;
        UpdateValues();
    }

    //Social
    public void IncreaseSocial()
    {
        // The tutorial flag only records that the player touched this budget; the step and clamp
        // are the same in all six handlers.
        socialVal += 1000;
        if (socialVal >= 100000)
        {
            socialVal = 100000;
        }
        if (FestivalManager.isInGameTutorial)
        {
            movedSocial = true;
        }

        UpdateValues();
    }

    public void DecreaseSocial()
    {
        socialVal -= 1000;
        if (socialVal <= 0)
        {
            socialVal = 0;
        }
        if (FestivalManager.isInGameTutorial)
        {
            movedSocial = true;
        }

        UpdateValues();
    }
    //End Social

    //Street
    public void IncreaseStreet()
    {
        streetVal += 1000;
        if (streetVal >= 100000)
        {
            streetVal = 100000;
        }
        if (FestivalManager.isInGameTutorial)
        {
            movedStreet = true;
        }

        UpdateValues();
    }

    public void DecreaseStreet()
    {
        streetVal -= 1000;
        if (streetVal <= 0)
        {
            streetVal = 0;
        }

        if (FestivalManager.isInGameTutorial)
        {
            movedStreet = true;
        }

        UpdateValues();
    }
    //End Street

    //Tele
    public void IncreaseTele()
    {
        teleVal += 1000;
        if (teleVal >= 100000)
        {
            teleVal = 100000;
        }

        if (FestivalManager.isInGameTutorial)
        {
            movedTele = true;
        }

        UpdateValues();
    }

    public void DecreaseTele()
    {
        teleVal -= 1000;
        if (teleVal <= 0)
        {
            teleVal = 0;
        }

        if (FestivalManager.isInGameTutorial)
        {
            movedTele = true;
        }

        UpdateValues();
    }
    //End Tele

    void UpdateValues()
    {
        socialTextAmt.text = "$ " + socialVal.ToString("n0");
        teleTextAmt.text = "$ " + teleVal.ToString("n0");
        streetTextAmt.text = "$ " + streetVal.ToString("n0");

        UpdateAdvMultiplier();
    }

    public void UpdateAdvMultiplier()
    {
        //Update The Multiplier Float to multiply with Income
        if (FestivalManager.isInGameTutorial && !updatedTutorial)
        {
            // Only exact equality counts, so with tutVal at 1000 each budget must sit at exactly
            // one step. Once updatedTutorial is set, later calls go to the cost check instead.
            if(socialVal == tutVal && teleVal == tutVal && streetVal == tutVal)
            {
                GameTutorial tut = GameObject.Find("Tutorial").GetComponent<GameTutorial>();
                tut.SelectNextStage();
                updatedTutorial = true;
            }
        }
        else if(advWindow.activeSelf && manWindow.activeSelf)
        {
            // The cost check runs only while both the advertising and management windows are open.
            // The float total is rounded so it can be compared with the integer cash.
            int val = Mathf.RoundToInt(socialVal + teleVal + streetVal);
            if (val <= PlayerManager.mCurrentCash)
            {
                foreach (Button btn in buttonsToDisable)
                {
                    btn.interactable = true;
                }
                Global_AdvertisementMultiplier = (socialVal + teleVal + streetVal) / 10000;
            }
            else
            {
                // When over budget, the previous multiplier stays in place and the buttons stay
                // disabled until a later call finds an affordable total.
                tooMuchAdvCost.SetActive(true);
                foreach (Button btn in buttonsToDisable)
                {
                    btn.interactable = false;
                }
            }
        }
    }
}
