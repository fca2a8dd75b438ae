using UnityEngine;

/// <summary>
/// A food stand: its queue, its price and its takings. vendorNumber is its food type in
/// FoodManager.
/// </summary>
public class VendorProperties : MonoBehaviour
{
    public string title;
    public string itemNameString;
    public int foodPrice = 5;
    public int MoneyMade;
    public int vendorNumber;

    [Header("Line")]
    public Transform NPCDestination_Start;
    public bool[] lineSpotsUsed;
    public NPCWaypoint[] npcsInLine;
    public Transform[] lineSpots;
    public Transform lineExit;

    /// <summary>A stand takes visitors while its food is in stock.</summary>
    public bool canGotoVendor
    {
        get { return FoodManager.foodMan.currentFoodsBought[vendorNumber] > 0; }
    }

    public void SetPurchase(int price)
    {
        MoneyMade += price;

        FoodManager foodMan = FoodManager.foodMan;
        foodMan.currentFoodsBought[vendorNumber]--;
        foodMan.currentAmtsSold[vendorNumber]++;
        foodMan.currentRevSold[vendorNumber] += price;

        if (foodMan.currentFoodsBought[vendorNumber] <= 0)
        {
            if (!AwardManager.gaveFirstInventoryZero)
            {
                AwardManager.GiveAward("FirstInventoryZero");
            }
        }
    }
}
