/*
 * Shows a portable toilet's use count in a text label, rewritten every frame from whichever toilet
 * SetPortoInfoShow last assigned.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;

public class TilePortoInfo : MonoBehaviour
{
    public Text amtUsedText;
    public PortableToilet portoProps;

    public void SetPortoInfoShow(PortableToilet tProps)
    {
        portoProps = tProps;
    }

    void Update()
    {
        if(portoProps)
            amtUsedText.text = "# Used: " + portoProps.AmtUsed;
    }
}
