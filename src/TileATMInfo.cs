/*
 * Shows the usage count of the ATM handed to SetATMInfoShow, refreshing the text every frame while
 * one is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileATMInfo : MonoBehaviour
{
    public Text amtUsedText;
    public ATM_machine atmProps;

    public void SetATMInfoShow(ATM_machine aProps)
    {
        atmProps = aProps;
    }

    void Update()
    {
        if (atmProps)
        {
            amtUsedText.text = "# Used: " + atmProps.amtUsed.ToString();
        }
    }
}
