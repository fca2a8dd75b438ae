using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Crowd-wide emotion state: caps visible bubbles and averages happiness into the satisfaction
/// slider.
/// </summary>
public class EmotionManager : MonoBehaviour {

    public List<CharacterEmotion> crowdEmotions = new List<CharacterEmotion>();
    public int curDebugAmt;
    public static int currentEmotionAmt;
    public bool curDebugCanDo;

    public Slider satisfactionSlider;
    public static int currentHappinessItems; // if too much happiness items are present it also affects the level of happiness (getting too happy is bad...)
    public static EmotionManager emoMan;
    // Use this for initialization
    void Start () {

        // The static helpers go through emoMan, so they need Start to have run first.
        emoMan = this;
    }


    /// <summary>
    /// Only visitors in the list are counted, so it must be refreshed after visitors spawn or are
    /// destroyed.
    /// </summary>
    public void RefreshEmotionList()
    {
        crowdEmotions.Clear();

        CharacterEmotion[] people = FindObjectsOfType<CharacterEmotion>();

        for (int i = 0; i < people.Length; i++)
        {
            crowdEmotions.Add(people[i]);
        }
    }

    // so we are assuming that we only use the emotionManager when the emotion is angry
    public static void ShowEmotion(string type)
    {
        if (type == "angry")
        {
            for (int i = 0; i < emoMan.crowdEmotions.Count; i++)
            {
                emoMan.crowdEmotions[i].SetEmotionType(type);
            }
        }

    }

    public static void IncreaseEmotionsRandomly(string type)
    {
        if (type == "happiness")
        {
            for (int i = 0; i < emoMan.crowdEmotions.Count; i++)
            {


                // No clamp here; CharacterEmotion.Update clamps on its next frame.
                emoMan.crowdEmotions[i].happinessLevel += Random.Range(0, .15f);

            }
        }

    }

    public static float curSatisfactionAmt = 1f;

    public static void UpdateSatisfactionAmt()
    {
            float val = 0;
 
            for (int i = 0; i < emoMan.crowdEmotions.Count; i++) {
 
                val += emoMan.crowdEmotions[i].happinessLevel;
            }
 
            // An empty list keeps the last value instead of dividing zero by zero.
            if (emoMan.crowdEmotions.Count > 0)
            {
                curSatisfactionAmt = val / emoMan.crowdEmotions.Count;
            }
    }

    public static bool canDoEmotion = true;

    // Update is called once per frame
    void Update () {
        curDebugAmt = currentEmotionAmt;
        curDebugCanDo = canDoEmotion;

        // Four or more visible emotions clear canDoEmotion.
        if (currentEmotionAmt > 3)
        {
            canDoEmotion = false;
        }
        else
        {
            canDoEmotion = true;
        }


        UpdateSatisfactionAmt();

        SaveManager.festivalSatisfaction = curSatisfactionAmt;

        satisfactionSlider.value = curSatisfactionAmt;
    }
}
