/*
 * Shows how full a parking lot is by copying its fill fraction into a percent label and a slider
 * every frame.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;

public class TilePropInfo_ParkingLot : MonoBehaviour
{
    public Text titleNameUI;
    public Slider parkingSpacesTakenPercent;
    public Text parkingSpacesTakenText;

    public ParkingLot parkingProps;

    [SerializeField]
    float percent = 0;

    void Update()
    {
        if(parkingProps)
        {
            percent = parkingProps.curPercentFilled;
            parkingSpacesTakenText.text = "Filled: " + Mathf.Round(percent*100) + "%";
            parkingSpacesTakenPercent.value = percent;
        }
    }
}
