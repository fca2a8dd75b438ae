/*
 * Runs a rewarded-video loop through Unity Monetization. Once Monetization initializes, a
 * coroutine keeps offering a popup: first the bus popup, then the triple popup, each for 30
 * seconds, after a 180-second wait. ShowAd pauses that cycle, remembers which reward was asked
 * for, and plays the placement. HandleShowResult grants the reward only when the view finishes,
 * then restarts the cycle. The double and triple rewards each start a 180-second countdown, which
 * Update draws into the timer text and which other scripts can check through the static flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;

public class AdvertisementManager : MonoBehaviour
{
    [Header("Timer")]
    public float time;
    public Text timerText;
    /// <summary>
    /// Static so any script can see whether the double boost is running. Update clears it when time
    /// reaches 0.
    /// </summary>
    public static bool isInDouble = false;
    public static bool isInTriple;

    public GameObject popupDouble;
    public GameObject popupBus;
    public GameObject popupTriple;

    private string adType;
    public BonusBus busScript;

    /// <summary>
    /// Picks which popup DoBusStuff shows next: true for the bus popup, false for the triple popup.
    /// It is flipped after every 30-second window.
    /// </summary>
    private bool onBusThing;

    public string placementId = "rewardedVideo";
    string gameID = "YOUR_GAME_ID";
    void Start()
    {
        if (Monetization.isSupported)
        {
            Monetization.Initialize(gameID, true);
            // The popup cycle is only started here when Monetization is supported.
            StartCoroutine("DoBusStuff");
        }


        // This is set after StartCoroutine, but the coroutine first checks the flag 180 seconds
        // later, so the first popup offered is the bus one.
        onBusThing = true;
    }

    /// <summary>
    /// Each run waits 180 s, shows one popup for 30 s, hides both popups, flips onBusThing and
    /// starts a new run of itself, so one full cycle takes 210 s.
    /// </summary>
    IEnumerator DoBusStuff()
    {
        yield return new WaitForSeconds(180);

        if (onBusThing)
        {
            if (!FestivalManager.isInGameTutorial)
            {
                popupBus.SetActive(true);
            }
        }
        else
        {
            if (!FestivalManager.isInGameTutorial)
            {
                popupTriple.SetActive(true);
            }
        }

        yield return new WaitForSeconds(30);

        onBusThing = !onBusThing;

        // Both popups are hidden whichever one was shown, so an open popup closes when its window
        // ends.
        popupBus.SetActive(false);
        popupTriple.SetActive(false);

        StartCoroutine("DoBusStuff");
    }

    public void ShowAd(string t)
    {
        // Stops the popup cycle while the ad plays. HandleShowResult starts it again from the full
        // 180-second wait.
        StopAllCoroutines();

        // Kept because the finish callback only receives the result; HandleShowResult compares it
        // with "bus", "triple" and "double".
        adType = t;

        ShowAdCallbacks options = new ShowAdCallbacks();
        options.finishCallback = HandleShowResult; 

        // The "as" cast yields null when the placement is not ready or not a
        // ShowAdPlacementContent; that counts as a failed ad, so the popup cycle restarts.
        ShowAdPlacementContent ad = Monetization.GetPlacementContent(placementId) as ShowAdPlacementContent;

        if (ad != null)
        {
            ad.Show(options);
        }
        else
        {
            HandleShowResult(ShowResult.Failed);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        // Only a Finished result grants anything. A Finished result with any other adType grants
        // nothing.
        if (result == ShowResult.Finished)
        {
            if(adType == "bus")
            {

                busScript.DoBus();
            }
            else if(adType == "triple")
            {
                // A second reward while one is running resets time to 180 rather than adding to
                // it.
                time = 180;
                isInTriple = true;
                popupDouble.SetActive(true);
            }
            else if(adType == "double")
            {
                time = 180;
                isInDouble = true;
                popupDouble.SetActive(true);
            }
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("The player skipped the video - DO NOT REWARD!");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }

        // Runs for every result, including the Failed result that ShowAd passes when no placement
        // is available, so the popup cycle always resumes.
        StartCoroutine("DoBusStuff");
    }

    /// <summary>
    /// If both flags are set, only the double timer counts down. Example: time 125.4 gives minute
    /// 2, seconds 5, shown as "02:05".
    /// </summary>
    void Update()
    {
        if (isInDouble)
        {
            time -= Time.deltaTime;

            float minute = Mathf.Floor(time / 60);
            float seconds = Mathf.Floor(time % 60);

            timerText.text = string.Format("{0:00}:{1:00}", minute, seconds);

            // This clamp overwrites the text in the same frame, so a slightly negative time never
            // reaches the screen.
            if (time <= 0)
            {
                time = 0;
                timerText.text = string.Format("0:00");
                popupDouble.SetActive(false);
                isInDouble = false;
            }
        }
        else if (isInTriple)
        {
            time -= Time.deltaTime;

            float minute = Mathf.Floor(time / 60);
            float seconds = Mathf.Floor(time % 60);

            timerText.text = string.Format("{0:00}:{1:00}", minute, seconds);

            if (time <= 0)
            {
                time = 0;
                timerText.text = string.Format("0:00");
                popupDouble.SetActive(false);
                isInTriple = false;
            }
        }
    }
}
