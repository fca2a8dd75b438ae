/*
 * Shows one tab page at a time: UpdateTabItem hides every page, resets every button sprite and
 * label color, then marks the page, button and label at curSelected. Enabling the menu returns to
 * the first tab unless overrideSelected keeps the last choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabMenu : MonoBehaviour
{
    public int curSelected;
    
    public Image[] btnImages;

    public GameObject[] tabItems;

    public bool overrideSelected;

    public Sprite selSprite;
    public Sprite regSprite;

    public Text[] tabTexts;

    public Color tabOnCol;
    public Color tabOffCol;

    private void OnEnable()
    {
        if (!overrideSelected)
        {
            curSelected = 0;           
        }
        UpdateTabItem();
    }

    private void UpdateTabItem()
    {
        foreach (GameObject obj in tabItems)
        {
            obj.SetActive(false);
        }

        // curSelected must be a valid index into tabItems, btnImages and tabTexts alike.
        tabItems[curSelected].SetActive(true);

        foreach (Image img in btnImages)
        {
            img.sprite = regSprite;
        }

        foreach (Text txt in tabTexts)
        {
            txt.color = tabOffCol;
        }
        tabTexts[curSelected].color = tabOnCol;

        btnImages[curSelected].sprite = selSprite;
    }

    //when tabs are clicked
    public void UpdateTabSelected(int tab)
    {
        curSelected = tab;
        UpdateTabItem();
    }

}
