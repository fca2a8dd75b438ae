using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stock and day figures of the twelve food types; a stand's vendorNumber indexes every array. The
/// static methods reach the scene's instance, which is set in Awake.
/// </summary>
public class FoodManager : MonoBehaviour
{
    public static FoodManager foodMan;

    public int[] currentFoodsBought = new int[12];
    public int[] currentAmtsSold = new int[12];
    public int[] currentRevSold = new int[12];
    public int[] totalCostOfEach = new int[12];
    public float[] currentAmtSpentOnFood = new float[12];
    public bool[] vendorsPurchased = new bool[12];

    [Header("UI")]
    public Text[] inventoryTexts;
    public GameObject[] vendorItems;
    public Text[] profitTexts;

    void Awake()
    {
        foodMan = this;
    }

    public static void AddedVendorBought(int vendorNumber)
    {
        // Set in place, so the save data that shares this array keeps the purchase.
        foodMan.vendorsPurchased[vendorNumber] = true;
        LoadVendorsBought();
    }

    public static void LoadFoodsBought()
    {
        for (int i = 0; i < foodMan.inventoryTexts.Length; i++)
        {
            foodMan.inventoryTexts[i].text = "Inventory: " + foodMan.currentFoodsBought[i];
        }
    }

    public static void LoadVendorsBought()
    {
        for (int i = 0; i < foodMan.vendorItems.Length; i++)
        {
            foodMan.vendorItems[i].SetActive(foodMan.vendorsPurchased[i]);
        }
    }

    public void UpdateVendorsInGame()
    {
        LoadVendorsBought();
        LoadFoodsBought();
    }

    public void ShowEndOfDayProfits()
    {
        for (int i = 0; i < profitTexts.Length; i++)
        {
            profitTexts[i].text = currentAmtsSold[i] + " sold: $" + currentRevSold[i];
        }
    }
}
