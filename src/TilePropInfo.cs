/*
 * Fills one info panel for either a food vendor or an autograph tent. A setter stores the target,
 * writes the title and item name, starts the matching price editor and switches which text fields
 * are shown. Update then refreshes the money and inventory text every frame from the stored
 * target.
 */
using System.Collections;using System.Collections.Generic;using UnityEngine;using UnityEngine.UI;

public class TilePropInfo : MonoBehaviour
{
    public Text titleNameUI;
    public Text moneyMadeUI;
    public Text moneyMadeVendUI;
    public Text inventoryVendUI;

    public VendorProperties vendProps;
    public AutographTent autoProps;

    public FoodVendorPrices vendPriceEditScript;
    public FoodManager foodMan;

    public string itemName = "Item";

    void Update()
    {
        // The vendor is checked first, so a vendor target takes priority whenever both references
        // are set.
        if(vendProps)
        {
            moneyMadeVendUI.text = "Money Made: $" + vendProps.MoneyMade;
            // Inventory is looked up by the vendor's vendorNumber in the food manager's bought
            // counts, so foodMan must be assigned before a vendor is shown.
            inventoryVendUI.text = "Inventory: " + foodMan.currentFoodsBought[vendProps.vendorNumber];
        }
        else if(autoProps)
        {
            moneyMadeUI.text = "Money Made: $" + autoProps.MoneyMade;
        }
    }

    public void SetProperties(VendorProperties vend)
    {
        vendProps = vend;

        titleNameUI.text = vend.title;

        vendPriceEditScript.StartEdit(vendProps);

        vendPriceEditScript.itemNameTxt.text = vend.itemNameString;
        moneyMadeVendUI.gameObject.SetActive(true);
        moneyMadeUI.gameObject.SetActive(false);
        inventoryVendUI.gameObject.SetActive(true);
    }

    public void SetAutoProperties(AutographTent tent)
    {
        autoProps = tent;
        // Clearing the vendor reference lets Update fall through to the tent branch.
        vendProps = null;

        titleNameUI.text = autoProps.title;

        vendPriceEditScript.StartEditAutograph(autoProps);

        vendPriceEditScript.itemNameTxt.text = autoProps.itemNameString;
        moneyMadeVendUI.gameObject.SetActive(false);
        moneyMadeUI.gameObject.SetActive(true);
        inventoryVendUI.gameObject.SetActive(false);
    }
}
