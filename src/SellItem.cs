/*
 * Holds a reference to a UI Text set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class SellItem : MonoBehaviour
{
    public Text description;

}
