/*
 * Shows details for six bands. Start wires six buttons once, and each button fills the name, cost,
 * buzz, popularity and excitement texts from the same index of the five parallel arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class BandManager : MonoBehaviour
{
    /// <summary>
    /// Needs at least six buttons, and each stat array needs at least six entries. Otherwise
    /// SetBandButtons or a later click throws IndexOutOfRangeException.
    /// </summary>
    public Button[] mBtns;

    //Names of Bands
    public string[] mNames;
    //Cost of Bands
    public int[] mCost;
    //Buzz of Bands
    public int[] mBuzz;
    //Pop of Bands
    public int[] mPop;
    //Excitement of Bands
    public int[] mExcite;

    public Text mNameText;
    public Text mCostText;
    public Text mBuzzText;
    public Text mPopText;
    public Text mExciText;
    void Start()
    {
        SetBandButtons();
    }

    void SetBandButtons()
    {
        // Each lambda indexes the arrays when the button is clicked, so a change to an array after
        // Start shows on the next click.
        mBtns[0].onClick.AddListener(() => {
            SetBand(mNames[0], mCost[0], mBuzz[0], mPop[0], mExcite[0]);
        });
        mBtns[1].onClick.AddListener(() => {
            SetBand(mNames[1], mCost[1], mBuzz[1], mPop[1], mExcite[1]);
        });
        mBtns[2].onClick.AddListener(() => {
            SetBand(mNames[2], mCost[2], mBuzz[2], mPop[2], mExcite[2]);
        });
        mBtns[3].onClick.AddListener(() => {
            SetBand(mNames[3], mCost[3], mBuzz[3], mPop[3], mExcite[3]);
        });
        mBtns[4].onClick.AddListener(() => {
            SetBand(mNames[4], mCost[4], mBuzz[4], mPop[4], mExcite[4]);
        });
        mBtns[5].onClick.AddListener(() => {
            SetBand(mNames[5], mCost[5], mBuzz[5], mPop[5], mExcite[5]);
        });
    }

    /// <summary>
    /// Only rewrites the five texts. No selected band is stored.
    /// </summary>
    void SetBand(string name, int cost, int buzz, int pop, int excite)
    {
        mNameText.text = name;
        mCostText.text = "Cost: " + cost.ToString();
        mBuzzText.text = "Buzz: " + buzz.ToString();
        mPopText.text = "Popularity: " + pop.ToString();
        mExciText.text = "Excitement: " + excite.ToString();
    }

}
