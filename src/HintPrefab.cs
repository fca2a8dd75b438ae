/*
 * Holds the Text that HintManager.UpdateHint fills with a dash-prefixed alert.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintPrefab : MonoBehaviour
{
    public Text stringText;
}
