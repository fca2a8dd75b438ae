/*
 * Lets the player step the price of either a vendor's food or an autograph tent's autographs up or
 * down by one, writing each change straight back to the chosen object and to a "$"-prefixed label.
 * StartEdit or StartEditAutograph must run first: they load the current price, keep the target and
 * set isFood, which decides which target UpdateItemCost writes to.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodVendorPrices : MonoBehaviour
{
    public Text itemCostText;
    public int itemCost;
    public VendorProperties vendorProp;
    public AutographTent autoProps;
    public bool isEditing;
    public FestivalManager festMan;
    public bool isFood;
    public Text itemNameTxt;
    public bool addedTutorialStep;
    public GameTutorial tutMan;

    public void StartEdit(VendorProperties vendP)
    {
        itemCost = vendP.foodPrice;
        itemCostText.text = "$" + itemCost.ToString();
        vendorProp = vendP;
        isFood = true;
        isEditing = true;
    }

    public void StartEditAutograph(AutographTent autoP)
    {
        itemCost = autoP.autographPrice;
        itemCostText.text = "$" + itemCost.ToString();
        autoProps = autoP;
        isFood = false;
        isEditing = true;
    }

    public void IncreaseItemCost()
    {
        itemCost++;
        // Keeps the price within 1 to 1000; for example 1000 + 1 is held at 1000, and in
        // DecreaseItemCost 1 - 1 = 0 is raised back to 1.
        if (itemCost >= 1000)
        {
            itemCost = 1000;
        }
        else if (itemCost <= 0)
        {
            itemCost = 1;
        }

        UpdateItemCost();
    }

    public void DecreaseItemCost()
    {
        itemCost--;
        if (itemCost >= 1000)
        {
            itemCost = 1000;
        }
        else if (itemCost <= 0)
        {
            itemCost = 1;
        }

        UpdateItemCost();
    }

    private void UpdateItemCost()
    {
        itemCostText.text = "$" + itemCost.ToString();
        if (isFood)
        {
            vendorProp.foodPrice = itemCost;
        }
        else
        {
            autoProps.autographPrice = itemCost;
        }

        // During the in-game tutorial, a price of exactly 6 while GameTutorial is on stage 22 or
        // 24 advances it one stage; addedTutorialStep then stops this instance from advancing it
        // again.
        if (FestivalManager.isInGameTutorial == true && addedTutorialStep == false && itemCost == 6)
        {
            if (tutMan.currentTutorialStage == 22 || tutMan.currentTutorialStage == 24)
            {
                tutMan.SelectNextStage();
                addedTutorialStep = true;
            }
        }
    }


}
