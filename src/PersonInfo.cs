/*
 * Fills an info panel for one NPC. SetValues writes the fixed fields once and shows the panel.
 * While the panel is active, Update copies live cash, hunger, bladder, happiness and current
 * action from the stored CharacterEmotion into the sliders and texts each frame. The debug fields
 * mirror those values for the Inspector.
 */
using UnityEngine;

using UnityEngine.UI;

public class PersonInfo : MonoBehaviour
{
    public Slider bladderSlider;
    public Slider hungerSlider;
    public Slider funSlider;
    public Text charName;
    public Text vip;
    public Text wealthText;
    public Text ageText;
    public Text cashText;
    public Text actText;
    public Text sexText;

    //for debugging
    private CharacterEmotion mEmoScript;
    [SerializeField]
    private float debugHunger;
    [SerializeField]
    private float debugBladder;
    [SerializeField]
    private float debugFun;
    [SerializeField]
    private float debugCash;
    [SerializeField]
    private string curAct;
    

    public Image headPic;

    public Sprite[] headsFemale;
    public Sprite[] headsMale;

    /// <summary>
    /// Stores motion so Update can keep reading live values after this call.
    /// </summary>
    public void SetValues(float bladder, float hunger, string nameValue, bool isVip, CharacterEmotion motion, int age, int wealth, int curCash, string curAc, string sex, Sprite npcPic)
    {
        mEmoScript = motion;

        wealthText.text = "Wealth: " + wealth.ToString();
        ageText.text = "Age: " + age.ToString();
        charName.text = nameValue;
        sexText.text = sex;

        headPic.sprite = npcPic;

        if (isVip)
        {
            vip.text = "VIP:  Yes";
        }
        else
        {
            vip.text = "VIP:  No";
        }

        // Showing the panel last means it first appears with the new values already set.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        if (gameObject.activeSelf)
        {
            //debug
            if (mEmoScript)
            {
                // Reached only while mEmoScript is set and its object has not been destroyed,
                // since a destroyed Unity object converts to false.
                debugCash = mEmoScript.cashAmount;
                debugHunger = mEmoScript.hungerLevel;
                debugBladder = mEmoScript.bladderLevel;
                debugFun = mEmoScript.happinessLevel;

                curAct = mEmoScript.curActionText;

                actText.text = "Action: " + curAct;

                // Levels are assigned as they are, so each slider's range must cover the values
                // CharacterEmotion produces.
                bladderSlider.value = debugBladder;
                hungerSlider.value = debugHunger;
                funSlider.value = debugFun;

                cashText.text = "Cash: $" + debugCash.ToString();
            }
        }
    }
}
