/*
 * Displays a dumpster's fill level in a panel, refreshed each frame from the DumpsterFill that
 * SetDumpsterInfoShow stored.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;

public class TilePropInfo_Dumpster : MonoBehaviour
{
    public Text titleNameUI;
    public Slider dumpsterFilledPercentSlider;
    public Text dumpsterFilledText;

    public DumpsterFill dumpsterProps;

    public void SetDumpsterInfoShow(DumpsterFill dProps)
    {
        dumpsterProps = dProps;

        titleNameUI.text = "Dumpster";
    }

    void Update()
    {
        if(dumpsterProps)
        {
            // curAmt is treated as a 0 to 1 fraction: 0.456 gives the text "Filled: 46%" and a
            // slider value of 0.456.
            float percent = dumpsterProps.curAmt;
            dumpsterFilledText.text = "Filled: " + Mathf.Round(percent * 100) + "%";

            dumpsterFilledPercentSlider.value = percent;
        }
    }
}
