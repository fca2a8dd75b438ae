/*
 * Builds one child UI Image per sprite in icons when the object wakes, naming the children icon0,
 * icon1 and so on under this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;

    private GameObject icon;

    void Awake()
    {
        for (int i = 0; i < icons.Length; i++)
        {
            icon = new GameObject("icon" + i);
            icon.transform.SetParent(gameObject.transform);
            RectTransform rect = icon.AddComponent<RectTransform>();
            Image img = icon.AddComponent<Image>();
            img.sprite = icons[i];
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
